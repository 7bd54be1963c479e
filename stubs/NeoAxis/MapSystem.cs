// Plain stand-in for the NeoAxis engine: the map and its objects. Maps are engine scenes: none is loaded here,
// the host creates the map and the objects a script needs.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.Renderer;
using Engine.SoundSystem;

namespace Engine.MapSystem
{
	public class Map : Entity
	{
		public delegate void GetObjectsDelegate( MapObject obj );
		public delegate bool GetObjectsRayDelegate( MapObject obj, float scale );
		public delegate void ObjectDelegate( MapObject obj );
		public delegate void RenderDelegate( Map entity, Camera camera );

		public Map() { Instance = this; }

		public static Map Instance { get; private set; }
		public Bounds InitialCollisionBounds { get; set; }

		public event ObjectDelegate AddObjectToNodesEvent;
		public event ObjectDelegate RemoveObjectFromNodesEvent;
		public event RenderDelegate Render;

		IEnumerable<MapObject> Objects { get { return Children.OfType<MapObject>().Where( o => o.IsPostCreated && !o.IsSetDeleted ); } }

		public void GetObjects( Bounds bounds, GetObjectsDelegate callback )
		{
			foreach( MapObject obj in Objects )
				if( obj.MapBounds.Intersects( bounds ) )
					callback( obj );
		}

		/// <summary>Objects whose bounds the ray crosses, nearest first, until the callback returns false.</summary>
		public void GetObjects( Ray ray, GetObjectsRayDelegate callback )
		{
			var hits = new List<KeyValuePair<float, MapObject>>();
			foreach( MapObject obj in Objects )
			{
				float enter, leave;
				if( obj.MapBounds.RayIntersection( ray, out enter, out leave ) )
					hits.Add( new KeyValuePair<float, MapObject>( enter, obj ) );
			}
			foreach( var hit in hits.OrderBy( h => h.Key ) )
				if( !callback( hit.Value, hit.Key ) )
					break;
		}

		public void GetObjectsByScreenRectangle( Camera camera, Rect rectangle, GetObjectsDelegate callback )
		{
			foreach( MapObject obj in Objects )
			{
				Vec2 p = camera.ProjectToScreenCoordinates( obj.Position );
				if( p.X != 0 && rectangle.IsContainsPoint( p ) )
					callback( obj );
			}
		}

		internal void AddToNodes( MapObject obj ) { if( AddObjectToNodesEvent != null ) AddObjectToNodesEvent( obj ); }
		internal void RemoveFromNodes( MapObject obj ) { if( RemoveObjectFromNodesEvent != null ) RemoveObjectFromNodesEvent( obj ); }

		internal void DoRender( Camera camera )
		{
			if( Render != null )
				Render( this, camera );
			foreach( MapObject obj in Objects )
				obj.DoRender( camera );
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if( Instance == this )
				Instance = null;
		}
	}

	public class MapObjectType : EntityType
	{
		/// <summary>Size of the box of the object's physics model (none when zero).</summary>
		public Vec3 PhysicsSize { get; set; }
		public bool PhysicsStatic { get; set; }
	}

	public class MapObject : Entity
	{
		public delegate void RenderDelegate( MapObject entity, Camera camera );

		Vec3 position;
		Quat rotation = Quat.Identity;
		bool visible = true;
		List<MapObjectAttachedObject> attachedObjects = new List<MapObjectAttachedObject>();

		public Vec3 Position
		{
			get { return position; }
			set
			{
				bool inNodes = IsPostCreated && !IsSetDeleted && Map.Instance != null;
				if( inNodes )
					Map.Instance.RemoveFromNodes( this );
				position = value;
				UpdateBodies();
				if( inNodes )
					Map.Instance.AddToNodes( this );
			}
		}

		public Quat Rotation { get { return rotation; } set { rotation = value; UpdateBodies(); } }

		public bool Visible
		{
			get { return visible; }
			set { visible = value; UpdateSounds(); }
		}

		public IEnumerable<MapObjectAttachedObject> AttachedObjects { get { return attachedObjects; } }
		public PhysicsModel PhysicsModel { get; private set; }
		/// <summary>
		/// This stub returns the current position as it stands. NeoAxis instead interpolates
		/// between the previous and the current tick positions so that rendering moves smoothly
		/// between ticks.
		/// </summary>
		public Vec3 GetInterpolatedPosition() { return position; }
		public event RenderDelegate Render;

		/// <summary>Host: attaches a sound or a billboard.</summary>
		public void Attach( MapObjectAttachedObject obj ) { obj.Owner = this; attachedObjects.Add( obj ); UpdateSounds(); }

