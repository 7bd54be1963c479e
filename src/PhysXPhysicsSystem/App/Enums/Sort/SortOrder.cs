/*
 * Declares sort orders with Default at zero, which is the value of an unset field.
 */
namespace App.Enums.Sort
{
	internal enum SortOrder
	{
		Default,
		Ascending,
		Descending
	}
}
