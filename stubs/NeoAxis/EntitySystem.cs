// Plain stand-in for the NeoAxis engine: entities, entity types (read from *.types data files), the world,
// the logic system.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Engine.EntitySystem.LogicSystem;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.SoundSystem;

namespace Engine.EntitySystem
{
	public class Entity
	{
		public delegate void PostCreatedDelegate( Entity entity, bool loaded );
		public delegate void TickDelegate( Entity entity );
		public delegate void DestroyingDelegate( Entity entity );
		public delegate void RelatedEntityDeleteDelegate( Entity entity, Entity relatedEntity );

		[AttributeUsage( AttributeTargets.Field )]
		public sealed class FieldSerializeAttribute : Attribute
		{
			public FieldSerializeAttribute() { }
			public FieldSerializeAttribute( string propertyName ) { }
		}

		[AttributeUsage( AttributeTargets.Field )]
		public sealed class TypeFieldAttribute : Attribute { }

		internal EntityType type;
		internal Entity parent;
		List<Entity> children = new List<Entity>();
		List<Entity> relationships = new List<Entity>();
		internal bool timer;
		bool destroyed;

		public EntityType Type { get { return type; } }
		public string Name { get; set; }
		public string TextUserData { get; set; }
		public object UserData { get; set; }
		public IEnumerable<Entity> Children { get { return children.ToArray(); } }
		public bool IsPostCreated { get; private set; }
		public bool IsSetDeleted { get; private set; }
		public LogicEntityObject LogicObject { get; internal set; }
		public static float TickDelta { get { return EntitySystemWorld.tickDelta; } }

		public event PostCreatedDelegate PostCreated;
		public event TickDelegate Tick;
		public event DestroyingDelegate Destroying;
		public event RelatedEntityDeleteDelegate RelatedEntityDelete;

		internal void SetParent( Entity parent )
		{
			this.parent = parent;
			if( parent != null )
				parent.children.Add( this );
		}

		internal void DoPreCreate() { OnPreCreate( false ); }

		public void PostCreate()
		{
			IsPostCreated = true;
			OnPostCreate( false );
			OnPostCreate2( false );
		}

		protected virtual void OnPreCreate( bool loaded ) { }
		protected virtual void OnPostCreate( bool loaded ) { if( PostCreated != null ) PostCreated( this, loaded ); }
		protected virtual void OnPostCreate2( bool loaded ) { }
		protected virtual void OnDestroy() { }
		internal virtual void OnTick() { }

		internal void DoTick()
		{
			if( !IsPostCreated || IsSetDeleted )
				return;
			OnTick();
			if( Tick != null )
				Tick( this );
		}

		/// <summary>Marks the entity deleted; the world deletes it at its next tick.</summary>
		internal void SetShouldDelete()
		{
			IsSetDeleted = true;
			EntitySystemWorld.Instance.deleteQueue.Add( this );
		}

		public void SetDeleted()
		{
			if( destroyed )
				return;
			destroyed = true;
			IsSetDeleted = true;
			foreach( Entity child in children.ToArray() )
				child.SetDeleted();
			if( Destroying != null )
				Destroying( this );
			foreach( Entity related in relationships.ToArray() )
			{
				related.relationships.Remove( this );
				if( related.RelatedEntityDelete != null )
					related.RelatedEntityDelete( related, this );
			}
			relationships.Clear();
			OnDestroy();
			if( parent != null )
				parent.children.Remove( this );
			Entities.Instance.live.Remove( this );
		}

		public void AddRelationship( Entity entity )
		{
			if( relationships.Contains( entity ) )
				return;
			relationships.Add( entity );
			entity.relationships.Add( this );
		}

		public void RemoveRelationship( Entity entity )
		{
			relationships.Remove( entity );
			entity.relationships.Remove( this );
		}

		/// <summary>
		/// AddTimer only sets a flag that nothing in this stub reads. DoTick runs OnTick and Tick
		/// for every post-created entity that is not set deleted. In NeoAxis, an entity gets OnTick
		/// calls only after it has called AddTimer.
		/// </summary>
		public void AddTimer() { timer = true; }
	}

	public class Entities
	{
		static readonly Entities instance = new Entities();
		internal List<Entity> live = new List<Entity>();

		public static Entities Instance { get { return instance; } }

		public Entity GetByName( string name ) { return live.Find( e => e.Name == name ); }

		public Entity Create( string typeName, Entity parent )
		{
			EntityType type = EntityTypes.Instance.GetByName( typeName );
			if( type == null )
			{
				Log.Error( "Entities: Create: type \"" + typeName + "\" is not defined." );
				return null;
			}
			return Create( type, parent );
		}

