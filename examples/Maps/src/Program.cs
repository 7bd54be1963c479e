using System;
using Engine.EntitySystem;
using Engine.UISystem;
using GameEntities;

namespace Maps
{
	/// <summary>Runs a demo map on the stand-in engine: builds it, gives its GUI a little input, ticks, prints the GUIs.</summary>
	static class Program
	{
		static EControl Control( string objectName, string controlName )
		{
			return ( (GameGuiObject)Entities.Instance.GetByName( objectName ) ).MainControl.Controls[ controlName ];
		}

		static void Main( string[] args )
		{
			string map = args.Length != 0 ? args[ 0 ] : "SoundDemo";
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
			default:
				Console.WriteLine( "Unknown map: " + map );
				return;
			}

			for( int n = 0; n < 3; n++ )
				EntitySystemWorld.Instance.Tick( false );

			foreach( Entity entity in Engine.MapSystem.Map.Instance.Children )
			{
				GameGuiObject gui = entity as GameGuiObject;
				if( gui != null )
				{
					Console.WriteLine( "== " + gui.Name );
					Print( gui.MainControl, "" );
				}
			}
		}

		static void Print( EControl control, string indent )
		{
			foreach( EControl child in control.Controls )
			{
				string value = child is ECheckBox ? ( (ECheckBox)child ).Checked.ToString() : child is EScrollBar ? ( (EScrollBar)child ).Value.ToString() :
					child is EComboBox ? string.Join( " | ", ( (EComboBox)child ).Items ) + " [" + ( (EComboBox)child ).SelectedIndex + "]" :
					child is EVideoBox ? "Pause " + ( (EVideoBox)child ).Pause + ", time " + ( (EVideoBox)child ).Time.ToString( "F2" ) :
					child.Name == "SoundDataOutput" ? "height " + child.Size.Value.Y.ToString( "F3" ) : child.Text;
				Console.WriteLine( indent + child.Name + ": " + ( value ?? "" ).Replace( "\n", "\n" + indent + "    " ) );
			}
		}
	}
}
