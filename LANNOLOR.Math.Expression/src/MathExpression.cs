using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using static LANNOLOR.Math.Expression.Operations.DoubleOp;
using static LANNOLOR.Math.Expression.Operations.LongOp;
using LANNOLOR.Math.Expression.Parsers;

namespace LANNOLOR.Math.Expression
{
   /// <summary>
   /// Defaults are ordinal case-insensitive string comparison, invariant culture, and no forced
   /// double operators.
   /// </summary>
   public class MathExpressionOptions
   {
      private StringComparison _stringComparison = StringComparison.OrdinalIgnoreCase;
      private bool _alwaysUseDoubleOperators;
      private CultureInfo _culture = CultureInfo.InvariantCulture;

      /// <summary>
      /// Determines if all binary operators should always use the double type
      /// </summary>
      public bool AlwaysUseDoubleOperators
      {
         get { return _alwaysUseDoubleOperators; }
         set { _alwaysUseDoubleOperators = value; }
      }

      /// <summary>
      /// Determines the type of string comparison to use when comparing variable names with string
      /// </summary>
      public StringComparison StringComparison
      {
         get { return _stringComparison; }
         set { _stringComparison = value; }
      }

      /// <summary>
      /// Culture information, e.g when converting a string to a double
      /// </summary>
      public CultureInfo Culture
      {
         get { return _culture; }
         set { _culture = value; }
      }

      /// <summary>
      /// Determines if the expression variable names should be case insensitive
      /// </summary>
      public bool CaseInsensitiveExpressionNames { get; set; }
   }

   public class MathExpression
   {
      #region Private members

      private string _expression;
      private IDictionary<string, IVariable> _variables = new Dictionary<string, IVariable>();

      private readonly Dictionary<string, IUserFunctionSpecification> _userFunctions =
          new Dictionary<string, IUserFunctionSpecification>();
      
      private readonly List<IUserFunctionFactory> _userFunctionFactories =
          new List<IUserFunctionFactory>();

      private MathExpressionParser.MathExpressionContext _expressionParseTree;

      private ITypedExpression _evaluator;
      private MathExpressionOptions _options = new MathExpressionOptions();
      private static readonly ExpressionFactory _factory = new ExpressionFactory();

      #endregion
         
      public MathExpressionOptions Options
      {
         get { return _options; }
         set { _options = value; }
      }

      /// <summary>
      /// Gets / sets the expression that this object calculates.
      /// </summary>
      public string Expression
      {
         get { return _expression; }
         set
         {
            _expression = value;
            // Both cached stages are cleared so the next Parse and Compile work on the new text
            // and not on a stale tree or evaluator.
            _expressionParseTree = null;
            _evaluator = null;
         }
      }

      /// <summary>
      /// Gets all variables names used in this expression
      /// </summary>
      public IList<string> ExpressionVariables
      {
         get
         {
            // Throws if the expression cannot be parsed, so the visitor below always gets a
            // non-null parse tree.
            HandleErrors(Parse());

            ExploreParseTreeVisitor visitor = new ExploreParseTreeVisitor();
            visitor.Visit(_expressionParseTree);
            return visitor.Variables;
         }
      }

      /// <summary>
      /// Gets all user function names used in this expression
      /// </summary>
      public IList<string> ExpressionUserFunctions
      {
         get
         {
            HandleErrors(Parse());

            ExploreParseTreeVisitor visitor = new ExploreParseTreeVisitor();
            visitor.Visit(_expressionParseTree);
            return visitor.UserFunctions;
         }
      }

      /// <summary>
      /// Gets / sets the variables (IVariable instances) used in this expression
      /// </summary>
      public IDictionary<string, IVariable> Variables
      {
         get { return _variables; }
         set { _variables = value; }
      }

      /// <summary>
      /// Gets the user functions (IUserFunctionSpecification instances) used in this expression
      /// </summary>
      public IDictionary<string, IUserFunctionSpecification> UserFunctions
      {
         get { return _userFunctions; }
      }



      /// <summary>
      /// Gets the result object model used in evaluating this instance
      /// </summary>
      public ITypedExpression Evaluator
      {
         get { return _evaluator; }
         set
         {
             // Going through the Expression setter also clears _evaluator, so the value is only
             // stored after that call; swapping the two lines would lose it.
             Expression = null; // We must set the expression to null, so we don't use the old when we evaluate
             _evaluator = value;
         }
      }

      #region Public constructor

      /// <summary>
      /// Constructs a dynamic expression instance
      /// </summary>
      public MathExpression(string expression)
      {
         _expression = expression;
      }

