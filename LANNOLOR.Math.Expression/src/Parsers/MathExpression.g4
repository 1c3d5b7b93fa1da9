/*
 * Grammar of the expression language read by MathExpression.
 *
 * The parser (MathExpressionParser.cs and its listener/visitor files) and the lexer
 * (MathExpressionLexer.cs) were generated from this file by ANTLR 4.7.2, in C#, with namespace
 * LANNOLOR.Math.Expression.Parsers, e.g.:
 *   antlr4 -Dlanguage=CSharp -visitor -package LANNOLOR.Math.Expression.Parsers MathExpression.g4
 * The generated files are kept in the source tree, so the build needs no Java.
 *
 * Literal forms:
 *   integer   123                       float     1.5  1.5E-05  1E+20
 *   string    'text' with \' \\ \n \r \t \" \uXXXX escapes
 *   datetime  #2020-01-31#  #2020-01-31 12:30:00#  #2020-01-31 12:30:00.250#
 *   timespan  #+01:30:00#  #-1.02:00:00#  (sign optional, then [d.]hh:mm[:ss[.fffffff]])
 *   variable  name  or  [any name]
 */
grammar MathExpression;

mathExpression
    : conditionalExpression EOF
    ;

conditionalExpression
    : condition=logicalOrExpression ('?' exprTrue=logicalOrExpression ':' exprFalse=logicalOrExpression)?
    ;

logicalOrExpression
    : left=logicalAndExpression (('||' | 'or') logicalAndExpression)*
    ;

logicalAndExpression
    : left=bitwiseOrExpression (('&&' | 'and') bitwiseOrExpression)*
    ;

bitwiseOrExpression
    : left=bitwiseXOrExpression ('|' bitwiseXOrExpression)*
    ;

bitwiseXOrExpression
    : left=bitwiseAndExpression ('xor' bitwiseAndExpression)*
    ;

bitwiseAndExpression
    : left=equalityExpression ('&' equalityExpression)*
    ;

equalityExpression
    : left=relationalExpression (op=(EQUAL | NOTEQUAL | NOTEQUAL2) right=relationalExpression)?
    ;

relationalExpression
    : left=shiftExpression (op=(LESSER | LESSEROREQUAL | GREATER | GREATEROREQUAL) right=shiftExpression)?
    ;

shiftExpression
    : left=additiveExpression (op=(LEFTSHIFT | RIGHTSHIFT) right=additiveExpression)?
    ;

additiveExpression
    : left=multiplicativeExpression ((PLUS | MINUS) multiplicativeExpression)*
    ;

multiplicativeExpression
    : left=unaryExpression ((MUL | DIV | REM) unaryExpression)*
    ;

unaryExpression
    : arg=primaryExpression
    | op=('not' | NOT) arg=primaryExpression
    | op=BITWISENOT arg=primaryExpression
    | op=(PLUS | MINUS) arg=primaryExpression
    ;

primaryExpression
    : '(' expr=conditionalExpression ')'
    | val=value
    | id=identifier
    | id=identifier args=arguments
    ;

value
    : val=INTEGER
    | val=FLOAT
    | val=STRING
    | val=DATETIME
    | val=TIMESPAN
    | val=TRUE
    | val=FALSE
    ;

expressionList
    : conditionalExpression (',' conditionalExpression)*
    ;

arguments
    : '(' expressionList? ')'
    ;

identifier
    : ID
    | NAME
    ;

// Lexer rules. The order of the rules fixes the token type numbers, which must stay equal to
// the constants of the generated parser.

TRUE : 'true' | 'True' | 'TRUE' ;
FALSE : 'false' | 'False' | 'FALSE' ;

ID : [a-zA-Z_] [a-zA-Z_0-9]* ;

INTEGER : DIGIT+ ;

FLOAT
    : DIGIT+ '.' DIGIT+ (E [+-]? DIGIT+)?
    | '.' DIGIT+ (E [+-]? DIGIT+)?
    | DIGIT+ E [+-]? DIGIT+
    ;

STRING : '\'' ( '\\' . | ~['\\\r\n] )* '\'' ;

DATETIME
    : '#' DIGIT DIGIT DIGIT DIGIT '-' DIGIT DIGIT? '-' DIGIT DIGIT?
      ( [ T] DIGIT DIGIT? ':' DIGIT DIGIT ( ':' DIGIT DIGIT ( '.' DIGIT+ )? )? )? '#'
    ;

TIMESPAN
    : '#' [+-]? ( DIGIT+ '.' )? DIGIT DIGIT? ':' DIGIT DIGIT ( ':' DIGIT DIGIT ( '.' DIGIT+ )? )? '#'
    ;

NAME : '[' ~[\]\r\n]+ ']' ;

// The exponent mark of a float.
E : [eE] ;

EQUAL : '==' ;
NOTEQUAL : '!=' ;
NOTEQUAL2 : '<>' ;
LESSER : '<' ;
LESSEROREQUAL : '<=' ;
GREATER : '>' ;
GREATEROREQUAL : '>=' ;
LEFTSHIFT : '<<' ;
RIGHTSHIFT : '>>' ;
PLUS : '+' ;
MINUS : '-' ;
MUL : '*' ;
DIV : '/' ;
REM : '%' ;
NOT : '!' ;
BITWISENOT : '~' ;

WS : [ \t\r\n]+ -> skip ;

fragment DIGIT : [0-9] ;
