/*
 * Declares eight single-bit content flags from 1 to 128, which can be combined with bitwise OR.
 */
namespace App.Enums.Content
{
	using System;

	[Flags]
	internal enum ContentFlags
	{
		Text = 1,
		Image = 2,
		Audio = 4,
		Video = 8,
		Data = 16,
		Markup = 32,
		Script = 64,
		Binary = 128
	}
}