      /// <summary>
      /// Add a variable to the expression. This variable will be inserted in the dictionary of variables under the name of the variable
      /// </summary>
      /// <param name="variable"></param>
      public void AddVariable(IVariable variable)
      {
         // A variable with the same name replaces the earlier one instead of throwing.
         _variables[variable.Name] = variable;
      }

      /// <summary>
      /// Adds a user function to the expression. 
      /// </summary>
      /// <param name="userFunc">The user function to add</param>
      public void AddUserFunction(IUserFunctionSpecification userFunc)
      {
          // A function with the same name replaces the earlier specification.
          _userFunctions[userFunc.Name] = userFunc;
      }

      /// <summary>
      /// Adds a user function factory to the expression. The factory is used to create user function defined in the expression
      /// </summary>
      /// <param name="userFuncFactory">The user function factory to add</param>
      public void AddUserFunctionFactory(IUserFunctionFactory userFuncFactory)
      {
         _userFunctionFactories.Add(userFuncFactory);
      }

      /// <summary>
      /// Removes a user function factory from the expression.
      /// </summary>
      /// <param name="userFuncFactory">The user function factory to remove</param>
      public void RemoveUserFunctionFactory(IUserFunctionFactory userFuncFactory)
      {
         _userFunctionFactories.Remove(userFuncFactory);
      }

      /// <summary>
      /// Removes all user function factories from the expression.
      /// </summary>
      public void RemoveUserFunctionFactories()
      {
         _userFunctionFactories.Clear();
      }

      /// <summary>
      /// One listener serves both the lexer (int symbols) and the parser (token symbols), so lexer
      /// and parser syntax errors end up in one list; Errors stays null until the first error.
      /// </summary>
      class ErrorListener : IAntlrErrorListener<IToken>, IAntlrErrorListener<int>
      {
         public List<ExpressionError> Errors;

         void IAntlrErrorListener<int>.SyntaxError(System.IO.TextWriter output, IRecognizer recognizer, int offendingSymbol, int line,
            int charPositionInLine, string msg, RecognitionException e)
         {
            if (Errors == null) Errors = new List<ExpressionError>();

            Errors.Add(new ExpressionError("Syntax error", msg, line, charPositionInLine));
         }

         void IAntlrErrorListener<IToken>.SyntaxError(System.IO.TextWriter output, IRecognizer recognizer, IToken offendingSymbol, int line,
            int charPositionInLine, string msg, RecognitionException e)
         {
            if (Errors == null) Errors = new List<ExpressionError>();

            Errors.Add(new ExpressionError("Syntax error", msg, line, charPositionInLine));
         }

         public void CompileError(string header, string message, int startLine, int startChar, int endLine, int endChar)
         {
            if (Errors == null) Errors = new List<ExpressionError>();

            Errors.Add(new ExpressionError(header, message, startLine, startChar, endLine, endChar));
         }
      }


      /// <summary>
      /// Builds an abstract syntax tree from the expression
      /// </summary>
      /// <returns>null or a list of errors</returns>
      public IList<ExpressionError> Parse()
      {
         // The parse tree is cached after a clean parse, so a second call returns null without
         // parsing again. A parse with errors is not cached, so it is reported again.
         if (_expressionParseTree == null)
         {
            // An empty or null string is not cached, so every call reports this error again, with
            // position -1, -1.
            if (String.IsNullOrEmpty(_expression))
               return new List<ExpressionError> { new ExpressionError(null, "Expression string is empty", -1, -1) };

            var inputStream = new AntlrInputStream(_expression);
            var lexer = new MathExpressionLexer(inputStream);
            var commonTokenStream = new CommonTokenStream(lexer);
            var parser = new MathExpressionParser(commonTokenStream);

            // The default console listeners are replaced so errors are collected and returned
            // instead of being printed.
            parser.RemoveErrorListeners();
            var errorListener = new ErrorListener();
            parser.AddErrorListener(errorListener);
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(errorListener);

            _expressionParseTree = parser.mathExpression();

            // The parser's own error count is checked too. It can be above zero while the listener
            // list is still null, and then null is returned even though there were errors.
            if (parser.NumberOfSyntaxErrors > 0 || (errorListener.Errors != null && errorListener.Errors.Count > 0))
            {
               _expressionParseTree = null;
               return errorListener.Errors;
            }
         }
         return null;
      }

