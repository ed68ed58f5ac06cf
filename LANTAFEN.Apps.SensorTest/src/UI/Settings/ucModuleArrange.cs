namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using LANTAFEN.Windows.Forms;

    /// <summary>
    /// The ten channel tiles of one measurement module on a page of ChannelsModuleArrangeForm, in
    /// two rows of five. Each tile is keyed and bound by its channel A index, module * 100 + n
    /// (n = 1..10); channel B is that index + 10.
    /// </summary>
    public class ucModuleArrange : ucUserControl
    {
        private const int ChannelCount = 10;
        private readonly Dictionary<UInt16, ucSelection> _dutSections = new Dictionary<UInt16, ucSelection>();
        private Byte _moduleIndex = 1;
        private ArrangeType _currentType = ArrangeType.Reference;

        public ucModuleArrange()
        {
            SuspendLayout();
            for (int i = 0; i < ChannelCount; i++)
            {
                ucSelection tile = new ucSelection();
                tile.Size = new Size(220, 230);
                tile.Location = new Point(5 + (i % 5) * 227, 5 + (i / 5) * 235);
                tile.Parent = this;
            }
            ModuleIndex = 1;
            ResumeLayout(false);
        }

        /// <summary>
        /// Renumbers the tiles for this module.
        /// </summary>
        public Byte ModuleIndex
        {
            get { return _moduleIndex; }
            set
            {
                _moduleIndex = value;
                _dutSections.Clear();
                for (int i = 0; i < ChannelCount; i++)
                {
                    ucSelection tile = (ucSelection)Controls[i];
                    UInt16 chIndex = Convert.ToUInt16(value * 100 + i + 1);
                    tile.BindingObject = chIndex;
                    tile.ChannelDescription = (i + 1).ToString("D2");
                    _dutSections[chIndex] = tile;
                }
            }
        }

        /// <summary>
        /// Tiles show their B half only while DUT channels are arranged.
        /// </summary>
        public ArrangeType CurrentType
        {
            get { return _currentType; }
            set
            {
                _currentType = value;
                foreach (ucSelection tile in _dutSections.Values)
                {
                    tile.IsShowCHB = value == ArrangeType.DUT;
                    tile.Invalidate();
                }
            }
        }

        public Dictionary<UInt16, ucSelection> DutSections
        {
            get { return _dutSections; }
        }
    }
}
