using System;
#pragma warning disable CA1008 // Enums should have zero value
#if UseXmasComObject
using System.Runtime.InteropServices;
#else
#pragma warning disable IDE0130
#endif


namespace SelreFen.Protocols.Cppi
{
	/// <summary>
	/// Statuses of last CPPI telegram received.
	/// </summary>
#if UseXmasComObject
	[Guid("4B0D6FF8-2B69-4A61-B5E3-B2C2BD637B5A")]
	[ComVisible(true)]
#endif
	public enum iCppiTelegramStatus
	{
		None = -1,
		OK = 0,
		/// <summary>
		/// Same as OK.
		/// </summary>
		Success = OK,
		CError = 1,
		InvalidTelegram = 2,
		CRCError = 3,
		FunctionCodeMismatched = 4
	}
}
