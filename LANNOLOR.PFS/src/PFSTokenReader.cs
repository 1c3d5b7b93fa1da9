using System;
using System.IO;

namespace LANNOLOR.PFS
{
	/// <summary>
	/// Pfs tokenreader,to read a PFS file and handle comments, includes etc.
	/// </summary>
	public class PFSTokenReader : IDisposable
	{
		//The first member variable is an integer containing the pfs token handle (a pointer to the internal pfs token structure)
		private IntPtr _handle;


		/// <summary>
		/// The constructor takes the name of a PFS file as the only argument, i.e. PFSTokenReader(String filename).
		/// </summary>
		/// <param name="filename">Name of a PFS file to read </param>
		/// <exception cref="FileNotFoundException">thrown if the file is not existing. </exception>
		/// <exception cref="PFSException">Thrown if the file could not be parsed successfully</exception>
		public PFSTokenReader(string filename)
		{
			// The file is checked up front so a missing file raises FileNotFoundException instead
			// of reaching the native loader. A file removed after this check still goes to the
			// loader.
			if (!File.Exists(filename))
			{
				throw new FileNotFoundException("File not found", filename);
			}

			// This reader owns the token handle and releases it in Dispose.
			_handle = PFSDllWrapper.pfstLoadFile(filename);
		}

		/// <summary>
		/// Finalizer 
		/// </summary>
		~PFSTokenReader()
		{
			// The finalizer runs Dispose as a fallback for readers that were never disposed.
			// Because Dispose zeroes the handle, an earlier Dispose makes this call do nothing.
			Dispose();
		}

		/// <summary>
		/// failsafe dispose. Also c# finalizer is calling pfstDispose
		/// </summary>
		public void Dispose()
		{
			// The zero guard turns repeated Dispose or Close calls into no-ops instead of a second
			// native release.
			if (_handle != IntPtr.Zero)
			{
				PFSDllWrapper.pfstDispose(ref _handle);
				// The handle is set to zero here whatever pfstDispose does with its ref argument,
				// so the guard above still holds.
				_handle = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Close the PFSTokenReader and release resources
		/// </summary>
		public void Close()
		{
			// Close is the same as Dispose, so the reader can be used either way.
			Dispose();
		}

		/// <summary>
		///  Retrieves the next token from the PFSTokenReader.
		///  Returns the token type.
		///  Use getTokenString to get value string.
		/// </summary>
		/// <exception cref="PFSException">Thrown if the operation to perform failed (the reason is known)</exception>
		public PFSToken NextToken() => PFSDllWrapper.pfstNextToken(_handle);

        /// <summary>
        /// This method returns a string representation of current token.
        /// 
        /// <para>
        /// Based on current token as set by <see cref="NextToken"/>, this method returns the string representation
        /// of the token. If this is a section name or keyword name, only the plain name of the section / keyword is
        /// returned. Integer and floating point numbers are converted to strings. Strings are stringent, i.e. if the
        /// token type is "' AND ' string ' ", then the resulting string will be  AND string , including quotes. The contents of included
        /// files is read recursively, and this method will return the string contents of these as well.
        /// </para>
        /// <para>
        /// The intended use for this method is to greedily read the PFS file after using <see cref="PFSTokenReader"/>
        /// to enable comments, include files, and similar. The native PFSTokenReader in plus do not store string
        /// tokens in separate memory. This method will return a copy of the original string. 
        /// Use of this method will cause the internal String structures to increase.
        /// </para>
        /// <para>
        /// <b>Example</b>
        /// <blockquote><pre>
        /// PFSTokenReader r = new PFSTokenReader("mydata.xml");
        /// PFSToken t = r.nextToken();
        /// while  (t != PFSToken.PfsEOF) {
        ///  s = r.getTokenString();
        ///  t = r.nextToken();
        /// }
        /// </pre></blockquote>
        /// Parse "mydata.xml", find each keyword, parameter, and section name and
        /// store it in the string builder s. You can do something with these strings, i.e.
        /// convert the input file.
        /// </para>
        /// </summary>
        /// <returns>
        /// Current token as a string representation. 
        /// </returns>
        /// <exception cref="PFSException">If the operation to perform failed (the reason is known)</exception>
        /// <seealso cref="NextToken"/>
        public string GetTokenString() => PFSDllWrapper.pfstGetTokenString(_handle);
	}
}
