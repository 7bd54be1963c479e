/*
 * Declares selection values as powers of two, with Second implicitly taking 2.
 */
namespace App.Enums.Selection
{
	internal enum SelectionFlags
	{
		First = 1,
		Second,
		Third = 4,
		Fourth = 8,
		Fifth = 32
	}
}