		internal Bounds MapBounds
		{
			get
			{
				if( PhysicsModel == null )
					return new Bounds( position );
				Bounds bounds = PhysicsModel.Bodies[ 0 ].Shapes[ 0 ].GetGlobalBounds();
				foreach( Body body in PhysicsModel.Bodies )
					foreach( Shape shape in body.Shapes )
					{
						bounds.Add( shape.GetGlobalBounds().Minimum );
						bounds.Add( shape.GetGlobalBounds().Maximum );
					}
				return bounds;
			}
		}

		void UpdateBodies()
		{
			if( PhysicsModel != null )
				foreach( Body body in PhysicsModel.Bodies )
				{
					body.Position = position;
					body.Rotation = rotation;
				}
		}

		void UpdateSounds()
		{
			foreach( MapObjectAttachedSound sound in attachedObjects.OfType<MapObjectAttachedSound>() )
				sound.Update( IsPostCreated && !IsSetDeleted && visible );
		}

		protected override void OnPreCreate( bool loaded )
		{
			base.OnPreCreate( loaded );
			MapObjectType type = Type as MapObjectType;
			if( type != null && type.PhysicsSize.Length() != 0 )
			{
				Body body = PhysicsWorld.Instance.CreateBody();
				body.Static = type.PhysicsStatic;
				body.CreateBoxShape().Dimensions = type.PhysicsSize;
				PhysicsModel = new PhysicsModel( body );
				UpdateBodies();
			}
		}

		protected override void OnPostCreate( bool loaded )
		{
			base.OnPostCreate( loaded );
			if( PhysicsModel != null )
				foreach( Body body in PhysicsModel.Bodies )
					body.PushedToWorld = true;
			UpdateSounds();
			if( Map.Instance != null )
				Map.Instance.AddToNodes( this );
		}

		protected override void OnDestroy()
		{
			if( Map.Instance != null && IsPostCreated )
				Map.Instance.RemoveFromNodes( this );
			if( PhysicsModel != null )
				foreach( Body body in PhysicsModel.Bodies )
					body.PushedToWorld = false;
			UpdateSounds();
			base.OnDestroy();
		}

		protected virtual void OnRender( Camera camera )
		{
			if( Render != null )
				Render( this, camera );
		}

		internal void DoRender( Camera camera ) { OnRender( camera ); }
	}

	public class MapGeneralObjectType : MapObjectType
	{
		protected bool UniqueEntityInstance { get; set; }
		protected bool AllowEmptyName { get; set; }
	}

	public class MapGeneralObject : MapObject { }

	public class MapCamera : MapObject
	{
		public Degree Fov { get; set; }
	}

	public class Region : MapObject
	{
		public delegate void ObjectInOutDelegate( Entity entity, MapObject obj );
		public event ObjectInOutDelegate ObjectIn;

		/// <summary>Host: an object enters the region.</summary>
		public void DoObjectIn( MapObject obj ) { if( ObjectIn != null ) ObjectIn( this, obj ); }
	}

	public class MapObjectAttachedObject
	{
		internal MapObject Owner;
	}

	public class MapObjectAttachedBillboard : MapObjectAttachedObject
	{
		public Vec2 Size { get; set; }
	}

	/// <summary>A sound attached to a map object: it plays while its object is created and visible.</summary>
	public class MapObjectAttachedSound : MapObjectAttachedObject
	{
		float pitch = 1;

		public string SoundName { get; set; }
		public float Pitch
		{
			get { return pitch; }
			set { pitch = value; if( Channel != null ) Channel.Pitch = value; }
		}
		public VirtualChannel Channel { get; private set; }

		internal void Update( bool play )
		{
			if( play && Channel == null )
			{
				Sound sound = SoundWorld.Instance.SoundCreate( SoundName, SoundMode.Mode3D | SoundMode.Loop );
				Channel = SoundWorld.Instance.SoundPlay( sound, EngineApp.Instance.DefaultSoundChannelGroup, .5f );
				Channel.Pitch = pitch;
			}
			else if( !play && Channel != null )
			{
				Channel.Stop();
				Channel = null;
			}
		}
	}

	public static class MapSystemWorld
	{
		public static void MapDestroy()
		{
			if( Map.Instance != null )
				Map.Instance.SetDeleted();
		}

		/// <summary>Map scenes are not part of the stand-in: loading fails as the engine does for a missing file.</summary>
		public static bool MapLoad( string fileName )
		{
			string path = Path.Combine( EngineApp.DataDirectory, fileName.Replace( '\\', '/' ) );
			Log.Error( File.Exists( path ) ? "Map loading is not part of the stand-in: " + fileName : "Map file not found: " + fileName );
			return false;
		}
	}
}

namespace Engine.MapSystem.Editor
{
	public class MapGeneralObjectExtendedFunctionalityDescriptor
	{
		protected MapGeneralObjectExtendedFunctionalityDescriptor( Control parentControl, object owner ) { Owner = owner; }
		public object Owner { get; private set; }
	}
}
