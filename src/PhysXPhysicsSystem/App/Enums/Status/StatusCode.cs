/*
 * Declares status codes Ok, Warning and Error, numbered 0, 1 and 2.
 */
namespace App.Enums.Status
{
	internal enum StatusCode
	{
		Ok,
		Warning,
		Error
	}
}
