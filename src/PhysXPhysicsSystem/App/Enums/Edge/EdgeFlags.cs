/*
 * Declares two edge flags, Top and Bottom, which OR together to 3.
 */
namespace App.Enums.Edge
{
	using System;

	[Flags]
	internal enum EdgeFlags
	{
		Top = 1,
		Bottom = 2
	}
}
