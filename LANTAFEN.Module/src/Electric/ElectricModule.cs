namespace LANTAFEN.Module.Electric
{
    /// <summary>
    /// Identity of a measurement module as it reports itself.
    /// </summary>
    public class ElectricModule
    {
        public ModuleCategory Category { get; private set; }

        public ElectricModule(ModuleCategory category)
        {
            Category = category;
        }
    }
}
