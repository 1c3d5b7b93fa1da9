namespace LANNOLOR.PFS
{
	/// <summary> Error codes originating from the parsing of the PFS file. </summary>
	public enum PFSErrorCode
	{
		/// <summary>
		/// Zero means no error. The insert methods compare against it to decide whether a native
		/// message is available.
		/// </summary>
		pfs_OK = 0,

		/// <summary> Same as pfs_OK. </summary>
		OK = pfs_OK, pfs_ERR_NONE = pfs_OK,

		/// <summary> Start of the error code range</summary>
		pfs_ERR_START = 1000,

		/// <summary> Followed by pf-messages  from touch library</summary>
		pfs_ERR_FILE_OPEN = 1001,

		/// <summary> Message of init syntax failed is stored</summary>
		pfs_ERR_FILE_INIT = 1002,

		/// <summary> Parsing error has been found by pfs</summary>
		pfs_ERR_PARSE = 1003,

		/// <summary> Initialization of token reader failed.</summary>
		pfs_ERR_PARSER_INIT = 1004,

		/// <summary> Internal handle error.</summary>
		pfs_ERR_HANDLE = 1005,

		/// <summary> Internal node not valid.</summary>
		pfs_ERR_NODE = 1006,

		/// <summary> Invalid name of node</summary>
		pfs_ERR_NAMENODE = 1007,

		/// <summary> No keyword with the given name region is found in the current section of the PFS file</summary>
		pfs_ERR_KEYWORD = 1008,

		/// <summary> No section with the given name in the current region of the PFS file</summary>
		pfs_ERR_SECTION = 1009,

		/// <summary> Index is out of range</summary>
		pfs_ERR_INVALIDINDEX = 1010,

		/// <summary> No section with the given name is found in the current target list of the PFS file</summary>
		pfs_ERR_TARGETLIST = 1011,

		/// <summary> The parameter handle is not valid</summary>
		pfs_ERR_PARAMETER = 1012,

		pfs_ERR_INDEPENDENTNODE = 1013,

		/// <summary> The wrong value type has been requested on handle based on type of parameter data. </summary>
		pfs_ERR_INVALIDPARAMETERTYPE = 1014,

		/// <summary> The request CLOB does not exist in this parameter. </summary>
		pfs_ERR_CLOB = 1015,

		/// <summary>
		/// Codes from 2000 up form a second range, outside the block that starts at pfs_ERR_START.
		/// </summary>
		pfs_ERR_PFSDATAADD = 2000,

		pfs_ERR_CLOBDATAADD = 2001,

		pfs_ERR_CLOBDATAGET = 2002,
	}
}
