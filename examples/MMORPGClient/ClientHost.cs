/*
 * Lets a console program drive the MMORPG client without a window. Start creates the application
 * and gives the map a spawn point. After that, a caller alternates input such as Login with Frame,
 * which ticks once and renders, and looks up screens by name to see what the client shows.
 */
using System;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.UISystem;
using GameEntities;
using Zenvenor.MMORPGClient;

namespace MMORPGClient.Example
{
	/// <summary>The engine's part: starts the application, gives the map a default spawn point, runs frames.</summary>
	public static class ClientHost
	{
		public static ZenvenorEngineApp Start()
		{
			ScreenControlManager.Instance.Controls.Clear();
			ZenvenorEngineApp app = new ZenvenorEngineApp();
			app.Create();

			Map map = (Map)Entities.Instance.Create( "Map", World.Instance );
			map.PostCreate();
			MapObject spawnPoint = (MapObject)Entities.Instance.Create( "SpawnPoint", map );
			spawnPoint.Position = new Vec3( 3, 4, 0 );
			spawnPoint.PostCreate();
			return app;
		}

		public static void Frame( ZenvenorEngineApp app )
		{
			app.DoTick( Entity.TickDelta );
			app.RenderScene();
		}

		public static EControl Screen( string name )
		{
			foreach( EControl control in ScreenControlManager.Instance.Controls )
				if( control.Name == name )
					return control;
			// Null when no top-level screen control has that name; children are not searched.
			// Login relies on the logging screen being present, otherwise indexing its controls
			// fails.
			return null;
		}

		/// <summary>Types a login and a password, then presses Enter.</summary>
		public static void Login( string login, string password )
		{
			EControl ui = Screen( "MMORPGLoggingUI" );
			ui.Controls[ "LoginEditBox" ].Text = login;
			ui.Controls[ "PasswordEditBox" ].Text = password;
			( (EButton)ui.Controls[ "EnterButton" ] ).PerformClick();
		}
	}
}