      /// <summary>
      /// Compiles an expression to an object model free from syntax and grammar errors
      /// </summary>
      public IList<ExpressionError> Compile()
      {
         var parserErrors = Parse();

         if (parserErrors != null)
            return parserErrors;

         // A new factory is built on each compile, so the current variables, user functions,
         // factories and options are taken at compile time.
         var expressionVisitor = new ExpressionParseTreeVisitor<ITypedExpression>(new ExpressionFactory(_variables, _userFunctions, _userFunctionFactories)
                                                                     {
                                                                         AlwaysUseDoubleOperators = Options.AlwaysUseDoubleOperators,
                                                                         StringComparison = Options.StringComparison,
                                                                         Culture = Options.Culture,
                                                                         CaseInsensitive = Options.CaseInsensitiveExpressionNames
                                                                     });
         var errorListener = new ErrorListener();

         expressionVisitor.CompileErrorEvent += errorListener.CompileError;

         _evaluator = expressionVisitor.Visit(_expressionParseTree);

         // On any compile error the evaluator is dropped, so callers never get a partly built
         // object model.
         if (expressionVisitor.CompileErrorCount > 0)
         {
            _evaluator = null;
            return errorListener.Errors;
         }
         return null;
      }

      /// <summary>Compiles an expression given a return type</summary>
      public IList<ExpressionError> Compile<T>()
      {
         return Compile(typeof(T));
      }

      /// <summary>Compiles an expression given a return type</summary>
      public IList<ExpressionError> Compile(Type type)
      {
         var errors = Compile();

         // A null evaluator means compilation failed, so the type check is skipped and only the
         // compile errors are returned.
         if (_evaluator != null)
         {
            bool typesMatch = true;

            // Check return types
            if (_evaluator.ResultType != type)
            {
               typesMatch = false;

               // Try converting the numeric types (int to double or long and long to double)
               if (type == typeof(double))
               {
                  if (_evaluator is IExpression<int>)
                  {
                     typesMatch = true;
                     _evaluator = new CConvertIntDouble((IExpression<int>)_evaluator);
                  }
                  else if (_evaluator is IExpression<long>)
                  {
                     typesMatch = true;
                     _evaluator = new CConvertLongDouble((IExpression<long>)_evaluator);
                  }
                  else if (_evaluator is IExpression<double>)
                  {
                     typesMatch = true;
                     _evaluator = new CConvertDoubleDouble((IExpression<double>)_evaluator);
                  }
               }
               else if (type == typeof(long))
               {
                  if (_evaluator is IExpression<int>)
                  {
                     typesMatch = true;
                     _evaluator = new CConvertIntLong((IExpression<int>)_evaluator);
                  }
                  else if (_evaluator is IExpression<long>)
                  {
                     typesMatch = true;
                     _evaluator = new CConvertLongLong((IExpression<long>)_evaluator);
                  }
               }
            }

            if (!typesMatch)
            {
               var message = String.Format("Expected type '{0}' but found type '{1}'", type.Name, _evaluator.ResultType.Name);
               var lastParseContext = _expressionParseTree;
               var startToken = lastParseContext.Start;
               var stopToken = lastParseContext.Stop;

               ExpressionError error;

               // For a single-token expression the span is taken from the token's own length. For
               // example, a token at column 4 with StartIndex 10 and StopIndex 12 gives columns 5
               // to 7, one-based.
               if (startToken == stopToken)
               {
                  // Add symbol span
                  var endCol = startToken.Column + (startToken.StopIndex - startToken.StartIndex);
                  error = new ExpressionError("Error in return type", message, startToken.Line, startToken.Column +1, startToken.Line, endCol+1);
               }
               else
                  error = new ExpressionError("Error in return type", message, startToken.Line,
                                              startToken.Column + 1, stopToken.Line, stopToken.Column + 1);

               if (errors == null)
                  errors = new List<ExpressionError>();

               errors.Add(error);
            }
         }

         return errors;
      }

      /// <summary>
      /// Returns the return type of the expression. Typically this would be double.
      /// </summary>
      public Type ReturnType
      {
         get
         {
            // Compiles on demand and throws on errors; this keeps any evaluator already built by
            // Compile(Type), including its conversion wrapper.
            if (_evaluator == null)
               HandleErrors(Compile());

            return _evaluator.ResultType;
         }
      }

