/*
 * Declares visibility states with Hidden at zero, which is the default value.
 */
namespace App.Enums.Visibility
{
	internal enum VisibilityState
	{
		Hidden,
		Visible
	}
}
