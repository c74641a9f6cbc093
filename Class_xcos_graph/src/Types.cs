namespace Class_xcos_graph
{
	/// <summary>
	/// Pin kinds: IN/OUT are a block's own pins, INPUT/OUTPUT the outer IO of the controller
	/// or of a super block; _F for data, _E for events.
	/// </summary>
	public enum type_pin { NULL, IN_F, OUT_F, INPUT_F, OUTPUT_F, IN_E, OUT_E, INPUT_E, OUTPUT_E }

	public enum type_liaison { undef, calcul, ev }

	public enum type_par { undef, rpar, ipar }

	public enum type_comp { NULL, M68KGCC, MBGCC }

	public enum mode_dcca { AUCUN, SERVO, REGUL }

	public enum DirectionVar { NonDef, input, output, inpute, outpute }

	public enum TypeVar { BOOL, VOID, CHAR, UCHAR, SHORT, USHORT, INT, UINT }

	/// <summary>
	/// Sections of a block library file (BilbliothequeXcos).
	/// </summary>
	public enum SectionCode { UNDEF, DEFINE, CONST, VARIABLE, INIT_S, CALCUL_S }

	/// <summary>
	/// A line of the DEFINE, CONST or VARIABLE section of a block library file.
	/// </summary>
	public interface SectionBock
	{
		string nom_section { get; }
	}
}