      /// <summary>Evaluates this instance and returns the value. Compiles the expression if it has not been compiled before</summary>
      public T Evaluate<T>()
      {
         // A first call compiles for T, which wraps widening conversions in place. Later calls use
         // the cached evaluator, so a different T then goes through the conversion checks below.
         if (_evaluator == null)
            HandleErrors(Compile<T>());

         var typeExpr = _evaluator as IExpression<T>;

         // Check return types
         if (typeExpr != null)
            return typeExpr.Evaluate();

         // This is used when the evaluator was compiled earlier for another type. For example, an
         // int result of 3 requested as double gives 3.0. Narrowing is never done, so it ends in
         // the mismatch exception.
         if (typeof(T) == typeof(double))
         {
            if (_evaluator.ResultType == typeof(int))
               return (T)(object)System.Convert.ToDouble(((IExpression<int>)_evaluator).Evaluate());
            if (_evaluator.ResultType == typeof(long))
               return (T)(object)System.Convert.ToDouble(((IExpression<long>)_evaluator).Evaluate());
         }
         if (typeof(T) == typeof(long) && _evaluator.ResultType == typeof(int))
            return (T)(object)System.Convert.ToInt64(((IExpression<int>)_evaluator).Evaluate());

         throw new Exception(String.Format("Expression return type mismatch: Expression has return type {0}, but a value of type {1} was requested", _evaluator.ResultType, typeof(T)));
      }

      /// <summary>Evaluates this instance and returns the value. Compiles the expression if it has not been compiled before</summary>
      public object Evaluate()
      {
         if (_evaluator == null)
            HandleErrors(Compile());

         return _evaluator.Evaluate();
      }

      /// <summary>
      /// Turns a non-empty error list into one exception whose message has one error per line; null
      /// or an empty list does nothing.
      /// </summary>
      void HandleErrors(IList<ExpressionError> errors)
      {
         if (errors != null && errors.Count > 0)
         {
            var sb = new StringBuilder("There where errors:");

            foreach (var error in errors)
            {
               sb.Append(Environment.NewLine);
               sb.Append(error.ToString());
            }

            throw new Exception(sb.ToString());
         }
      }
      #endregion

      #region Public static methods

      public static IList<ExpressionError> ValidateExpression(string expressionString, IList<string> variables, IUserFunctionFactory userFuncFactory, Type returnType)
      {
         var expression = new MathExpression(expressionString);
         if (userFuncFactory != null) expression.AddUserFunctionFactory(userFuncFactory);
         if (variables != null)
         {
            foreach (string variableName in variables)
            {
               // Every listed variable name is declared as double, so validation only checks names
               // and types against double variables.
               var variable = _factory.CreateVariable<double>(variableName);
               expression.AddVariable(variable);
            }
         }
         return expression.Compile(returnType);
      }

	  /// <summary>
	  /// Same as the overload above, but it registers every factory in list order.
	  /// </summary>
	  public static IList<ExpressionError> ValidateExpression(string expressionString, IList<string> variables, IList<IUserFunctionFactory> userFuncFactories, Type returnType)
      {
         var expression = new MathExpression(expressionString);
         if (userFuncFactories != null)
         {
            foreach (IUserFunctionFactory factory in userFuncFactories) expression.AddUserFunctionFactory(factory);
         }
         if (variables != null)
         {
            foreach (string variableName in variables)
            {
               var variable = _factory.CreateVariable<double>(variableName);
               expression.AddVariable(variable);
            }
         }
         return expression.Compile(returnType);
      }

      #endregion
   }

   /// <summary>
   /// Helper object that is used for precedense analysis
   /// </summary>
   class PrecedenceVisitor : IExpressionVisitor<Operator>
   {
      public static Precedense GetPrecedense(Operator op)
      {
         switch (op)
         {
            case Operator.Conditional: return Precedense.Conditional;
            case Operator.LogicalOr: return Precedense.LogicalOr;
            case Operator.LogicalAnd: return Precedense.LogicalAnd;
            case Operator.BitwiseOr: return Precedense.BitwiseOr;
            case Operator.BitwiseXOr: return Precedense.BitwiseXOr;
            case Operator.BitwiseAnd: return Precedense.BitwiseAnd;
            case Operator.Equal:
            case Operator.NotEqual: return Precedense.Equality;
            case Operator.Lesser:
            case Operator.Greater:
            case Operator.GreaterOrEqual:
            case Operator.LesserOrEqual: return Precedense.Relational;
            case Operator.LeftShift: case Operator.RightSift: return Precedense.BitShift;
            case Operator.Add: case Operator.Sub: return Precedense.Additive;
            case Operator.Mul: case Operator.Div: case Operator.Rem: return Precedense.Multiplicative;
            case Operator.Not: case Operator.BitwiseNot: case Operator.Negate: return Precedense.Unary;
            case Operator.Power: return Precedense.Power;
            case Operator.Function: return Precedense.Function;
            case Operator.Constant: case Operator.Variable: return Precedense.Value;
         }
         throw new ArgumentOutOfRangeException("op");
      }

