/*
 * On every tick of its owner map object, passes that object to StaticSoundsUpdater.Update. While
 * the object is visible, Update sizes its billboard by whether the attached sound's virtual
 * channel currently holds a real channel.
 */
using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.SoundSystem;
using GameEntities;

namespace Maps_SoundDemo_LogicSystem_LogicSystemScripts
{
	public class StaticSoundTest_Static : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		MapObject __ownerEntity;

		public StaticSoundTest_Static( MapObject ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					Tick();
			};
		}

		public MapObject Owner { get { return __ownerEntity; } }

		public void Tick()
		{
			StaticSoundsUpdater.Update( Owner );
		}
	}
}
