// Plain stand-in for the NeoAxis SDK's game classes (GameEntities, GameCommon, Game): they hold the state set
// through them; units keep the tasks their AI is given, nothing moves by itself.
using System.Collections.Generic;
using System.Linq;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;

namespace GameEntities
{
	public class DynamicType : MapObjectType
	{
		public float LifeMax { get; set; }
		/// <summary>Type of the object left where it dies (a corpse).</summary>
		public string DieObject { get; set; }
	}

	public class Dynamic : MapObject
	{
		public delegate void DamageDelegate( Dynamic entity, MapObject prejudicial, Vec3 pos, float damage );

		public new DynamicType Type { get { return (DynamicType)base.Type; } }
		public float Life { get; set; }
		public event DamageDelegate Damage;

		protected override void OnPostCreate( bool loaded )
		{
			if( Life == 0 )
				Life = Type.LifeMax;
			base.OnPostCreate( loaded );
		}

		public void Die()
		{
			if( IsSetDeleted )
				return;
			Life = 0;
			if( Type.DieObject != null )
			{
				MapObject dieObject = (MapObject)Entities.Instance.Create( Type.DieObject, Map.Instance );
				dieObject.Position = Position;
				dieObject.Rotation = Rotation;
				dieObject.PostCreate();
			}
			SetShouldDelete();
		}

		/// <summary>
		/// Has an empty body here, so suspending or resuming changes nothing; in the engine a
		/// Dynamic acts on its physics model while the map loads.
		/// </summary>
		public void SuspendPhysicsDuringMapLoading( bool suspend ) { }

		/// <summary>Host: the object takes damage; it dies when a mortal object's life runs out.</summary>
		public void DoDamage( MapObject prejudicial, Vec3 pos, float damage )
		{
			if( Damage != null )
				Damage( this, prejudicial, pos, damage );
			if( Type.LifeMax > 0 && ( Life -= damage ) <= 0 )
				Die();
		}
	}

	public class Corpse : Dynamic { }

	public class UnitType : DynamicType
	{
		/// <summary>Type of the intellect a created unit gets.</summary>
		public string InitialAI { get; set; }
	}

	public class Unit : Dynamic
	{
		public Intellect Intellect { get; internal set; }
		public float ViewRadius { get; set; }

		protected override void OnPostCreate( bool loaded )
		{
			base.OnPostCreate( loaded );
			UnitType type = base.Type as UnitType;
			if( type != null && type.InitialAI != null && Intellect == null )
			{
				Intellect intellect = (Intellect)Entities.Instance.Create( type.InitialAI, null );
				intellect.ControlledObject = this;
				intellect.PostCreate();
			}
		}

		protected override void OnDestroy()
		{
			if( Intellect != null && !( Intellect is PlayerIntellect ) )
				Intellect.SetDeleted();
			base.OnDestroy();
		}
	}

	public class CharacterType : UnitType
	{
		public Vec3 FPSCameraOffset { get; set; }
	}

	public class Character : Unit
	{
		public CharacterType ThisType { get { return (CharacterType)base.Type; } }
		/// <summary>The point the character looks at: ahead of its eyes, the way it faces.</summary>
		public Vec3 SeePosition { get { return Position + Rotation * ( ThisType.FPSCameraOffset + new Vec3( 1, 0, 0 ) ); } }

		public void SetTurnToPosition( Vec3 pos )
		{
			Vec3 dir = pos - Position;
			Rotation = new Angles( 0, 0, MathFunctions.RadToDeg( MathFunctions.ATan( dir.Y, dir.X ) ) ).ToQuat();
		}
	}

	public class PlayerCharacter : Character
	{
		public PlayerCharacter() { AllowContusionMotionBlur = true; }
		public bool AllowContusionMotionBlur { get; set; }
	}

	public class Turret : Unit { }

	public class Aircraft : Unit
	{
		public float FlyHeight { get; set; }
	}

	public class GameGuiObjectType : DynamicType
	{
		/// <summary>The .gui view of the object's main control.</summary>
		public string InitialControl { get; set; }
	}

	/// <summary>A GUI placed in the world: its main control comes from its type's view.</summary>
	public class GameGuiObject : Dynamic
	{
		public GameGuiObject() { ControlManager = new In3dControlManager(); }

		public EControl MainControl { get; private set; }
		public In3dControlManager ControlManager { get; private set; }

		protected override void OnPreCreate( bool loaded )
		{
			base.OnPreCreate( loaded );
			MainControl = ControlDeclarationManager.Instance.CreateControl( ( (GameGuiObjectType)base.Type ).InitialControl );
		}

		internal override void OnTick()
		{
			MainControl.DoTick( Entity.TickDelta );
		}

