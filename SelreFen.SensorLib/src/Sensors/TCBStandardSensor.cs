/*
 * Standard thermocouple built from a certificate mapping temperature to measured emf. Its
 * constructor looks up the reference thermocouple by BaseTCName and stores in GEA, point by point,
 * the measured emf minus the reference emf at that temperature.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae.Temperature.TCS;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// 标准TC投入器件：
    /// (标准热电偶TC)
    /// （铂铑10-铂热电偶）
    /// </summary>
    [ProtoContract]
    public class TCBStandardSensor : TCStandardSensor
    {
        /// <summary>
        /// GEA holds no temperatures; entry i pairs with the i-th entry in SensorParameter's
        /// enumeration order.
        /// </summary>
        private double[] _gEA;
        [ProtoMember(3)]
        public double[] GEA
        {
            get { return _gEA; }
            set { _gEA = value; }
        }

        public TCBStandardSensor()
        {
            
        }
        public TCBStandardSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax, 
            DateTime calibrateDate, int indateDays, string sn, string note, string baseTCName, Dictionary<double,double> certificate)
            : base(id, name, SensorType.TCBStandardSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.BaseTCName = baseTCName;
            this.SensorParameter = certificate;
            // If no thermocouple has this name, or the certificate is null or empty, GEA stays
            // null.
            TC B = TC.GetTCByName(baseTCName);
            //计算电动势偏差
            if (B != null && SensorParameter!=null && SensorParameter.Count>0)
            {
                int i = 0;
                this._gEA = new double[SensorParameter.Count];
                foreach (KeyValuePair<double, double> kp in SensorParameter)
                {
                    // Example: a point 1000 → 9.60 with a reference value of 9.59 gives 0.01.
                    _gEA[i] = kp.Value - B.ConvertToElectrical(kp.Key);
                    i++;
                }
            }
        }
    }
}
