/*
 * Declares border flags where None is zero and Thin is the only bit.
 */
namespace App.Enums.Border
{
	using System;

	[Flags]
	internal enum BorderFlags
	{
		None = 0,
		Thin = 1
	}
}
