/*
 * Declares mode flags whose only member is Simple, at value 1.
 */
namespace App.Enums.Mode
{
	using System;

	[Flags]
	internal enum ModeFlags
	{
		Simple = 1
	}
}
