/*
 * Holds one named calibration result, such as a coefficient name and its value. Both setters are
 * private and the only constructor sets both, so the pair cannot change after construction.
 */
namespace SelreFen.Formulae.Calculator
{
    /// <summary>
    /// 校准参数描述类。比如:C0=10.1,注意 只读属性
    /// </summary>
    public class ParamDescription
    {
        private string _description = string.Empty;
        public string Description
        {
            get
            {
                return this._description;
            }
            private set
            {
                this._description = value;
            }
        }
        /// <summary>
        /// The NaN default is always overwritten by the constructor.
        /// </summary>
        private double _paramValue = double.NaN;
        public double ParamValue
        {
            get
            {
                return this._paramValue;
            }
            private set
            {
                this._paramValue = value;
            }
        }
        public ParamDescription(string description, double paramV)
        {
            this.Description = description;
            this.ParamValue = paramV;
        }
    }

}
