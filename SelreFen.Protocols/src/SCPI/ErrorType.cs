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
	/// Error types which are considered.
	/// </summary>
#if UseXmasComObject
	[Guid("430E0E97-F186-48F6-9061-8F52EC3C2C6A")]
	[ComVisible(true)]
#endif
	public enum ErrorType
	{
		/// <summary>
		/// Command Errors with error number between -199 and -100, indicating that an IEEE 488.2 syntax error has been detected by the instrument's parser.
		/// </summary>
		CommandError,
		/// <summary>
		/// Execution Errors with error number between -300 and -200, indicating that an IEEE 488 syntactically legal command could not be executed due to some device condition.
		/// </summary>
		ExecutionError,
		/// <summary>
		/// Device-Specific Errors with error number between -399 and -300, indicating that the instrument has detected an error when acting on one input.
		/// </summary>
		DeviceSpecificError,
		/// <summary>
		/// Query Errors with error number between -499 and -400, indicating that the output queue control of the instrument has detected a problem with the message exchange protocol.
		/// </summary>
		QueryError
	}
}
