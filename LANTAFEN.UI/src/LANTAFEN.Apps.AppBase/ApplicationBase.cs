namespace LANTAFEN.Apps.AppBase
{
    using System.Drawing;
    using SelreFen.Application.Core;
    using SelreFen.Protocols.SCPI;

    /// <summary>
    /// An application the instrument program hosts: its name and image on the application
    /// screen, Open (its window), the remote commands it adds, its saved results and what a
    /// factory restore clears.
    /// </summary>
    public abstract class ApplicationBase
    {
        public abstract string AppName { get; }

        public abstract Image AppImage { get; }

        public abstract void Open();

        /// <summary>
        /// Clears the application's data as far as role may.
        /// </summary>
        public abstract void FactoryRestore(Roles role);

        /// <summary>
        /// Whether the application saves results the data manager shows.
        /// </summary>
        public abstract bool DataEnable { get; }

        /// <summary>
        /// The folder of the saved results.
        /// </summary>
        public abstract string DataDicPath { get; }

        /// <summary>
        /// The CSV text of a saved result file.
        /// </summary>
        public abstract string GetCsvStr(string pbPath, bool EnableRounding);

        /// <summary>
        /// The remote commands the program registers for the application.
        /// </summary>
        public abstract SCommand[] InitializeApplicationCommands();

        /// <summary>
        /// Whether the instrument measures with high precision; the program sets it.
        /// </summary>
        public bool IsSupportHighPrecision { get; set; }
    }
}
