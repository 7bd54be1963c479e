/*
 * Drives the client application that ClientHost.Start returns through its screens: login,
 * personage selection, and the game windows opened by the Choose and New buttons. Screens are
 * looked up by name through ClientHost.Screen, and a null result means the screen is gone. The
 * active game window is identified by its type name.
 */
using System.Linq;
using Engine;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;
using GameCommon;
using GameEntities;
using MMORPGClient.Example;
using Xunit;
using Zenvenor.MMORPGClient;

namespace GameCode.Tests
{
	public class MMORPGClientTests
	{
		readonly ZenvenorEngineApp app = ClientHost.Start();

		/// <summary>
		/// Single throws unless exactly one control is a GameWindow, so every use also checks that
		/// switching windows removed the previous one.
		/// </summary>
		static string GameWindow() { return ScreenControlManager.Instance.Controls.Single( c => c is Game.GameWindow ).GetType().Name; }

		[Fact]
		public void N1_StartsOnTheLoginScreenWithTheSelectionMusic()
		{
			Assert.NotNull( ClientHost.Screen( "MMORPGLoggingUI" ) );
			Assert.Equal( "MMORPGPlayerSelectionGameWindow", GameWindow() );
			Assert.Equal( "Sounds\\Music\\MMORPGSelection.ogg", GameMusic.Playing );
		}

		[Fact]
		public void WrongLoginStaysOnTheLoginScreen()
		{
			// A rejected password keeps the login screen and opens no selection screen.
			ClientHost.Login( "LOGIN_PLACEHOLDER", "wrong" );

			Assert.NotNull( ClientHost.Screen( "MMORPGLoggingUI" ) );
			Assert.Null( ClientHost.Screen( "MMORPGSelection" ) );
		}

		[Fact]
		public void AcceptedLoginShowsTheSelectionScreen()
		{
			ClientHost.Login( "LOGIN_PLACEHOLDER", "PASSWORD_PLACEHOLDER" );

			Assert.Null( ClientHost.Screen( "MMORPGLoggingUI" ) );
			// Three personages are listed, with the first preselected.
			EComboBox personages = (EComboBox)ClientHost.Screen( "MMORPGSelection" ).Controls[ "ComboboxPerso" ];
			Assert.Equal( new object[] { "Personage 1", "Personage 2", "Personage 3" }, personages.Items );
			Assert.Equal( 0, personages.SelectedIndex );
			Assert.True( personages.Visible );
			Assert.True( ClientHost.Screen( "MMORPGSelection" ).Controls[ "ChooseButton" ].Visible );
		}

		[Fact]
		public void ChooseAndNewPutTheirGameWindowOnScreen()
		{
			ClientHost.Login( "LOGIN_PLACEHOLDER", "PASSWORD_PLACEHOLDER" );
			// The selection control is kept after it leaves the screen so that NewButton can still
			// be clicked on it afterwards.
			EControl selection = ClientHost.Screen( "MMORPGSelection" );
			( (EButton)selection.Controls[ "ChooseButton" ] ).PerformClick();

			Assert.Equal( GameMap.GameTypes.MMORPGPlayGameWindow, ZenvenorEngineApp.ActualGameType );
			Assert.Equal( "MMORPGPlayGameWindow", GameWindow() );
			Assert.Null( ClientHost.Screen( "MMORPGSelection" ) );

			( (EButton)selection.Controls[ "NewButton" ] ).PerformClick();
			Assert.Equal( GameMap.GameTypes.MMORPGPlayerCreationGameWindow, ZenvenorEngineApp.ActualGameType );
			Assert.Equal( "MMORPGPlayerCreationGameWindow", GameWindow() );
		}

		[Fact]
		public void GameWindowTicksTheWorldPlacesTheCameraAndGivesKeysToTheControls()
		{
			int ticks = 0;
			// The handler counts world ticks; one frame must tick the world exactly once.
			World.Instance.Tick += delegate( Entity entity ) { ticks++; };
			ClientHost.Frame( app );
			Assert.Equal( 1, ticks );

			Camera camera = RendererWorld.Instance.DefaultCamera;
			// The camera sits at (3, 4, 10) and its direction (5, 0, -10) points it at (8, 4, 0).
			Assert.Equal( new Vec3( 3, 4, 10 ), camera.Position );
			Assert.True( camera.Direction.Equals( new Vec3( 5, 0, -10 ).GetNormalize(), 1e-5f ) );
			Assert.Equal( new Degree( 80 ), camera.Fov );

			// A handled key press must show up in the game controls manager's pressed keys.
			Assert.True( app.DoKeyDown( new KeyEvent( EKeys.W ) ) );
			Assert.Contains( EKeys.W, GameControlsManager.Instance.PressedKeys );
		}
	}
}
