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
	/// Command Errors with error number between -199 and -100, indicating that an IEEE 488.2 syntax error has been detected by the instrument's parser.
	/// </summary>
#if UseXmasComObject
	[Guid("F1CB1119-D2F7-4316-A781-EEA76E32390C")]
	[ComVisible(true)]
#endif
	public enum CommandError
	{
		/// <summary>
		/// (Automatically set by SCPI Parser)
		/// </summary>
		No_error = 0,
		/// <summary>
		/// Command syntax error.
		/// </summary>
		Command_parameter_error = -120,
		/// <summary>
		/// A command parameter was received, but the command did not expect a parameter.
		/// </summary>
		Parameter_not_allowed = -108,
		/// <summary>
		/// A required parameter missing.
		/// </summary>
		Missing_parameter = -109,
		/// <summary>
		/// A string starts with a character other than A..Z or is too long. (May occured even when command is valid.)
		/// </summary>
		Command_header_error = -110,
		/// <summary>
		/// Header-suffix failed because numeric value is illegal.
		/// </summary>
		Header_suffix_out_of_range = -114,
		/// <summary>
		/// An exact numeric data element is too long.
		/// (This error is defined by SCPI. It is the same as -168 error on the device.)
		/// (May occured even when command is valid.)
		/// </summary>
		Numeric_overflow = -123,
		/// <summary>
		/// Invalid string parameter, too long or unterminated.
		/// </summary>
		Invalid_string_data = -151,
		/// <summary>
		/// Illegal block data
		/// (%&lt;endless&gt; block, %&lt;0 length&gt; block, %&lt;unknown format&gt; block; block length != block size; invalid definite length)
		/// (May occured even when command is valid.)
		/// </summary>
		Invalid_block_data = -161,
		/// <summary>
		/// Invalid incomplete expression.
		/// </summary>
		Invalid_expression = -171
	}
}
