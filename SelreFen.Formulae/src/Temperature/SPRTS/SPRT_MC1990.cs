using ProtoBuf;

namespace SelreFen.Formulae.Temperature.SPRTS
{
	/// <summary>
	/// SPRT stored under its ITS-90 (1990) calibration; converts as SPRT does.
	/// </summary>
	[ProtoContract]
	public class SPRT_MC1990 : SPRT
	{
		public SPRT_MC1990(string id, string sn, string name, string officalName, int temperatureUnitId, double tMin, double tMax, double Rtp,
			double w660_323,
			double a, double b, double c, double d, double a4, double b4, SPRT_LR_Type lrType, SRPT_HR_Type hrType)
			: base(id, sn, name, officalName, temperatureUnitId, tMin, tMax, Rtp, w660_323, a, b, c, d, a4, b4, lrType, hrType)
		{
		}
	}
}
