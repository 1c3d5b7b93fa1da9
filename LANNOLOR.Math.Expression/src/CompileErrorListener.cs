namespace LANNOLOR.Math.Expression
{
    using System.CodeDom.Compiler;
    using Antlr4.Runtime;
    using Antlr4.Runtime.Misc;

    /// <summary>
    /// Event listener to signal compilation errors.
    /// </summary>
    /// <param name="header">The header text.</param>
    /// <param name="message">The error message.</param>
    /// <param name="startLine">The starting line index.</param>
    /// <param name="startChar">The start character.</param>
    /// <param name="endLine">The ending line index.</param>
    /// <param name="endChar">The last character.</param>
    public delegate void CompileErrorListener(string header, string message, int startLine, int startChar, int endLine, int endChar);
}
