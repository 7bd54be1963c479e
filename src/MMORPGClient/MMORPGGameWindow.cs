using Game;

namespace Zenvenor.MMORPGClient
{
	/// <summary>
	/// Fenêtre de jeu dont dérivent toutes les fenêtres MMORPG
	/// </summary>
	abstract class MMORPGGameWindow : GameWindow
	{
	}
}
