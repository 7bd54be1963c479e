/*
 * Declares layer flags whose only bit is Background, at value 1.
 */
namespace App.Enums.Layer
{
	using System;

	[Flags]
	internal enum LayerFlags
	{
		Background = 1
	}
}
