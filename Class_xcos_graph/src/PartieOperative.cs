namespace Class_xcos_graph
{
	/// <summary>
	/// Description résumée de PartieOperative.
	/// </summary>
	class PartieOperative
	{
		string nom;
		string unite;
		public PartieOperative()
		{
			nom="";
			unite="";
		}
	}
}
