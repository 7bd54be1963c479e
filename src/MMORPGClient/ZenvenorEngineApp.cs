using Engine;
using Engine.UISystem;
using GameEntities;

namespace Zenvenor.MMORPGClient
{
	/// <summary>
	/// Application Zenvenor lancée par le moteur : applique le type de jeu courant
	/// (musique, carte, fenêtre de jeu, interface). Démarre sur l'écran de connexion.
	/// </summary>
	public class ZenvenorEngineApp : EngineApp
	{
		static GameMap.GameTypes actualGameType;

		public static new ZenvenorEngineApp Instance
		{
			get { return (ZenvenorEngineApp)EngineApp.Instance; }
		}

		public static GameMap.GameTypes ActualGameType
		{
			get { return actualGameType; }
			set
			{
				actualGameType = value;

				SetupProvider.Singleton.SetMusic( value );
				SetupProvider.Singleton.LoadMap( value );

				//game window of the type, if the map did not bring it
				MMORPGGameWindow gameWindow = SetupProvider.Singleton.CreateGameWindow( value );
				// The map is loaded before this check, so a game window the map already put on
				// screen is found here and kept.
				bool onScreen = false;
				foreach ( EControl control in ScreenControlManager.Instance.Controls )
					onScreen |= control.GetType() == gameWindow.GetType();
				if ( !onScreen )
				{
					// Existing game windows are removed before the new one is added, so the new
					// window is not removed with them.
					SetupProvider.Singleton.DeleteAllGameWindows();
					ScreenControlManager.Instance.Controls.Add( gameWindow );
				}

				SetupProvider.Singleton.SetUI( value );
			}
		}

		protected override bool OnCreate()
		{
			if ( !base.OnCreate() )
				return false;

			// Set through the property rather than the field, so the login type runs the full
			// setup of music, map, window and UI.
			ActualGameType = GameMap.GameTypes.MMORPGLoggingGameWindow;
			return true;
		}
	}
}
