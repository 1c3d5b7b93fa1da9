/*
 * Holds the descriptive data for one function (name, description, argument text, optional category
 * and return type) and turns it into a display label; each constructor chains to the shorter one
 * and sets one or two more fields.
 */
using System;

namespace LANNOLOR.Math.Expression
{
   public struct FunctionInfo
   {
      /// <summary>
      /// Chaining to this() zero-initializes the struct first, so Category stays null and
      /// ReturnType stays null unless a longer overload sets them.
      /// </summary>
      public FunctionInfo(string name, string description, string arguments)
         : this()
      {
         Name = name;
         Arguments = arguments;
         Description = description;
         ReturnType = null;
      }

      public FunctionInfo(string name, string description, string arguments, string category)
         : this(name, description, arguments)
      {
         Category = category;
      }

      public FunctionInfo(string name, string description, string arguments, Type returnType, string category)
         : this(name, description, arguments, category)
      {
         Category = category;
         ReturnType = returnType;
      }

      public string Name { get; private set; }

      public string Description { get; private set; }

      public string Arguments { get; private set; }

      public Type ReturnType { get; private set; }

      public string Category { get; private set; }

      public override string ToString()
      {
         // Name "max" with Arguments "a, b" gives "max (a, b)"; null, empty or whitespace-only
         // Arguments give just "max".
         if (String.IsNullOrWhiteSpace(Arguments))
            return Name;

         return String.Format("{0} ({1})", Name, Arguments);
      }
   }
}
