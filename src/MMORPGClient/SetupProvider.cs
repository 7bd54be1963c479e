/*
 * Drives the client from one state to the next using a GameMap.GameTypes value: it picks the
 * music, builds the screen panel and its button handlers, loads the map and creates the matching
 * game window. MapLoad shows a loading screen and removes the current game windows and map. It
 * then makes sure a single World type exists, loads the map and lets physics settle. Finally it
 * replaces every screen control with the new game window. The active panel is held in one field:
 * SetUI replaces it and the click handlers read it.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.EntitySystem;
using GameCommon;
using GameEntities;
using Game;
using UISystem = Engine.UISystem;
using EntitySystem = Engine.EntitySystem;
using MapSystem = Engine.MapSystem;
using PhysicsSystem = Engine.PhysicsSystem;

namespace Zenvenor.MMORPGClient
{
	class SetupProvider
	{
		static SetupProvider singleton;
		/// <summary>
		/// The instance is created on first access, and the constructor is private, so this
		/// property is the only way to get one.
		/// </summary>
		public static SetupProvider Singleton
		{
			get
			{
				if ( singleton == null )
					singleton = new SetupProvider();
				return singleton;
			}
		}
		/// <summary>
		/// Holds the panel loaded by the latest SetUI call; the click handlers look up their edit
		/// boxes, combo box and buttons in it.
		/// </summary>
		private UISystem.EControl window = null;
		private SetupProvider()
		{

		}

		public void SetMusic(GameMap.GameTypes gameType)
		{
			// Only the logging and selection states start music, and it loops; every other type
			// leaves the current music as it is.
			switch ( gameType )
			{
			case GameMap.GameTypes.MMORPGLoggingGameWindow:
			case GameMap.GameTypes.MMORPGPlayerSelectionGameWindow:
				GameCommon.GameMusic.MusicPlay( "Sounds\\Music\\MMORPGSelection.ogg", true );
				break;
			default:
				break;
			}
		}

		public MMORPGGameWindow CreateGameWindow(GameMap.GameTypes gameType)
		{
			switch(gameType)
			{
				// Logging and selection share one window class, so the login panel sits over the
				// selection window; any type not listed returns null.
				case GameMap.GameTypes.MMORPGLoggingGameWindow:
				case GameMap.GameTypes.MMORPGPlayerSelectionGameWindow:
					return new MMORPGPlayerSelectionGameWindow();
				case GameMap.GameTypes.MMORPGPlayGameWindow: 
					return new MMORPGPlayGameWindow();
				case GameMap.GameTypes.MMORPGPlayerCreationGameWindow: 
					return new MMORPGPlayerCreationGameWindow();
				case GameMap.GameTypes.MMORPGStoryGameWindow: 
					return new MMORPGStoryGameWindow();
				default: 
					return null;
			}
		}

		public void SetUI(GameMap.GameTypes gameType )
		{
			// The previous panel is marked for detaching before its replacement is loaded, so
			// panels from earlier states do not stay on screen.
			if ( window != null )
				window.SetShouldDetach();
			switch ( gameType )
			{
 				case GameMap.GameTypes.MMORPGLoggingGameWindow: 
					// The lookup uses as, so if the .gui file has no button with this name, the
					// cast yields null and the += throws.
					window = UILoad( "Gui\\MMORPGLoggingUI.gui" );
					( window.Controls[ "EnterButton" ] as UISystem.EButton ).Click += Logging_Click;
					break;
 				case GameMap.GameTypes.MMORPGPlayerSelectionGameWindow: 
					window = UILoad( "Gui\\MMORPGSelection.gui" );
					( window.Controls[ "ChooseButton" ] as UISystem.EButton ).Click += Choose_Click;
					( window.Controls[ "NewButton" ] as UISystem.EButton ).Click += New_Click;
					break;
			}
		}

		public void LoadMap(GameMap.GameTypes gameType)
		{
			// Logging and selection load the same map; every other type loads nothing here.
			switch ( gameType )
			{
				case GameMap.GameTypes.MMORPGLoggingGameWindow:
				case GameMap.GameTypes.MMORPGPlayerSelectionGameWindow:
					MapLoad( @"Maps\MMORPGPlayerSelectionGameWindowMap\Map.map" );
					break;
			}
		}

		private UISystem.EControl UILoad( string UIName )
		{
			// CreateControl may return null; the control is added to the screen only when it
			// exists, and null is passed back to the caller.
			UISystem.EControl uiControl = UISystem.ControlDeclarationManager.Instance.CreateControl( UIName );

			if ( uiControl != null )
				UISystem.ScreenControlManager.Instance.Controls.Add( uiControl );
			
			return uiControl;
		}

		/// <summary>
		/// Returns false, after detaching the loading screen, in three cases: no single World type
		/// exists, the map file fails to load, or a message box is on screen after loading. In each
		/// case the game windows and the old map are already gone.
		/// </summary>
		private bool MapLoad( string fileName )
		{
			//map loading UI
			UISystem.EControl loadingUI = UILoad( "Gui\\ProgramLoadingWindow.gui" );

			//force render to show UI
			ZenvenorEngineApp.Instance.RenderScene(); 

			//delete game windows
			DeleteAllGameWindows();

			//destroy map
			MapSystem.MapSystemWorld.MapDestroy();

			WorldType worldType = GetWorldType();
			// A world is created only when none exists or its type differs, so reloading with the
			// same World type keeps the existing world.
			if ( World.Instance == null || World.Instance.Type != worldType )
			{
				if ( worldType == null )
				{
					if ( loadingUI != null )
						loadingUI.SetShouldDetach();
					return false;
				}

				// Failing to create the world is fatal rather than a false return.
				if ( !EntitySystemWorld.Instance.WorldCreate( EntitySystem.WorldSimulationType.Realtime, worldType ) )
					Log.Fatal( "EntitySystemWorld.Instance.WorldCreate failed." );
			}

			if ( !MapSystem.MapSystemWorld.MapLoad( fileName ) )
			{
				if ( loadingUI != null )
					loadingUI.SetShouldDetach();
				return false;
			}

			//enable physics of Dynamic's
			if ( PhysicsSystem.PhysicsWorld.Instance != null )
			{
				// Physics of each Dynamic child is suspended for the settling run below and
				// resumed after it.
				foreach ( EntitySystem.Entity entity in MapSystem.Map.Instance.Children )
				{
					Dynamic dynamic = entity as Dynamic;
					if ( dynamic != null )
						dynamic.SuspendPhysicsDuringMapLoading( true );
				}

				PhysicsSystem.PhysicsWorld.Instance.EnableCollisionEvents = false;

				//simulate for 5 seconds for preventing of impossible situations when collisions with static geometry or movement to parent and etc. stay.
				//collisions events ignored during this simulation.
				for ( float time = 0; time < 5; time += EntitySystem.Entity.TickDelta )
				{
					// The loop steps from 0 up to 5 seconds; with a TickDelta of 0.05, for
					// example, it runs 100 physics steps, and water planes apply their influence
					// on each one.
					PhysicsSystem.PhysicsWorld.Instance.Simulate( EntitySystem.Entity.TickDelta );

					foreach ( WaterPlane waterPlane in WaterPlane.Instances )
						waterPlane.TickPhysicsInfluence( false );
				}

				// Collision events are turned back on only after all the settling steps, so none
				// fire during them.
				PhysicsSystem.PhysicsWorld.Instance.EnableCollisionEvents = true;

				foreach ( EntitySystem.Entity entity in MapSystem.Map.Instance.Children )
				{
					Dynamic dynamic = entity as Dynamic;
					if ( dynamic != null )
						dynamic.SuspendPhysicsDuringMapLoading( false );
				}
			}

			// A message box present after loading counts as a failed load; this check runs before
			// the screen is cleared.
			foreach ( UISystem.EControl control in UISystem.ScreenControlManager.Instance.Controls )
			{
				if ( control is MessageBoxWindow )
				{
					if ( loadingUI != null )
						loadingUI.SetShouldDetach();
					return false;
				}
			}

			// The game window is created only after the map has loaded and settled.
			CreateGameWindowForMap();

			EntitySystemWorld.Instance.ResetExecutedTime();

			return true;
		}

		internal void DeleteAllGameWindows()
		{
			// The scan restarts after every removal, so the foreach never continues over a
			// collection it has just changed; it ends when a full pass finds no GameWindow.
			bool doAgain;
			do
			{
				doAgain = false;
				foreach ( UISystem.EControl control in UISystem.ScreenControlManager.Instance.Controls )
				{
					if ( control is GameWindow )
					{
						UISystem.ScreenControlManager.Instance.Controls.Remove( control );
						doAgain = true;
						break;
					}
				}
			} while ( doAgain );
		}

		private EntitySystem.WorldType GetWorldType()
		{
			List<EntitySystem.EntityType> types = EntitySystem.EntityTypes.Instance.GetTypesBasedOnClass(
				EntitySystem.EntityTypes.Instance.GetClassInfoByEntityClassName( "World" ) );

			for ( int n = 0; n < types.Count; n++ )
			{
				// Manually created types are dropped; n is decremented so the element shifted into
				// slot n is also checked.
				if ( types[ n ].ManualCreated )
				{
					types.RemoveAt( n );
					n--;
				}
			}

			// Exactly one remaining type is required; zero or several log an error and return
			// null, which makes MapLoad fail.
			if ( types.Count == 0 )
			{
				Log.Error( "World type not defined." );
				return null;
			}
			if ( types.Count != 1 )
			{
				Log.Error( "Only one instance of World type is supported." );
				return null;
			}

			return (EntitySystem.WorldType)types[ 0 ];
		}

		private void CreateGameWindowForMap()
		{	
			// Clearing all controls also removes the loading screen that MapLoad added.
			UISystem.ScreenControlManager.Instance.Controls.Clear();
			MMORPGGameWindow gameWindow = null;
			if ( GameMap.Instance != null )
				gameWindow = SetupProvider.Singleton.CreateGameWindow( GameMap.Instance.GameType );

			UISystem.ScreenControlManager.Instance.Controls.Add( gameWindow );
		}

		private void Logging_Click( UISystem.EButton sender )
		{
			// Both values are read from the login panel before SetUI replaces the window field.
			string log = ( window.Controls[ "LoginEditBox" ] as UISystem.EEditBox ).Text;
			string password = ( window.Controls[ "PasswordEditBox" ] as UISystem.EEditBox ).Text;

			//accept login and password
			if ( log == "LOGIN_PLACEHOLDER" && password == "PASSWORD_PLACEHOLDER" )
			{
				// SetUI swaps window to the selection panel, so the combo box and Choose button
				// below come from the new panel.
				SetUI( GameMap.GameTypes.MMORPGPlayerSelectionGameWindow );

				UISystem.EComboBox perso = ( window.Controls[ "ComboboxPerso" ] as UISystem.EComboBox );

				// Three fixed entries are added; the first is preselected, and the list and Choose
				// button are shown.
				perso.Items.Add( "Personage 1" );
				perso.Items.Add( "Personage 2" );
				perso.Items.Add( "Personage 3" );

				if ( perso.Items.Count != 0)
				{
					perso.Visible = true;
					( window.Controls[ "ChooseButton" ] as UISystem.EButton ).Visible = true;
					perso.SelectedIndex = 0;
				}
				else
				{
					perso.Visible = false;
					( window.Controls[ "ChooseButton" ] as UISystem.EButton ).Visible = false;
				}
			}
		}

		private void Choose_Click( UISystem.EButton sender )
		{
			// Only records the requested game type on ZenvenorEngineApp; nothing is loaded or
			// shown here.
			ZenvenorEngineApp.ActualGameType = GameMap.GameTypes.MMORPGPlayGameWindow;
		}

		private void New_Click( UISystem.EButton sender )
		{
			// Like Choose_Click, it only sets the requested type, here the player-creation state.
			ZenvenorEngineApp.ActualGameType = GameMap.GameTypes.MMORPGPlayerCreationGameWindow;
		}
	}
}
