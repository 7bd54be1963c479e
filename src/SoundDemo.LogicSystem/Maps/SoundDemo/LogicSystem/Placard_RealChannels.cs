/*
 * Shows on a GUI placard how the sound world's real 2D and 3D channels are used, refreshed on
 * every tick of the owner. Tick walks both channel lists twice. The first pass counts free
 * channels (those with no current virtual channel) against active ones. The second pass writes one
 * line per channel with its sound name and total volume, and the result replaces the text of the
 * "Data" control.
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
	public class Placard_RealChannels : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		GameGuiObject __ownerEntity;

		public Placard_RealChannels( GameGuiObject ownerEntity )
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
			Owner.MainControl.Controls[ "Title" ].Text = "Real Channels";

			//data
			string text = "";

			int freeChannels = 0;
			int activeChannels = 0;
			// count 0 selects the 2D list and count 1 the 3D list; the second loop below uses the
			// same scheme.
			for( int count = 0; count < 2; count++ )
			{
				IEnumerable<RealChannel> channels = ( count == 0 ) ? SoundWorld.Instance.Real2DChannels : SoundWorld.Instance.Real3DChannels;
				foreach( RealChannel channel in channels )
				{
					if( channel.CurrentVirtualChannel == null )
						freeChannels++;
					else
						activeChannels++;
				}
			}
			text += "Free channels: " + freeChannels.ToString() + "\n";
			text += "Active channels: " + activeChannels.ToString() + "\n";
			text += "\n";

			bool firstDone = false;
			for( int count = 0; count < 2; count++ )
			{
				IEnumerable<RealChannel> channels = ( count == 0 ) ? SoundWorld.Instance.Real2DChannels : SoundWorld.Instance.Real3DChannels;
				foreach( RealChannel channel in channels )
				{
					VirtualChannel virtualChannel = channel.CurrentVirtualChannel;

					// Adds one blank line before the first 3D channel to split the 2D and 3D
					// groups; firstDone keeps it from repeating.
					if( !firstDone && channel.Is3D )
					{
						firstDone = true;
						text += "\n";
					}

					text += string.Format( "{0}: ", channel.Is3D ? "3D" : "2D" );

					if( virtualChannel != null )
					{
						string soundName;
						// Sounds with no name, such as data-buffer sounds, are listed as
						// "DataBuffer".
						if( virtualChannel.CurrentSound.Name != null )
							soundName = virtualChannel.CurrentSound.Name;
						else
							soundName = "DataBuffer";
						// Volume is printed with three decimals, so 0.5 appears as "0.500".
						text += string.Format( "{0}  Volume {1}\n", soundName,
							virtualChannel.GetTotalVolume().ToString( "F3" ) );
					}
					else
					{
						text += "Free\n";
					}
				}
			}

			//set content
			Owner.MainControl.Controls[ "Data" ].Text = text;
		}

	}
}
