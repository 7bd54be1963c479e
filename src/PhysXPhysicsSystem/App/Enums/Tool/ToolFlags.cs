/*
 * Declares tool bits where AllTools, at 2046, sets Eraser through Stamp but neither Pen (1) nor
 * Gradient (65536).
 */
namespace App.Enums.Tool
{
	using System;

	[Flags]
	internal enum ToolFlags
	{
		Pen = 1,
		Eraser = 2,
		Brush = 4,
		Fill = 8,
		Select = 16,
		Zoom = 32,
		Pan = 64,
		Picker = 128,
		Shape = 256,
		Text = 512,
		Stamp = 1024,
		Gradient = 65536,
		AllTools = 2046
	}
}
