/*
 * Declares action values where Save is 3 and Delete is 4, and Undo implicitly takes 206 because it
 * follows Paste at 205.
 */
namespace App.Enums.Action
{
	internal enum ActionKind
	{
		None,
		Open,
		Close,
		Save,
		Delete,
		Copy = 107,
		Paste = 205,
		Undo,
		Redo = 208
	}
}
