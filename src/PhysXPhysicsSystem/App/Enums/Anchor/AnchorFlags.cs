/*
 * Declares three single-bit anchor flags at 1, 2 and 4 for combining.
 */
namespace App.Enums.Anchor
{
	using System;

	[Flags]
	internal enum AnchorFlags
	{
		AnchorLeft = 1,
		AnchorRight = 2,
		AnchorTop = 4
	}
}
