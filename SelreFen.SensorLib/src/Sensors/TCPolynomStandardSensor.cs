/*
 * Standard thermocouple whose conversions are given as two lists of PolynomSegment,
 * emf-to-temperature and temperature-to-emf, serialized as protobuf fields 1 and 2. The
 * constructor stores BaseTCName and both lists as passed, with the kind fixed to
 * TCPolynomStandardSensor.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae.Temperature.TCS;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoContract]
    public class TCPolynomStandardSensor : TCStandardSensor
    {
        /// <summary>
        /// Both lists start empty so a default instance has no null lists, but the setters and
        /// constructor accept null.
        /// </summary>
        private List<PolynomSegment> _emfToTempPolynomSegments = new List<PolynomSegment>();
        [ProtoMember(1)]
        public List<PolynomSegment> EmfToTempPolynomSegments
        {
            get { return _emfToTempPolynomSegments; }
            set { _emfToTempPolynomSegments = value; }
        }
        private List<PolynomSegment> _tempToEmfPolynomSegments = new List<PolynomSegment>();
        [ProtoMember(2)]
        public List<PolynomSegment> TempToEmfPolynomSegments
        {
            get { return _tempToEmfPolynomSegments; }
            set { _tempToEmfPolynomSegments = value; }
        }

        public TCPolynomStandardSensor()
        {
        }

        public TCPolynomStandardSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note,string baseTCName, List<PolynomSegment> EtoTps, List<PolynomSegment> TtoEps )
            : base(id, name, SensorType.TCPolynomStandardSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.BaseTCName = baseTCName;
            // The lists are kept by reference, so later changes by the caller show up in this
            // sensor.
            this.EmfToTempPolynomSegments = EtoTps;
            this.TempToEmfPolynomSegments = TtoEps;
        }
    }
}
