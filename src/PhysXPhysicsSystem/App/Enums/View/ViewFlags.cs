/*
 * Declares view flags at 1, 16 and 32 that can be combined.
 */
namespace App.Enums.View
{
	using System;

	[Flags]
	internal enum ViewFlags
	{
		Minimal = 1,
		Details = 16,
		Thumbnails = 32
	}
}
