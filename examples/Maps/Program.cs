/*
 * Runs one demo map chosen by the first argument, SoundDemo by default. Once the map is built, its
 * GUI controls get a little input, found by object name and control name. The world then ticks,
 * and every GUI's controls and the other map objects are printed. TurretDemo runs its own loop
 * with screen output instead of the shared ticks.
 */
using System;
using System.Linq;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.UISystem;
using GameEntities;

namespace Maps
{
	/// <summary>Runs a demo map on the stand-in engine: builds it, gives its GUI a little input, ticks, prints the GUIs.</summary>
	static class Program
	{
		static EControl Control( string objectName, string controlName )
		{
			// Looks only among the main control's direct children, and the named entity must be a
			// GameGuiObject.
			return ( (GameGuiObject)Entities.Instance.GetByName( objectName ) ).MainControl.Controls[ controlName ];
		}

		static void Click( string objectName, string controlName ) { ( (EButton)Control( objectName, controlName ) ).PerformClick(); }

		static void Main( string[] args )
		{
			string map = args.Length != 0 ? args[ 0 ] : "SoundDemo";
			// Three ticks follow the input for each demo except TurretDemo, which sets this back
			// to 0 after its own loop.
			int ticks = 3;
			switch( map )
			{
			case "SoundDemo":
				MapHost.SoundDemo();
				( (ECheckBox)Control( "Terminal_Main", "MovingSound" ) ).Checked = true;
				( (EComboBox)Control( "Terminal_Record", "InputData" ) ).SelectedIndex = 1;
				break;
			case "UISystemDemo":
				MapHost.UISystemDemo();
				( (EButton)Control( "Placard_VideoBox", "Play" ) ).PerformClick();
				Control( "Terminal_EditBox", "EditBox" ).Text = "Hello from the host";
				break;
			case "RagdollDemo":
				MapHost.RagdollDemo();
				Click( "Terminal_0", "CreateRagdoll" );
				Click( "Terminal_0", "CreateRagdoll" );
				Click( "Terminal_0", "CreateCharacter" );
				break;
			case "SkirmishDemo":
				MapHost.SkirmishDemo();
				Click( "Terminal_0", "OurUnitsZombie" );
				Click( "Terminal_0", "EnemyUnitsBug" );
				EngineApp.Instance.RenderScene();
				//select our units with a rectangle over the whole view, then a right click on an enemy
				var terminal = (Maps_SkirmishDemo_LogicSystem_LogicSystemScripts.Terminal_0)Entities.Instance.GetByName( "Terminal_0" ).LogicObject;
				// (0, 0) and (1, 1) are opposite corners of the view. The right click below lands
				// where the first Bug unit projects on screen.
				terminal.cameraClientControl.DoMouseDown( EMouseButtons.Left, new Engine.MathEx.Vec2( 0, 0 ) );
				terminal.cameraClientControl.DoMouseUp( EMouseButtons.Left, new Engine.MathEx.Vec2( 1, 1 ) );
				// First throws when the map holds no unit of type Bug.
				MapObject enemy = Map.Instance.Children.OfType<Unit>().First( u => u.Type.Name == "Bug" );
				terminal.cameraClientControl.DoMouseDown( EMouseButtons.Right, terminal.camera.ProjectToScreenCoordinates( enemy.Position ) );
				break;
			case "TPSArcadeDemo":
				MapHost.TPSArcadeDemo();
				// The player is pushed into each region in turn. The designer calls this causes
				// are printed afterwards from MapHost.DesignerCalls.
				foreach( string region in new[] { "Region_Hammer", "Region_RabbitHead", "Region_Battle" } )
					( (Region)Entities.Instance.GetByName( region ) ).DoObjectIn( (MapObject)Entities.Instance.GetByName( "Player" ) );
				( (Maps_TPSArcadeDemo_LogicSystem_LogicSystemScripts.Region_RabbitHead)Entities.Instance.GetByName( "Region_RabbitHead" ).LogicObject ).AddPostEffects();
				foreach( var call in MapHost.DesignerCalls )
					Console.WriteLine( "{0} received {1}", call.Key, string.Join( ", ", call.Value.Select( o => o.GetType().Name ) ) );
				foreach( string compositor in new[] { "Glass", "MotionBlur" } )
					Console.WriteLine( "{0} enabled: {1}", compositor,
						Engine.Renderer.RendererWorld.Instance.DefaultViewport.GetCompositorInstance( compositor ).Enabled );
				Console.WriteLine( "Player's contusion motion blur: " + ( (PlayerCharacter)PlayerIntellect.Instance.ControlledObject ).AllowContusionMotionBlur );
				break;
			case "TurretDemo":
				MapHost.TurretDemo();
				EntitySystemWorld.Instance.Tick( false );
				( (Dynamic)Entities.Instance.GetByName( "Placard_Game" ) ).DoDamage( null, new Engine.MathEx.Vec3(), 10 );
				// Runs 12 * 30 = 360 ticks and prints the screen texts only on every 30th tick,
				// labelled in seconds, so tick 90 prints as 3 s.
				for( ticks = 0; ticks < 12 * 30; ticks++ )
				{
					EntitySystemWorld.Instance.Tick( false );
					EngineApp.Instance.RenderScene();
					foreach( string text in EngineApp.Instance.ScreenGuiRenderer.Texts )
						if( ticks % 30 == 0 )
							Console.WriteLine( "Screen at {0} s: {1}", ticks / 30, text );
				}
				Console.WriteLine( "Sounds: " + string.Join( ", ", ScreenControlManager.Instance.PlayedSounds ) );
				// Reset, so the shared tick loop below adds none.
				ticks = 0;
				break;
			default:
				Console.WriteLine( "Unknown map: " + map );
				// Returns before ticking or printing, since no map was built.
				return;
			}

			for( int n = 0; n < ticks; n++ )
				EntitySystemWorld.Instance.Tick( false );

			foreach( Entity entity in Map.Instance.Children )
			{
				GameGuiObject gui = entity as GameGuiObject;
				if( gui != null )
				{
					Console.WriteLine( "== " + gui.Name );
					Print( gui.MainControl, "" );
				}
			}
			Console.WriteLine( "== Map objects" );
			// GUIs were printed above and are skipped here. A unit whose intellect is a
			// GameCharacterAI with an attack task also shows its target.
			foreach( MapObject obj in Map.Instance.Children.OfType<MapObject>().Where( o => !( o is GameGuiObject ) ) )
			{
				GameCharacterAI ai = obj is Unit ? ( (Unit)obj ).Intellect as GameCharacterAI : null;
				Console.WriteLine( "{0} {1} at {2}{3}", obj.Type.Name, obj.Name, obj.Position,
					ai != null && ai.TaskAttack != null ? ", attacks the " + ai.TaskAttack.Type.Name + " at " + ai.TaskAttack.Position : "" );
			}
		}

		static void Print( EControl control, string indent )
		{
			// Only the direct children of the main control are printed; deeper controls are not
			// walked.
			foreach( EControl child in control.Controls )
			{
				// Each control type shows its own state: the checked flag, the scroll value, the
				// items with the selected index, or the video's pause and time. SoundDataOutput
				// shows its height to three decimals, and any other control shows its text.
				string value = child is ECheckBox ? ( (ECheckBox)child ).Checked.ToString() : child is EScrollBar ? ( (EScrollBar)child ).Value.ToString() :
					child is EComboBox ? string.Join( " | ", ( (EComboBox)child ).Items ) + " [" + ( (EComboBox)child ).SelectedIndex + "]" :
					child is EVideoBox ? "Pause " + ( (EVideoBox)child ).Pause + ", time " + ( (EVideoBox)child ).Time.ToString( "F2" ) :
					child.Name == "SoundDataOutput" ? "height " + child.Size.Value.Y.ToString( "F3" ) : child.Text;
				// Null text prints as empty. Every line break is followed by the indent plus four
				// spaces, so multi-line text stays under its control.
				Console.WriteLine( indent + child.Name + ": " + ( value ?? "" ).Replace( "\n", "\n" + indent + "    " ) );
			}
		}
	}
}
