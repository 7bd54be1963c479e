/*
 * Starts the client and prints it after one frame. Given a login and password, it logs in and
 * prints again. Given a third word such as Choose or New, it clicks that word plus "Button" on the
 * selection screen, but only if that screen is showing. Each print shows the game type, the music,
 * the default camera and the whole control tree.
 */
using System;
using Engine.Renderer;
using Engine.UISystem;
using GameCommon;
using Zenvenor.MMORPGClient;

namespace MMORPGClient.Example
{
	/// <summary>Runs the MMORPG client on the stand-in engine. Input: [login password [Choose|New]].</summary>
	static class Program
	{
		static void Main( string[] args )
		{
			ZenvenorEngineApp app = ClientHost.Start();
			ClientHost.Frame( app );
			Print( "Start" );

			if( args.Length >= 2 )
			{
				ClientHost.Login( args[ 0 ], args[ 1 ] );
				ClientHost.Frame( app );
				Print( "Login" );
			}
			if( args.Length >= 3 && ClientHost.Screen( "MMORPGSelection" ) != null )
			{
				( (EButton)ClientHost.Screen( "MMORPGSelection" ).Controls[ args[ 2 ] + "Button" ] ).PerformClick();
				ClientHost.Frame( app );
				Print( args[ 2 ] );
			}
		}

		static void Print( string step )
		{
			Camera camera = RendererWorld.Instance.DefaultCamera;
			Console.WriteLine( "== {0}: game type {1}, music {2}, camera at {3} looking {4}", step, ZenvenorEngineApp.ActualGameType,
				GameMusic.Playing, camera.Position, camera.Direction );
			foreach( EControl control in ScreenControlManager.Instance.Controls )
				Print( control, "" );
		}

		/// <summary>
		/// Combo boxes print their items and selected index instead of their text. Each level of
		/// children is indented two more spaces.
		/// </summary>
		static void Print( EControl control, string indent )
		{
			EComboBox combo = control as EComboBox;
			Console.WriteLine( "{0}{1} {2}: {3}", indent, control.GetType().Name, control.Name,
				combo != null ? string.Join( " | ", combo.Items ) + " [" + combo.SelectedIndex + "]" : control.Text );
			foreach( EControl child in control.Controls )
				Print( child, indent + "  " );
		}
	}
}
