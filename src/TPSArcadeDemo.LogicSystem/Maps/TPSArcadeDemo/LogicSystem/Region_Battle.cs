/*
 * Binds a map region to the designer-built logic class named "Region_Battle". The constructor
 * subscribes to the region's ObjectIn event. Each public method looks up the designer method of
 * the same name by string and executes it, with this object as the first argument, so the
 * behaviour lives in the logic data rather than here.
 */
#region Using Directives


using Engine;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.MapSystem;
using Engine.UISystem;
using Engine.Utils;
using Engine.SoundSystem;
using Engine.PhysicsSystem;
using Engine.EntitySystem.LogicSystem;
using GameEntities;

#endregion

namespace Maps_TPSArcadeDemo_LogicSystem_LogicSystemScripts
{
	public class Region_Battle : LogicEntityObject
	{
		Engine.MapSystem.Region __ownerEntity;

		/// <summary>
		/// Saved with the entity's state; nothing in this class reads or writes it.
		/// </summary>
		[FieldSerialize]
		public bool visited;

		public Region_Battle( Engine.MapSystem.Region ownerEntity )
			: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;

			ownerEntity.ObjectIn += delegate( Entity __entity, Engine.MapSystem.MapObject obj )
			{
				if( LogicSystemManager.Instance != null )ObjectIn( obj );
			};
		}

		public Engine.MapSystem.Region Owner
		{
			get { return __ownerEntity; }
		}

		public void ObjectIn( Engine.MapSystem.MapObject obj )
		{
LogicClass logicClass = LogicSystemManager.Instance.MapClassManager.GetByName( "Region_Battle" );
LogicDesignerMethod method = (LogicDesignerMethod)logicClass.GetMethodByName( "ObjectIn" );
method.Execute( this, obj );
		}
		public void CreateBattleUnit( Engine.MapSystem.MapObject helper, GameEntities.FactionType faction )
		{
			LogicClass logicClass = LogicSystemManager.Instance.MapClassManager.GetByName( "Region_Battle" );
			LogicDesignerMethod method = (LogicDesignerMethod)logicClass.GetMethodByName( "CreateBattleUnit" );
			method.Execute( this, helper, faction );
		}
	}
}
