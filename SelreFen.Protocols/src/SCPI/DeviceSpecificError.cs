using System;
#pragma warning disable CA1008 // Enums should have zero value
#if UseXmasComObject
using System.Runtime.InteropServices;
#else
#pragma warning disable IDE0130
#endif

namespace SelreFen.Protocols.SCPI
{
	/// <summary>
	/// Device-Specific Errors with error number between -399 and -300, indicating that the instrument has detected an error when acting on one input.
	/// </summary>
#if UseXmasComObject
	[Guid("2271F91A-C09E-42DF-AEC1-B47D17D78076")]
	[ComVisible(true)]
#endif
	public enum DeviceSpecificError
	{
		Device_specific_error = -300,
		System_error = -310,
		Memory_error = -311,
		/// <summary>
		/// Power User Data
		/// </summary>
		PUD_memory_lost = -312,
		Calibration_memory_lost = -313,
		Save_recall_memory_lost = -314,
		Configuration_memory_lost = -315,
		Storage_fault = -320,
		Out_of_memory = -321,
		Selftest_failed = -330,
		Calibration_failed = -340,
		Queue_overflow = -350,
		Communication_error = -360,
		Parity_error_in_program_message = -361,
		Framing_error_in_program_message = -362,
		Input_buffer_overrun = -363,
		Time_out_error = -365
	}
}
