using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.SoundSystem;
using GameEntities;

namespace Maps_SoundDemo_LogicSystem_LogicSystemScripts
{
	/// <summary>
	/// Sets the size of the billboard according to whether the sound is playing on a real channel.
	/// </summary>
	public static class StaticSoundsUpdater
	{
		public static void Update( MapObject obj )
		{
			if( obj.Visible )
			{
				//calculate virtual channel
				VirtualChannel virtualChannel = null;
				// Only the first attached sound is used, even if the object carries more than one.
				foreach( MapObjectAttachedObject attachedObject in obj.AttachedObjects )
				{
					MapObjectAttachedSound sound = attachedObject as MapObjectAttachedSound;
					if( sound != null )
					{
						virtualChannel = sound.Channel;
						break;
					}
				}

				//update billboard
				if( virtualChannel != null )
				{
					foreach( MapObjectAttachedObject attachedObject in obj.AttachedObjects )
					{
						MapObjectAttachedBillboard billboard = attachedObject as MapObjectAttachedBillboard;
						if( billboard != null )
						{
							if( virtualChannel.CurrentRealChannel != null )
							{
								// Every attached billboard is resized: 1x3 on a real channel,
								// 0.5x0.5 when only virtual.
								billboard.Size = new Vec2( 1, 3 );
							}
							else
							{
								billboard.Size = new Vec2( .5f, .5f );
							}
						}
					}
				}
			}
		}
	}
}
