namespace LANNOLOR.PFS
{
	/// <summary> PFS tokens identified by the PFS token reader. </summary>
	public enum PFSToken
	{
		/// <summary>
		/// Zero marks the end of input. Token loops stop when NextToken returns it.
		/// </summary>
		PfsEOF = 0,
		Section = 100,
		EndSection = 101,
		KeyWord = 200,
		ParUndefined = 1000,
		ParBoolTrue = 1010,
		ParBoolFalse = 1011,
		ParNumber = 1020,
		ParFloat = 1021,
		ParString = 1030,
		ParClob = 1100,
		ParFilename = 1200,
	}
}
