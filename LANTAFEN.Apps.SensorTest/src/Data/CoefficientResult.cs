/*
 * Holds a fitted coefficient set: parallel arrays of parameter values and their descriptions,
 * serialized by protobuf-net as fields 1 and 2. It also holds a list of per-point residuals, which
 * has no ProtoMember tag and so is left out of protobuf serialization.
 */
namespace LANTAFEN.Apps.SensorTest.Data
{
    using Newtonsoft.Json;


    using ProtoBuf;
    using System.Collections.Generic;
    using LANTAFEN.Apps.SensorTest;
    using SelreFen.Comm;
   

    [ProtoContract]
    public class CoefficientResult
    {
        private double[] _param;
        [ProtoMember(1)]
        public double[] Param
        {
            get { return _param; }
            set { _param = value; }
        }
        private string[] _paramDescription;
        [ProtoMember(2)]
        public string[] ParamDescription
        {
            get
            {
                return _paramDescription;
            }
            set
            {
                _paramDescription = value;
            }
        }


        private List<ResidualInfo> _residuals;
        /// <summary>
        /// 标点残差
        /// </summary>
        /// <remarks>标点残差</remarks>
        public List<ResidualInfo> Residuals
        {
            get { return _residuals; }
            set { _residuals = value; }
        }

    }
}
