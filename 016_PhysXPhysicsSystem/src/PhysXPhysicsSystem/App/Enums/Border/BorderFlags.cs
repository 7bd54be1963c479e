namespace App.Enums.Border
{
	using System;

	[Flags]
	internal enum BorderFlags
	{
		Thin = 1
	}
}
