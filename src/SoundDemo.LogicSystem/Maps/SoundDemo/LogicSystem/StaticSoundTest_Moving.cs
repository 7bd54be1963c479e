/*
 * Moves its owner map object around a circle of radius 17 at height 1.5 on each tick. It then lets
 * StaticSoundsUpdater resize the object's billboard from the state of its attached sound. The
 * object is hidden right after creation. angle is serialized, so the orbit continues from where it
 * was after a load.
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
	public class StaticSoundTest_Moving : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		MapObject __ownerEntity;

		[Entity.FieldSerialize]
		public float angle;

		public StaticSoundTest_Moving( MapObject ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.PostCreated += delegate( Engine.EntitySystem.Entity __entity, bool loaded )
			{
				if( LogicSystemManager.Instance != null )
					PostCreated( loaded );
			};
			ownerEntity.Tick += delegate( Engine.EntitySystem.Entity __entity )
			{
				if( LogicSystemManager.Instance != null )
					Tick();
			};
		}

		public MapObject Owner { get { return __ownerEntity; } }

		public void PostCreated( bool loaded )
		{
			Owner.Visible = false;
		}

		public void Tick()
		{
			// angle grows by a quarter of the tick delta, so a full turn of 2π needs about 25.1
			// units of accumulated TickDelta.
			angle += Entity.TickDelta / 4;
			float radius = 17;

			Owner.Position = new Vec3(
				MathFunctions.Cos( angle ) * radius,
				MathFunctions.Sin( angle ) * radius,
				1.5f );

			//update effect
			StaticSoundsUpdater.Update( Owner );
		}
	}
}