      /// <summary>
      /// Decides if an operand needs brackets when printed under oper. A looser operand needs them,
      /// for example (a+b)*c. At equal precedence the rule depends on associativity.
      /// </summary>
      public static bool NeedsBrackets(Operator oper, Operator operand, bool leftOperand)
      {
         var operatorPrecedense = GetPrecedense(oper);
         var operandPrecedense = GetPrecedense(operand);

         if (operatorPrecedense != operandPrecedense)
            return operatorPrecedense > operandPrecedense; // Opposite of the C# format where precedense are defined by the number. Here operand comes first (largest precedense) and than operator (smallest precedense)

         switch (operatorPrecedense)
         {
            case Precedense.Conditional: return true;
            case Precedense.LogicalOr: case Precedense.LogicalAnd: return false;
            case Precedense.BitwiseOr: case Precedense.BitwiseXOr: case Precedense.BitwiseAnd: return false;
            case Precedense.Equality: return true;
            case Precedense.Relational: return true;
            case Precedense.BitShift: return true;
            case Precedense.Additive:
               // Addition and multiplication are associative, so a+(b+c) prints as a+b+c. For Sub,
               // Div and Rem only the right operand needs brackets: a-(b-c) must keep them, while
               // (a-b)-c does not.
               if (oper == Operator.Add) return false; // Normal Additive operator
               return !leftOperand;
            case Precedense.Multiplicative:
               if (oper == Operator.Mul && (leftOperand || operand == Operator.Mul)) return false; // Normal Multiplicator operator
               return !leftOperand;
            case Precedense.Unary: return true;
            case Precedense.Power: return true;
            case Precedense.Function: return false;
            case Precedense.Value: return false;
         }
         throw new ArgumentOutOfRangeException("operatorPrecedence");
      }

      public bool AsBaseExpression
      {
         get { return false; }
      }

      public Operator VisitExpression<TT>(IExpression<TT> expr)
      {
         return expr.Accept(false, this);
      }

      public Operator Visit(ITypedExpression expr)
      {
         return expr.Accept(false, this);
      }

      public Operator VisitVariable(IVariable variable)
      {
         return Operator.Variable;
      }

      public Operator VisitConstant(IConstant constant)
      {
         return Operator.Constant;
      }

      public Operator VisitUnaryOperator(IUnaryOperator unaryOperator)
      {
         switch (unaryOperator.Operator)
         {
            // A no-op unary operator has no precedence of its own, so it reports the precedence of
            // its operand.
            case UnaryOperatorType.Nothing:
               return unaryOperator.Operand.Accept(false, this);
            case UnaryOperatorType.Not:
               return Operator.Not;
            case UnaryOperatorType.Negate:
               return Operator.Negate;
            case UnaryOperatorType.BitwiseNot:
               return Operator.BitwiseNot;
         }
         throw new ArgumentOutOfRangeException();
      }

      public Operator VisitBinaryOperator(IBinaryOperator binaryOperator)
      {
         switch (binaryOperator.Operator)
         {
            case BinaryOperatorType.Or:
               return Operator.LogicalOr;
            case BinaryOperatorType.And:
               return Operator.LogicalAnd;
            case BinaryOperatorType.BitwiseOr:
               return Operator.BitwiseOr;
            case BinaryOperatorType.BitwiseXOr:
               return Operator.BitwiseXOr;
            case BinaryOperatorType.BitwiseAnd:
               return Operator.BitwiseAnd;
            case BinaryOperatorType.Equal:
               return Operator.Equal;
            case BinaryOperatorType.NotEqual:
               return Operator.NotEqual;
            case BinaryOperatorType.Lesser:
               return Operator.Lesser;
            case BinaryOperatorType.Greater:
               return Operator.Greater;
            case BinaryOperatorType.LesserOrEqual:
               return Operator.LesserOrEqual;
            case BinaryOperatorType.GreaterOrEqual:
               return Operator.GreaterOrEqual;
            case BinaryOperatorType.LeftShift:
               return Operator.LeftShift;
            case BinaryOperatorType.RightShift:
               return Operator.RightSift;
            case BinaryOperatorType.Add:
               return Operator.Add;
            case BinaryOperatorType.Sub:
               return Operator.Sub;
            case BinaryOperatorType.Mul:
               return Operator.Mul;
            case BinaryOperatorType.Div:
               return Operator.Div;
            case BinaryOperatorType.Rem:
               return Operator.Rem;
         }
         throw new ArgumentOutOfRangeException();
      }

      public Operator VisitIfThenElseOperator(IIfThenElseOperator expression)
      {
         return Operator.Conditional;
      }

      public Operator VisitFunction(IFunction function)
      {
         return Operator.Function;
      }
   }
}