		/// <summary>Makes an instance of the type's class, sets its [TypeField] fields and adds it to the parent.</summary>
		public Entity Create( EntityType type, Entity parent )
		{
			Entity entity = (Entity)Activator.CreateInstance( type.ClassType, true );
			entity.type = type;
			for( Type t = type.ClassType; t != typeof( object ); t = t.BaseType )
				foreach( FieldInfo field in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					if( field.IsDefined( typeof( Entity.TypeFieldAttribute ), false ) )
						field.SetValue( entity, type );
			entity.SetParent( parent );
			live.Add( entity );
			entity.DoPreCreate();
			return entity;
		}
	}

	public class EntityType
	{
		public string Name { get; internal set; }
		public bool ManualCreated { get; set; }
		internal Type ClassType;
	}

	/// <summary>
	/// Entity types are data: every *.types file under the data folder, one type a line:
	/// "Name Class [Property=Value ...]". Class is an entity class (its type object is the class named
	/// Class + "Type" up its hierarchy) or an EntityType class.
	/// </summary>
	public class EntityTypes
	{
		public class ClassInfo
		{
			internal Type ClassType;
		}

		static EntityTypes instance;
		Dictionary<string, EntityType> types = new Dictionary<string, EntityType>();

		public static EntityTypes Instance { get { return instance ?? ( instance = new EntityTypes() ); } }

