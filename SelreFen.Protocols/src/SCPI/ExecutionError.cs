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
	/// Execution Errors with error number between -300 and -200, indicating that an IEEE 488 syntactically legal command could not be executed due to some device condition.
	/// </summary>
#if UseXmasComObject
	[Guid("B4BF02FC-33AF-4E4B-A291-3835FFD651C0")]
	[ComVisible(true)]
#endif
	public enum ExecutionError
	{
		Execution_error = -200,
		Invalid_while_in_local = -201,
		Settings_lost_due_to_rtl = -202,
		Command_protected = -203,
		Trigger_error = -210,
		Trigger_ignored = -211,
		Arm_ignored = -212,
		Init_ignored = -213,
		Trigger_deadlock = -214,
		Arm_deadlock = -215,
		Parameter_error = -220,
		Settings_conflict = -221,
		Data_out_of_range = -222,
		Too_much_data = -223,
		Illegal_parameter_value = -224,
		Lists_not_same_length = -226,
		Data_corrupt_or_stale = -230,
		Data_questionable = -231,
		Invalid_format = -232,
		Invalid_version = -233,
		Hardware_error = -240,
		Hardware_missing = -241,
		Mass_storage_error = -250,
		Missing_mass_storage = -251,
		Missing_media = -252,
		Corrupt_media = -253,
		Media_full = -254,
		Directory_full = -255,
		File_name_not_found = -256,
		File_name_error = -257,
		Media_protected = -258,
		Expression_error = -260,
		Math_error_in_expression = -261,
		Macro_error = -270,
		Macro_syntax_error = -271,
		Macro_execution_error = -272,
		Illegal_macro_label = -273,
		Macro_parameter_error = -274,
		Macro_definition_too_long = -275,
		Macro_recursion_error = -276,
		Macro_redefinition_not_allowed = -277,
		Macro_header_not_found = -278,
		Program_error = -280,
		Cannot_create_program = -281,
		Illegal_program_name = -282,
		Illegal_variable_name = -283,
		Program_currently_running = -284,
		Program_syntax_error = -285,
		Program_runtime_error = -286,
		Memory_use_error = -290,
		Out_of_memory = -291,
		Referenced_name_does_not_exist = -292,
		Referenced_name_already_exists = -293,
		Incompatible_type = -294
	}
}
