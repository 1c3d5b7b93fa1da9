/*
 * List-like collection of XY pairs whose GetEnumerator returns the List<IXYPair> struct
 * enumerator, a member hidden from COM.
 */
namespace LANNOLOR.Mike1D.Generic
{
   public interface IXYPairs
   {
		void Add(IXYPair obj);

	IXYPair this[int index] { get; set; }

		int Count { get;}

		void Clear();
	
		[System.Runtime.InteropServices.ComVisible(false)]
		 System.Collections.Generic.List<IXYPair>.Enumerator GetEnumerator();
	}
}
