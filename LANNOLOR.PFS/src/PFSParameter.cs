using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace LANNOLOR.PFS
{
    /// <summary>
    /// PFS parameters used to represent a PFS data set.
    /// </summary>
  	[ComVisible(true)]
  	[Guid("8A27EAC9-5C44-4ddd-896D-F3A967877536")]
  	[ClassInterface(ClassInterfaceType.None)]
    public class PFSParameter
    {
        /// <summary>
        /// Handle to the native parameter. It is only stored and passed to native calls, and
        /// nothing in this class releases it.
        /// </summary>
        readonly IntPtr _pfsParam;

		[Obsolete] public int GetInstanceNo() => PFSDllWrapper.pfsGetInstanceNo(_pfsParam);
		[Obsolete] public int GetSyntaxClass() => PFSDllWrapper.pfsGetSyntaxClass(_pfsParam);

        /// <summary>
        /// Initializes a new instance of the <see cref="PFSParameter"/> class.
        /// </summary>
        /// <param name="pfsParam">The PFS parameter.</param>
        public PFSParameter(IntPtr pfsParam)
        {
            _pfsParam = pfsParam;
        }

        /// <summary>
        /// Return the parameter as a boolean.
        /// Throws an exception if the parameter is not of type bool or int
        /// </summary>
		public bool ToBoolean()
		{
			// Bool is tested first. An int parameter is accepted as a fallback, so integer flags
			// also convert.
			if (PFSDllWrapper.pfsIsBool(_pfsParam))
			{
			    return PFSDllWrapper.pfsGetBool(_pfsParam);
			}

		    if (PFSDllWrapper.pfsIsInt(_pfsParam))
		    {
			    // 0 gives false and any other value gives true, so -1 and 2 both give true.
			    int value = PFSDllWrapper.pfsGetInt(_pfsParam);

			    // only a zero value can be interpreted as a false boolean
			    return value.Equals(0) ? false : true;
		    }

		    throw new PFSException("Attempt to convert non-bool parameter into a boolean");
        }

        /// <summary>
        /// Return the parameter as an integer. Throws an exception if the parameter is not of type int.
        /// </summary>
        public int ToInt()
        {
	        if (PFSDllWrapper.pfsIsInt(_pfsParam))
	        {
		        return PFSDllWrapper.pfsGetInt(_pfsParam);
	        }

	        throw new PFSException("Attempt to convert non-int parameter into an integer");
        }

        /// <summary>
        /// Return the parameter as a double. Throws an exception if the parameter is not of type double.
        /// </summary>
        public double ToDouble()
        {
	        if (PFSDllWrapper.pfsIsDouble(_pfsParam))
	        {
		        return PFSDllWrapper.pfsGetDouble(_pfsParam);
	        }

	        throw new PFSException("Attempt to convert non-double parameter into a double");
        }

        /// <summary>
        /// Return the parameter as a float. Throws an exception  if the parameter is not of type float.
        /// </summary>
        public float ToSingle()
		{
			if (PFSDllWrapper.pfsIsFloat(_pfsParam))
			{
				return PFSDllWrapper.pfsGetFloat(_pfsParam);
			}
			throw new PFSException("Attempt to convert non-float parameter into a float");
		}

		/// <summary>
        /// Return the parameter as a filename. Throws an exception if the parameter is not of type filename.
        /// </summary>
        public string ToFileName()
        {
	        if (PFSDllWrapper.pfsIsFilename(_pfsParam))
	        {
		        return PFSDllWrapper.pfsGetFilenameString(_pfsParam);
	        }
	        throw new PFSException("Attempt to convert non-filename parameter into a filename");
        }

        /// <summary>
        /// Return the parameter as a filename. Throws an exception if the parameter is not of type filename.
        /// </summary>
		public string ToFileNamePath()
		{
   		    // This has the same type check as ToFileName but calls a different native getter,
   		    // pfsGetFilename. ToString uses the string getter, not this one.
   		    if (PFSDllWrapper.pfsIsFilename(_pfsParam))
   		    {
   			    return PFSDllWrapper.pfsGetFilename(_pfsParam);
   		    }
   		    throw new PFSException("Attempt to convert non-filename parameter into a filename");
        }

		/// <summary>
		/// Return the parameter as a PFS string. Throws an exception if the parameter is not of type PFS string.
        /// </summary>
		public string ToStringValue()
		{
		    if (PFSDllWrapper.pfsIsString(_pfsParam))
		    {
			    return PFSDllWrapper.pfsGetString(_pfsParam);
		    }
		    throw new PFSException("Attempt to convert non-string parameter into a string");
		}

		/// <summary>
		/// Return the parameter as a result filename (filename or string). Throws an exception if the parameter is not of type filename or string.
        /// </summary>
		public string ToResultFileName()
		{
			// String is tested before filename. A parameter that answers to both returns its
			// string form.
			if (IsString())
			{
				return ToStringValue();
			}

			if (IsFilename())
			{
				return ToFileName();
			}
			throw new PFSException("Attempt to convert non-result-filename parameter (filename or string) into a filename");
		}

		/// <summary>
		/// Return the parameter as a result filename (filename or string). Throws an exception if the parameter is not of type filename or string.
        /// </summary>
		public string ToResultFileNamePath()
		{
		    // Unlike ToResultFileName, both accepted types go through one native getter instead of
		    // their own typed getters.
		    if (PFSDllWrapper.pfsIsFilename(_pfsParam) || PFSDllWrapper.pfsIsString(_pfsParam))
		    {
			    // This can convert from filename or string to result filename
			    return PFSDllWrapper.pfsGetResultFilenamePath(_pfsParam);
		    }

		    throw new PFSException("Attempt to convert non-filename parameter into a filename");
        }

		/// <summary>
		/// Return the parameter as a PFS CLOB. Throws an exception if the parameter is not of type PFS CLOB.
        /// </summary>
		public PFSClob ToClob()
		{
			if (PFSDllWrapper.pfsIsClob(_pfsParam))
			{
				// The CLOB is built on this parameter's own handle, not on a separate one.
				return new PFSClob(_pfsParam);
			}
			throw new PFSException("Attempt to convert non-CLOB parameter into a CLOB");
		}

		/// <summary>
		/// Determine if this PFSParameter has the UNDEFINED value.
		/// </summary>
		/// <returns>True if PFSParameter is UNDEFINED.</returns>
		public bool IsUndefined()
		{
			return PFSDllWrapper.pfsIsUndefinedPar(_pfsParam);
		}

		/// <summary>
		/// Test if the PFSParameter is a bool.
		/// </summary>
		public bool IsBool()
		{
			return PFSDllWrapper.pfsIsBool(_pfsParam);
		}

		/// <summary> Test if the PFSParameter is an Integer </summary>
		public bool IsInt()
		{
			return PFSDllWrapper.pfsIsInt(_pfsParam);
		}

		/// <summary> Test if the PFSParameter is a Double </summary>
		public bool IsDouble()
		{
			return PFSDllWrapper.pfsIsDouble(_pfsParam);
		}

		/// <summary> Test if the PFSParameter is a Single </summary>
		public bool IsSingle()
		{
			return PFSDllWrapper.pfsIsFloat(_pfsParam);
		}

		/// <summary> Test if the PFSParameter is a String </summary>
		public bool IsString()
		{
			return PFSDllWrapper.pfsIsString(_pfsParam);
		}

		/// <summary> Test if the PFSParameter is a Filename </summary>
		public bool IsFilename()
		{
			return PFSDllWrapper.pfsIsFilename(_pfsParam);
		}

		/// <summary> Test if the PFSParameter is a Clob </summary>
		public bool IsClob()
		{
			return PFSDllWrapper.pfsIsClob(_pfsParam);
		}

		/// <summary>
		/// No type check is done before the Modify calls. Whether a value of another type is
		/// accepted is left to the native call.
		/// </summary>
		public void ModifyBoolParameter(bool val)
		{
			PFSDllWrapper.pfseModifyParameterBool(_pfsParam, val);
		}

		public void ModifyIntParameter(int val)
		{
			PFSDllWrapper.pfseModifyParameterInt(_pfsParam, val);
		}

		public void ModifyDoubleParameter(double val)
		{
			PFSDllWrapper.pfseModifyParameterDouble(_pfsParam, val);
		}

		public void ModifyStringParameter(string val)
		{
			PFSDllWrapper.pfseModifyParameterString(_pfsParam, val);
		}
		public void ModifyFileNameParameter(string val)
		{
			PFSDllWrapper.pfseModifyParameterFileName(_pfsParam,val);
		}

		/// <summary>Prints the PFSParameter value to a String</summary>
		public override string ToString()
        {
			// Null culture means double and float use the plain ToString(), which formats with the
			// current culture.
			return this.ToString(null);
        }

       /// <summary>
       /// Returns the PFSParameter as a string using the specified CultureInfo for double or float values.
       /// The CultureInfo is only used if the value of the PFSParameter is a double or a float.
       /// </summary>
       /// <param name="culture">CultureInfo to format double or float in.</param>
       /// <returns>A string representation of the PFSParameter.</returns>
       public string ToString(CultureInfo culture)
		{
		   // When a handle answers to more than one type, the order of these tests decides the
		   // text: string first, CLOB last.
		   if (PFSDllWrapper.pfsIsString(_pfsParam))
		   {
			   return PFSDllWrapper.pfsGetString(_pfsParam);
		   }

		   if (PFSDllWrapper.pfsIsDouble(_pfsParam))
		   {
			   // Without a culture the result depends on the current culture, e.g. 1.5 may print
			   // as "1,5" where comma is the decimal separator.
			   return culture == null ? PFSDllWrapper.pfsGetDouble(_pfsParam).ToString() : PFSDllWrapper.pfsGetDouble(_pfsParam).ToString(culture);
		   }

		   if (PFSDllWrapper.pfsIsFloat(_pfsParam))
		   {
			   return culture == null ? PFSDllWrapper.pfsGetFloat(_pfsParam).ToString() : PFSDllWrapper.pfsGetFloat(_pfsParam).ToString(culture);
		   }

		   if (PFSDllWrapper.pfsIsFilename(_pfsParam))
		   {
			   return PFSDllWrapper.pfsGetFilenameString(_pfsParam);
		   }

		   if (PFSDllWrapper.pfsIsInt(_pfsParam))
		   {
			   // Ints and bools ignore the culture argument. Bools print as "True" or "False".
			   return PFSDllWrapper.pfsGetInt(_pfsParam).ToString();
		   }

		   if (PFSDllWrapper.pfsIsBool(_pfsParam))
		   {
			   return PFSDllWrapper.pfsGetBool(_pfsParam).ToString();
		   }

		   if (PFSDllWrapper.pfsIsClob(_pfsParam))
		   {
			   // CLOB contents are read with the plain string getter.
			   return PFSDllWrapper.pfsGetString(_pfsParam);
		   }

		   // Any type not tested above ends here, including an undefined parameter, since no
		   // branch checks IsUndefined.
		   throw new PFSException("Attempt to convert non-string parameter into a string");
	    }
    }
}
