namespace App.Enums.Direction
{
	internal enum DirectionKind
	{
		Neutral,
		Forward,
		Backward
	}
}
