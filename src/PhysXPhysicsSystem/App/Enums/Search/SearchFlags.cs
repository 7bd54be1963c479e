/*
 * Declares search option flags at 1 and 2 that can be set together.
 */
namespace App.Enums.Search
{
	using System;

	[Flags]
	internal enum SearchFlags
	{
		CaseSensitive = 1,
		WholeWord = 2
	}
}
