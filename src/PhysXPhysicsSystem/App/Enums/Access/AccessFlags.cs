/*
 * Declares two bit flags, Read at 1 and Write at 2, which combine to 3.
 */
namespace App.Enums.Access
{
	using System;

	[Flags]
	internal enum AccessFlags
	{
		Read = 1,
		Write = 2
	}
}
