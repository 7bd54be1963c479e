/*
 * Declares token kinds with EndOfFile at zero, followed by Identifier through Keyword.
 */
namespace App.Enums.Token
{
	internal enum TokenKind
	{
		EndOfFile,
		Identifier,
		Number,
		String,
		Operator,
		Keyword
	}
}
