using LANTAFEN.Module.Electric.FunctionConfig;

namespace LANTAFEN.Module.Electric.Functions
{
    /// <summary>
    /// A contact (switch) input: it shows open or closed, no value. The modules of this
    /// instrument configure none.
    /// </summary>
    public class SwitchFunction : ElectricalFunction
    {
        internal SwitchFunction(ElectricalFuncConfig config)
            : base(config)
        {
        }
    }
}