		protected override void OnRender( Camera camera )
		{
			ControlManager.Position3D = Position;
			ControlManager.Rotation3D = Rotation;
			ControlManager.Scale3D = new Vec3( 1, 1, 1 );
			base.OnRender( camera );
			ControlManager.Renderer.Quads.Clear();
			MainControl.DoRenderUI( ControlManager.Renderer );
		}
	}

	public class GameMap : Map
	{
		public enum GameTypes
		{
			MMORPGLoggingGameWindow, MMORPGPlayerSelectionGameWindow, MMORPGPlayGameWindow,
			MMORPGPlayerCreationGameWindow, MMORPGStoryGameWindow
		}

		public static new GameMap Instance { get { return Map.Instance as GameMap; } }
		public GameTypes GameType { get; set; }
	}

	public class FactionType : EntityType { }

	public class Intellect : Entity
	{
		Unit controlledObject;

		public FactionType Faction { get; set; }

		public Unit ControlledObject
		{
			get { return controlledObject; }
			set { controlledObject = value; value.Intellect = this; }
		}
	}

	public class AI : Intellect { }

	public class GameCharacterAI : AI
	{
		public struct TaskMoveValue
		{
			public TaskMoveValue( Vec3 position ) : this() { Position = position; IsInitialized = true; }
			public TaskMoveValue( Dynamic dynamic ) : this() { Dynamic = dynamic; IsInitialized = dynamic != null; }
			public bool IsInitialized { get; private set; }
			public Dynamic Dynamic { get; private set; }
			public Vec3 Position { get; private set; }
		}

		public TaskMoveValue TaskMove { get; private set; }
		public Dynamic TaskAttack { get; private set; }
		public TaskMoveValue ForceTaskMove { set { TaskMove = value; } }
		public Dynamic ForceTaskAttack { set { TaskAttack = value; } }
	}

	public class PlayerIntellect : Intellect
	{
		public PlayerIntellect() { Instance = this; }
		public static PlayerIntellect Instance { get; private set; }
		protected override void OnDestroy() { base.OnDestroy(); if( Instance == this ) Instance = null; }
	}

	public class SpawnPoint : MapObject
	{
		/// <summary>The map's first spawn point.</summary>
		public static SpawnPoint GetDefaultSpawnPoint()
		{
			return Map.Instance == null ? null : Map.Instance.Children.OfType<SpawnPoint>().FirstOrDefault();
		}
	}

	public class WaterPlane : MapGeneralObject
	{
		/// <summary>
		/// Always empty in this stub, so code that walks the water planes finds none; the engine
		/// lists the water planes on the map.
		/// </summary>
		public static IEnumerable<WaterPlane> Instances { get { return new WaterPlane[ 0 ]; } }
		/// <summary>
		/// Empty body here: no object is pushed and no splash is made, unlike the engine's water
		/// plane.
		/// </summary>
		public void TickPhysicsInfluence( bool allowSplashes ) { }
	}
}

namespace GameEntities.Components
{
	static class ComponentsNamespaceAnchor { }
}

namespace GameCommon
{
	/// <summary>The game's key bindings: keys given to it are kept.</summary>
	public class GameControlsManager
	{
		static readonly GameControlsManager instance = new GameControlsManager();
		public static GameControlsManager Instance { get { return instance; } }
		public readonly List<EKeys> PressedKeys = new List<EKeys>();
		public bool DoKeyDown( KeyEvent e ) { PressedKeys.Add( e.Key ); return true; }
		public bool DoKeyUp( KeyEvent e ) { PressedKeys.Remove( e.Key ); return true; }
	}

	/// <summary>Music: the file asked for is kept as the one playing.</summary>
	public static class GameMusic
	{
		public static string Playing { get; private set; }
		/// <summary>
		/// Only the name is stored: nothing is played and the loop flag is ignored, where the
		/// game's music class actually plays the file.
		/// </summary>
		public static void MusicPlay( string fileName, bool loop ) { Playing = fileName; }
	}

	public class MotionBlurCompositorInstance : CompositorInstance
	{
		public float Blur { get; set; }
	}
}

namespace Game
{
	/// <summary>A game window: on render it places the default camera where the window says.</summary>
	public abstract class GameWindow : EControl
	{
		protected GameWindow() { }

		protected abstract void OnGetCameraTransform( out Vec3 position, out Vec3 forward, out Vec3 up, ref Degree cameraFov );

		protected override void OnRender()
		{
			base.OnRender();
			Camera camera = RendererWorld.Instance.DefaultCamera;
			Vec3 position, forward, up;
			Degree fov = camera.Fov;
			OnGetCameraTransform( out position, out forward, out up, ref fov );
			camera.Position = position;
			camera.Direction = forward;
			camera.FixedUp = up;
			camera.Fov = fov;
		}
	}

	public class MessageBoxWindow : EControl { }
}