		EntityTypes()
		{
			foreach( string file in Directory.GetFiles( EngineApp.DataDirectory, "*.types", SearchOption.AllDirectories ) )
				foreach( string line in File.ReadAllLines( file ) )
				{
					string[] words = line.Split( new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
					if( words.Length >= 2 && !words[ 0 ].StartsWith( "#" ) )
						types[ words[ 0 ] ] = CreateType( words );
				}
		}

		static EntityType CreateType( string[] words )
		{
			Type classType = FindClass( words[ 1 ] );
			if( classType == null )
				throw new InvalidDataException( "Entity types: class \"" + words[ 1 ] + "\" not found." );
			Type typeClass = typeof( EntityType ).IsAssignableFrom( classType ) ? classType : typeof( EntityType );
			for( Type t = classType; typeClass == typeof( EntityType ) && t != typeof( object ); t = t.BaseType )
				typeClass = t.Assembly.GetType( t.FullName + "Type" ) ?? typeClass;
			EntityType type = (EntityType)Activator.CreateInstance( typeClass, true );
			type.Name = words[ 0 ];
			type.ClassType = typeof( EntityType ).IsAssignableFrom( classType ) ? null : classType;
			foreach( string word in words.Skip( 2 ) )
			{
				string[] pair = word.Split( new[] { '=' }, 2 );
				PropertyInfo property = typeClass.GetProperty( pair[ 0 ], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
				property.SetValue( type, Parse( pair[ 1 ], property.PropertyType ), null );
			}
			return type;
		}

		static object Parse( string text, Type type )
		{
			if( type == typeof( Vec3 ) )
			{
				float[] v = text.Split( ',' ).Select( s => float.Parse( s, CultureInfo.InvariantCulture ) ).ToArray();
				return new Vec3( v[ 0 ], v[ 1 ], v[ 2 ] );
			}
			if( type.IsEnum )
				return Enum.Parse( type, text );
			return Convert.ChangeType( text, type, CultureInfo.InvariantCulture );
		}

		/// <summary>An entity or type class by its name, in the loaded assemblies or those of the data folder.</summary>
		internal static Type FindClass( string name )
		{
			for( int pass = 0; pass < 2; pass++ )
			{
				foreach( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
				{
					Type[] classes;
					try { classes = assembly.GetTypes(); }
					catch( ReflectionTypeLoadException e ) { classes = e.Types.Where( t => t != null ).ToArray(); }
					Type found = classes.FirstOrDefault( t => t.Name == name &&
						( typeof( Entity ).IsAssignableFrom( t ) || typeof( EntityType ).IsAssignableFrom( t ) ) );
					if( found != null )
						return found;
				}
				foreach( string file in Directory.GetFiles( EngineApp.DataDirectory, "*.dll" ) )
					try { Assembly.LoadFrom( file ); }
					catch( Exception ) { }
			}
			return null;
		}

		public EntityType GetByName( string name )
		{
			EntityType type;
			return types.TryGetValue( name, out type ) ? type : null;
		}

		public ClassInfo GetClassInfoByEntityClassName( string className ) { return new ClassInfo { ClassType = FindClass( className ) }; }

		public List<EntityType> GetTypesBasedOnClass( ClassInfo classInfo )
		{
			return types.Values.Where( t => t.ClassType != null && classInfo.ClassType.IsAssignableFrom( t.ClassType ) ).ToList();
		}
	}

	public enum WorldSimulationType { Realtime, Editor }

	public class EntitySystemWorld
	{
		internal const float tickDelta = 1f / 30;
		static readonly EntitySystemWorld instance = new EntitySystemWorld();
		internal List<Entity> deleteQueue = new List<Entity>();

		public static EntitySystemWorld Instance { get { return instance; } }
		public WorldSimulationType WorldSimulationType { get; private set; }
		public bool Simulation { get { return World.Instance != null && WorldSimulationType == WorldSimulationType.Realtime; } }

		/// <summary>Creates the world entity of the given type (deleting the old world's entities), with its physics and logic systems.</summary>
		public bool WorldCreate( WorldSimulationType simulationType, WorldType worldType )
		{
			foreach( Entity entity in Entities.Instance.live.ToArray() )
				entity.SetDeleted();
			WorldSimulationType = simulationType;
			new PhysicsWorld();
			LogicSystemManager.Instance = new LogicSystemManager();
			Entities.Instance.Create( worldType, null ).PostCreate();
			return true;
		}

		/// <summary>One world tick: entities marked deleted go, the sound device pulls its streams, every created entity ticks.</summary>
		public void Tick( bool b )
		{
			foreach( Entity entity in deleteQueue.ToArray() )
				entity.SetDeleted();
			deleteQueue.Clear();
			SoundWorld.Instance.Update( tickDelta );
			foreach( Entity entity in Entities.Instance.live.ToArray() )
				entity.DoTick();
		}

		public void ResetExecutedTime() { }
	}

	public class World : Entity
	{
		public World() { Instance = this; Random = new Engine.MathEx.Random( 0 ); }
		public static World Instance { get; private set; }
		public Engine.MathEx.Random Random { get; private set; }
		protected override void OnDestroy() { base.OnDestroy(); Instance = null; }
	}

	public class WorldType : EntityType { }

	[AttributeUsage( AttributeTargets.Field )]
	public sealed class FieldSerializeAttribute : Attribute
	{
		public FieldSerializeAttribute() { }
		public FieldSerializeAttribute( string propertyName ) { }
	}

	[AttributeUsage( AttributeTargets.Class )]
	public sealed class ExtendedFunctionalityDescriptorAttribute : Attribute
	{
		public ExtendedFunctionalityDescriptorAttribute( string typeName ) { }
	}

	/// <summary>Logic classes of the map: the host hands them in with their designer methods.</summary>
	public class LogicSystemManager
	{
		public LogicSystemManager() { MapClassManager = new LogicClassManager(); }
		public static LogicSystemManager Instance { get; internal set; }
		public LogicClassManager MapClassManager { get; private set; }
	}

	public class LogicClassManager
	{
		Dictionary<string, LogicClass> classes = new Dictionary<string, LogicClass>();
		public void Add( LogicClass logicClass ) { classes[ logicClass.Name ] = logicClass; }
		public LogicClass GetByName( string name ) { LogicClass c; return classes.TryGetValue( name, out c ) ? c : null; }
	}

	public class LogicClass
	{
		Dictionary<string, LogicDesignerMethod> methods;
		public LogicClass( string name, params LogicDesignerMethod[] methods )
		{
			Name = name;
			this.methods = methods.ToDictionary( m => m.Name );
		}
		public string Name { get; private set; }
		public LogicDesignerMethod GetMethodByName( string name ) { LogicDesignerMethod m; return methods.TryGetValue( name, out m ) ? m : null; }
	}
}

namespace Engine.EntitySystem.LogicSystem
{
	/// <summary>A method made in the logic designer: its body is map data, handed in by the host.</summary>
	public class LogicDesignerMethod
	{
		Action<LogicEntityObject, object[]> body;
		public LogicDesignerMethod( string name, Action<LogicEntityObject, object[]> body ) { Name = name; this.body = body; }
		public string Name { get; private set; }
		public void Execute( LogicEntityObject entityObject, params object[] parameters ) { body( entityObject, parameters ); }
	}

	/// <summary>A logic script object; built on its owner, it becomes the owner's LogicObject.</summary>
	public class LogicEntityObject
	{
		protected LogicEntityObject( Entity ownerEntity ) { ownerEntity.LogicObject = this; }
	}
}
