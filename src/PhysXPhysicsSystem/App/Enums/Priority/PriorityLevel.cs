/*
 * Declares priorities numbered 0, 1 and 2 in order, with Highest jumping to 255.
 */
namespace App.Enums.Priority
{
	internal enum PriorityLevel
	{
		Lowest,
		Normal,
		High,
		Highest = 255
	}
}
