namespace LANNOLOR.PFS
{
	/// <summary>
	/// Interface of PFS builders, used to construct a PFS file from an external source.
	/// </summary>
	public interface IPFSBuilder
	{
		/// <summary> Add a new target list to the PFS file structure. </summary>
		/// <param name="targetName">The name of the target list</param>
		void AddTarget(string targetName);

		/// <summary> Add a new section to the PFS file structure. </summary>
		/// <param name="sectionName">The name of the section</param>
		void AddSection(string sectionName);

		/// <summary> Close the existing section of the PFS file structure. </summary>
		void EndSection();

		/// <summary> Add a new keyword to the PFS file structure. </summary>
		/// <param name="keyName">The name of the keyword</param>
		void AddKeyword(string keyName);

		/// <summary> Add a PFS undefined parameter to the PFS file structure. </summary> 
		/// <remarks> Undefined parameters signify missing data where the PFS syntax prescribes that a parameter should be present.</remarks>
		void AddUndefinedPar();

		/// <summary> Add a PFS double parameter to the PFS file structure. </summary>
		/// <param name="value">The double value</param>
		void AddDouble( double value );

		/// <summary> Add a PFS boolean parameter to the PFS file structure. </summary>
		/// <param name="value">The boolean value</param>
		void AddBool(bool value);

		/// <summary> Add a PFS integer parameter to the PFS file structure. </summary>
		/// <param name="value">The integer value</param>
		void AddInt(int value);

		/// <summary> Add a PFS string parameter to the PFS file structure. </summary>
		/// <param name="value">The string value</param>
		void AddString(string value);

		/// <summary> Add a PFS filename parameter to the PFS file structure. </summary>
		/// <param name="value"> The file name, typically an absolute local file system path </param>
		void AddFileName(string value);

		/// <summary> Start a PFS CLOB parameter. </summary>
		void AddClob();

		/// <summary> Add a boolean value to the started clob.</summary>
		void AddClobBool(bool val);

		/// <summary> Add an integer value to the started clob.</summary>
		void AddClobInt(int val);

		/// <summary> Add a float value to the started clob. <b>Obsolete</b></summary>
		[System.Obsolete ("Use addDouble")]
		void AddClobFloat(float val);

		/// <summary> Add a double value to the started clob.</summary>
		void AddClobDouble(double val);

		/// <summary> Add a string to the started clob.</summary>
		void AddClobString(string val);

		/// <summary> Add a file name to the started clob.</summary>
		void AddClobFilename(string val);
	}
}
