/*
 * Declares filter flags where IncludeExclude is 3, the same value as Include and Exclude combined.
 */
namespace App.Enums.Filter
{
	using System;

	[Flags]
	internal enum FilterFlags
	{
		Include = 1,
		Exclude = 2,
		IncludeExclude = 3
	}
}
