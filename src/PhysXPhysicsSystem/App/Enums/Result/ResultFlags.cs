/*
 * Declares result flags with Success at 1 and Partial at 4, which can be set separately.
 */
namespace App.Enums.Result
{
	using System;

	[Flags]
	internal enum ResultFlags
	{
		Success = 1,
		Partial = 4
	}
}
