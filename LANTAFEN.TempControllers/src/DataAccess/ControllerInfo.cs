using System;
using System.Drawing;
using LANTAFEN.Resources;
using SelreFen.Application.Core;

namespace LANTAFEN.TempControllers.DataAccess
{
    /// <summary>
    /// A stored heat source as the program uses it: its record, its service and, while connected,
    /// its controller.
    /// </summary>
    public class ControllerInfo
    {
        private readonly DIControllerInfo data;

        public ControllerInfo(DIControllerInfo data)
        {
            this.data = data;
            Range = new ControllerRange(data.LRV, data.URV, TemperatureUnit.C);
        }

        public Guid Id { get { return data.Id; } }
        public string Name { get { return data.Name; } }
        public string SN { get { return data.SN; } }
        public string ServiceURN { get { return data.ServiceURN; } }
        public ConnectionSetting ConnectionSetting { get { return data.ConnectionSetting; } }
        public ControllerRange Range { get; private set; }

        public string RangeText
        {
            get { return string.Format("{0}~{1} {2}", Range.LRV, Range.URV, Range.Unit.Name); }
        }

        public ServiceIdentifier ServiceIdentifier
        {
            get { return ServiceIdentifier.Find(data.ServiceURN); }
        }

        public string ServiceType
        {
            get { return ServiceIdentifier.Name; }
        }

        public Image Icon
        {
            get { return ImagesManager.Controlling; }
        }

        /// <summary>
        /// The connected controller of this heat source; null while not connected.
        /// </summary>
        public ITempController Controller { get; set; }
    }
}
