/*
 * Standard thermocouple described by the coefficients a, b, c of a + b·t + c·t², stored with
 * ParamType as protobuf fields 3 to 6. The certificate constructor takes three certificate points,
 * subtracts the base thermocouple's emf at each temperature and solves the 3×3 system with
 * Matrix.GaussEliminationMethod. The parameter constructor either takes a, b, c directly or fits
 * them through three values at hard-coded temperatures using precomputed coefficients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae.MathMethod;
using SelreFen.Formulae.Temperature.TCS;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// 标准TC投入器件：
    /// （S、B、R型热电偶）
    /// </summary>
    [ProtoContract]
    public class TCSStandardSensor : TCStandardSensor
    {
        private StandardTCType paramType= StandardTCType.A_B_C;
        /// <summary>
        /// IsRequired keeps ParamType in the serialized data even at its default value.
        /// </summary>
        [ProtoMember(3,IsRequired=true)]
        public StandardTCType ParamType
        {
            get { return paramType; }
            set { paramType = value; }
        }

        private double _a;
        [ProtoMember(4)]
        public double a
        {
            get { return _a; }
            set { _a = value; }
        }

        private double _b;
        [ProtoMember(5)]
        public double b
        {
            get { return _b; }
            set { _b = value; }
        }

        private double _c;
        [ProtoMember(6)]
        public double c
        {
            get { return _c; }
            set { _c = value; }
        }

        public TCSStandardSensor()
        {
        }
        public TCSStandardSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note, string baseTCName, Dictionary<double, double> certificate)
            : base(id, name, SensorType.TCSStandardSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            paramType = StandardTCType.A_B_C;
            this.BaseTCName = baseTCName;
            this.SensorParameter = certificate;
            // This replaces the A_B_C assigned above, so a sensor built from a certificate reports
            // Zn_Al_Cu whether or not the fit below succeeds.
            this.ParamType = StandardTCType.Zn_Al_Cu;
            TC B = TC.GetTCByName(baseTCName);
            // Fewer than three points or an unknown base name leaves a, b and c at 0; points after
            // the third are ignored.
            if (B != null && SensorParameter != null && SensorParameter.Count >= 3)
            {
                double emfA = 0;
                double emfB = 0;
                double emfC = 0;
                // The three points used are the first three keys in the dictionary's enumeration
                // order.
                List<double> tList = this.SensorParameter.Keys.ToList();
                // Example: measured 3.450 at t = 500 against a base value of 3.445 gives emfA
                // 0.005.
                emfA = this.SensorParameter[tList[0]] - B.ConvertToElectrical(tList[0]);
                emfB = this.SensorParameter[tList[1]] - B.ConvertToElectrical(tList[1]);
                emfC = this.SensorParameter[tList[2]] - B.ConvertToElectrical(tList[2]);


                // Each row is [1, t, t²] for one point, so solving A·x = emf gives x = (a, b, c).
                double[,] A = new double[,] { { 1, 0,0}, { 1, 0, 0 }, { 1, 0, 0 } };
                A[0, 1] = tList[0];
                A[0, 2] = tList[0] * tList[0];
                A[1, 1] = tList[1];
                A[1, 2] = tList[1] * tList[1];
                A[2, 1] = tList[2];
                A[2, 2] = tList[2] * tList[2];
                double[,] B1 = new double[,] { { emfA }, { emfB }, { emfC } };
                double[] realResult = null;
                // If elimination reports failure or returns fewer than three values, a, b and c
                // stay 0.
                if (Matrix.GaussEliminationMethod(A, B1, 3, 3, out realResult) && realResult != null && realResult.Length >= 3)
                {
                    this._a = realResult[0];
                    this._b = realResult[1];
                    this._c = realResult[2];
                }
            }
        }

        public TCSStandardSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note, string baseTCName, StandardTCType paramType,double paramA,double paramB,double paramC)
            : base(id, name, SensorType.TCSStandardSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.BaseTCName = baseTCName;
            this.ParamType = paramType;
            // Starts a fresh point set; it stays empty for A_B_C and for any ParamType not handled
            // below, where a, b and c also stay 0.
            this.SensorParameter = new Dictionary<double, double>();
            switch(ParamType)
            {
                case StandardTCType.A_B_C:
                    _a = paramA;
                    _b = paramB;
                    _c = paramC;
                    break;
                case StandardTCType.Zn_Al_Cu:
                    this.SensorParameter.Add(419.527, paramA);
                    this.SensorParameter.Add(660.323, paramB);
                    this.SensorParameter.Add(1084.62, paramC);
                    // These weights give the quadratic through (419.527, paramA), (660.323,
                    // paramB) and (1084.62, paramC); the weights for a sum to about 1 and those
                    // for b and c to about 0, so equal inputs k give a ≈ k and b ≈ c ≈ 0.
                    _a = 4.47201 * paramA-4.45367*paramB+0.981667*paramC;
                    _b = -0.0108956 * paramA + 0.0147221 * paramB - 0.00382685 * paramC;
                    _c = 6.24408e-06 * paramA - 9.78770e-06 * paramB + 3.54362e-06 * paramC;
                    break;
                case StandardTCType.Zn_Sb_Cu:
                    this.SensorParameter.Add(419.527, paramA);
                    this.SensorParameter.Add(630.63, paramB);
                    this.SensorParameter.Add(1084.62, paramC);
                    // Same fit, with 630.63 as the middle temperature.
                    _a = 4.87164 * paramA - 4.74785 * paramB + 0.876205 * paramC;
                    _b = -0.0122166 * paramA + 0.0156946 * paramB - 0.00347797 * paramC;
                    _c = 7.12235e-06 * paramA - 1.04342e-05 * paramB + 3.31186e-06 * paramC;
                    break;
            }
        }
    }
}
