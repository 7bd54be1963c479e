/*
 * Lists the sound world's active virtual channels on a GUI placard, 2D first and then 3D,
 * refreshed on each tick of the owner. Each line says whether the channel currently holds a real
 * channel ("Real") or is only tracked virtually, followed by its sound name and total volume. The
 * header shows the combined count of both lists.
 */
using System.Collections.Generic;
using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.SoundSystem;
using GameEntities;

namespace Maps_SoundDemo_LogicSystem_LogicSystemScripts
{
	public class Placard_VirtualChannels : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameGuiObject __ownerEntity;

		public Placard_VirtualChannels( GameGuiObject ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					Tick();
			};
		}

		public GameGuiObject Owner { get { return __ownerEntity; } }

		public void Tick()
		{
			Owner.MainControl.Controls[ "Title" ].Text = "Virtual Channels";

			//data
			string text = "";

			// The sum of both active lists, so it matches the number of channel lines written
			// below.
			int activeChannels = SoundWorld.Instance.ActiveVirtual2DChannels.Count +
				SoundWorld.Instance.ActiveVirtual3DChannels.Count;
			text += "Active channels: " + activeChannels.ToString() + "\n";
			text += "\n";

			for( int count = 0; count < 2; count++ )
			{
				IEnumerable<VirtualChannel> channels = ( count == 0 ) ? SoundWorld.Instance.ActiveVirtual2DChannels : SoundWorld.Instance.ActiveVirtual3DChannels;
				foreach( VirtualChannel channel in channels )
				{
					// A virtual channel with no real channel is still tracked but is not being
					// played through hardware output.
					if( channel.CurrentRealChannel != null )
						text += "Real - ";
					else
						text += "Virtual - ";

					string soundName;
					// Unnamed sounds are labelled "DataBuffer".
					if( channel.CurrentSound.Name != null )
						soundName = channel.CurrentSound.Name;
					else
						soundName = "DataBuffer";
					text += string.Format( "{0}  Volume {1}\n", soundName,
						channel.GetTotalVolume().ToString( "F3" ) );
				}
			}

			//set content
			Owner.MainControl.Controls[ "Data" ].Text = text;
		}

	}
}
