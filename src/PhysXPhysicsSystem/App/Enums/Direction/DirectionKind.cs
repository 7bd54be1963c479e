/*
 * Declares directions numbered 0 to 2, where JointBroken shares 2 with Backward, so the two
 * compare equal.
 */
namespace App.Enums.Direction
{
	internal enum DirectionKind
	{
		Neutral,
		Forward,
		Backward,
		JointBroken = 2
	}
}
