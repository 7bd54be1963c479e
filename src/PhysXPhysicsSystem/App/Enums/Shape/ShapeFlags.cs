/*
 * Declares shape flags where Box and Square share the value 1, so they are interchangeable.
 */
namespace App.Enums.Shape
{
	using System;

	[Flags]
	internal enum ShapeFlags
	{
		Box = 1,
		Square = 1,
		Round = 2
	}
}
