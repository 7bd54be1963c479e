/*
 * Forwards region entries to the "Region_RabbitHead" designer logic and offers two calls that
 * switch screen effects on the default viewport. AddPostEffects adds and enables the Glass and
 * MotionBlur compositors and suppresses the player's contusion motion blur. RemovePostEffects
 * disables both compositors and restores contusion blur, reversing what AddPostEffects turned on.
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
using GameCommon;
using GameEntities;

#endregion

namespace Maps_TPSArcadeDemo_LogicSystem_LogicSystemScripts
{
	public class Region_RabbitHead : LogicEntityObject
	{
		Engine.MapSystem.Region __ownerEntity;

		[FieldSerialize]
		public bool visited;

		public Region_RabbitHead( Engine.MapSystem.Region ownerEntity )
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
LogicClass logicClass = LogicSystemManager.Instance.MapClassManager.GetByName( "Region_RabbitHead" );
LogicDesignerMethod method = (LogicDesignerMethod)logicClass.GetMethodByName( "ObjectIn" );
method.Execute( this, obj );
		}
		public void AddPostEffects()
		{
			Viewport viewport = RendererWorld.Instance.DefaultViewport;
		
			//glass effect
			viewport.AddCompositor( "Glass" );
			viewport.SetCompositorEnabled( "Glass", true );

			//disable contusion
			PlayerCharacter player = (PlayerCharacter)PlayerIntellect.Instance.ControlledObject;
			player.AllowContusionMotionBlur = false;

			//add motion blur
			MotionBlurCompositorInstance motionBlur = (MotionBlurCompositorInstance)viewport.AddCompositor( "MotionBlur" );
			// Enabling the effect and setting Blur to 0.8 happen only when AddCompositor returned
			// an instance; a null result skips this setup.
			if( motionBlur != null )
			{
				motionBlur.Enabled = true;
				motionBlur.Blur = 0.8f;
			}
		}
		
		public void RemovePostEffects()
		{
			Viewport viewport = RendererWorld.Instance.DefaultViewport;
		
			//remove glass effect
			viewport.SetCompositorEnabled( "Glass", false );
			
			//remove motion blur
			viewport.SetCompositorEnabled( "MotionBlur", false );
			
			//allow contusion
			PlayerCharacter player = (PlayerCharacter)PlayerIntellect.Instance.ControlledObject;
			player.AllowContusionMotionBlur = true;
		}
	}
}
