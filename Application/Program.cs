using System.Linq;
using LANNOLOR.Mike1D.ResultDataAccess;

namespace LANNOLOR.Mike1D.Application
{
  /// <summary>
  /// The program's start: <c>-resToTxt</c> hands the arguments after it to the result text converter.
  /// </summary>
  public static class Program
  {
    public static void Main(string[] args)
    {
      if (args.Length > 0 && args[0].Equals("-resToTxt", System.StringComparison.OrdinalIgnoreCase))
      {
        Convert2Txt.Main(args.Skip(1).ToArray());
      }
      else
      {
        // With no arguments the converter prints its usage.
        Convert2Txt.Main(new string[0]);
      }
    }
  }
}
