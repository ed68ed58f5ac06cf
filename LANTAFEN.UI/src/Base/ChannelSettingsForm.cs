namespace LANTAFEN.UI.Base
{
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The channel settings window of the program, one for all. An application tells it whether
    /// the high-precision measurement may be offered.
    /// </summary>
    public class ChannelSettingsForm : ucForm
    {
        private static ChannelSettingsForm entity;

        public static ChannelSettingsForm Entity
        {
            get
            {
                if (entity == null)
                    entity = new ChannelSettingsForm();
                return entity;
            }
        }

        public bool SupportHighPrecision { get; set; }
    }
}
