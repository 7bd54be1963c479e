/*
 * Builds demo maps in code the way loading them would. Each demo creates the world and an empty
 * map, adds named objects at fixed positions, wraps the ones the scripts use in those scripts'
 * logic classes, and ends with PostCreateAll. Program later finds objects by the names given here,
 * so the names must match what it looks up. TPSArcadeDemo replaces its logic designer methods with
 * recorders that fill DesignerCalls.
 */
using System.Collections.Generic;
using Engine.EntitySystem;
using Engine.EntitySystem.LogicSystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.UISystem;
using GameEntities;

namespace Maps
{
	/// <summary>
	/// The host's part for a demo map: the world, the map, the entities its scripts own or look up by name,
	/// and the scripts' logic objects built on them (what the engine does when it loads the map).
	/// </summary>
	public static class MapHost
	{
		/// <summary>
		/// Clears the screen controls and creates a realtime world before the map. The map is
		/// returned not yet post-created, so a demo can still change it, as TurretDemo does with
		/// its collision bounds.
		/// </summary>
		public static Map CreateMap()
		{
			ScreenControlManager.Instance.Controls.Clear();
			EntitySystemWorld.Instance.WorldCreate( WorldSimulationType.Realtime, (WorldType)EntityTypes.Instance.GetByName( "World" ) );
			return (Map)Entities.Instance.Create( "Map", World.Instance );
		}

		/// <summary>
		/// Objects go on Map.Instance and are not post-created here; PostCreateAll does that once
		/// everything is set. The cast fails if typeName makes an entity that is not a T.
		/// </summary>
		public static T Create<T>( string typeName, string name, Vec3 position ) where T : MapObject
		{
			T obj = (T)Entities.Instance.Create( typeName, Map.Instance );
			obj.Name = name;
			obj.Position = position;
			return obj;
		}

		/// <summary>Post-creates the map, then the objects on it.</summary>
		public static void PostCreateAll()
		{
			// The map is post-created before its children. The IsPostCreated checks skip anything
			// already done, so a second call changes nothing.
			if( !Map.Instance.IsPostCreated )
				Map.Instance.PostCreate();
			foreach( Entity entity in Map.Instance.Children )
				if( !entity.IsPostCreated )
					entity.PostCreate();
		}

		/// <summary>
		/// The object's name also picks its sound file, so StaticSound_1 plays
		/// Sounds\StaticSound_1.ogg.
		/// </summary>
		static MapObject SoundObject( string name, Vec3 position )
		{
			MapObject obj = Create<MapObject>( "SoundDemoSoundObject", name, position );
			obj.Attach( new MapObjectAttachedSound { SoundName = "Sounds\\" + name + ".ogg" } );
			obj.Attach( new MapObjectAttachedBillboard() );
			return obj;
		}

		public static void SoundDemo()
		{
			CreateMap();
			new Maps_SoundDemo_LogicSystem_LogicSystemScripts.Placard_LoadedSounds(
				Create<GameGuiObject>( "SoundDemoPlacard", "Placard_LoadedSounds", new Vec3( -10, 5, 2 ) ) );
			new Maps_SoundDemo_LogicSystem_LogicSystemScripts.Placard_RealChannels(
				Create<GameGuiObject>( "SoundDemoPlacard", "Placard_RealChannels", new Vec3( -10, 0, 2 ) ) );
			new Maps_SoundDemo_LogicSystem_LogicSystemScripts.Placard_VirtualChannels(
				Create<GameGuiObject>( "SoundDemoPlacard", "Placard_VirtualChannels", new Vec3( -10, -5, 2 ) ) );
			new Maps_SoundDemo_LogicSystem_LogicSystemScripts.Terminal_Main(
				Create<GameGuiObject>( "SoundDemoTerminalMain", "Terminal_Main", new Vec3( 5, -10, 1 ) ) );
			new Maps_SoundDemo_LogicSystem_LogicSystemScripts.Terminal_Record(
				Create<GameGuiObject>( "SoundDemoTerminalRecord", "Terminal_Record", new Vec3( -5, -10, 1 ) ) );
			new Maps_SoundDemo_LogicSystem_LogicSystemScripts.StaticSoundTest_Moving( SoundObject( "StaticSoundTest_Moving", Vec3.Zero ) );
			// Places three static sounds along y = 10. The formula 10 * n - 10 gives x = -10, 0
			// and 10 for n = 0, 1 and 2. Each one is tagged StaticSound in TextUserData.
			for( int n = 0; n < 3; n++ )
			{
				MapObject obj = SoundObject( "StaticSound_" + n, new Vec3( 10 * n - 10, 10, 1 ) );
				obj.TextUserData = "StaticSound";
				new Maps_SoundDemo_LogicSystem_LogicSystemScripts.StaticSoundTest_Static( obj );
			}
			PostCreateAll();
		}

		public static void UISystemDemo()
		{
			CreateMap();
			new Maps_UISystemDemo_LogicSystem_LogicSystemScripts.Placard_VideoBox(
				Create<GameGuiObject>( "UISystemDemoVideoPlacard", "Placard_VideoBox", new Vec3( 0, 5, 2 ) ) );
			new Maps_UISystemDemo_LogicSystem_LogicSystemScripts.Terminal_EditBox(
				Create<GameGuiObject>( "UISystemDemoEditBoxTerminal", "Terminal_EditBox", new Vec3( 0, -5, 1 ) ) );
			PostCreateAll();
		}
	
		public static void RagdollDemo()
		{
			CreateMap();
			new Maps_RagdollDemo_LogicSystem_LogicSystemScripts.Terminal_0(
				Create<GameGuiObject>( "RagdollDemoTerminal", "Terminal_0", new Vec3( 0, -5, 1 ) ) );
			Create<SpawnPoint>( "SpawnPoint", "SpawnPoint_Ragdoll", new Vec3( 5, 0, 1 ) );
			Create<SpawnPoint>( "SpawnPoint", "SpawnPoint_Character", new Vec3( 5, 5, 1 ) );
			PostCreateAll();
		}

		/// <summary>The terrain's body: static ground whose top is at height 0 (not a map object).</summary>
		static void Ground()
		{
			// A box 200 x 200 and 1 deep, centred at z = -0.5, spans z from -1 to 0, so its top
			// lies at height 0.
			Body ground = PhysicsWorld.Instance.CreateBody();
			ground.Static = true;
			ground.CreateBoxShape().Dimensions = new Vec3( 200, 200, 1 );
			ground.Position = new Vec3( 0, 0, -.5f );
			ground.PushedToWorld = true;
		}

		public static void SkirmishDemo()
		{
			CreateMap();
			Ground();
			Player( null );
			Create<MapCamera>( "MapCamera", "MapCamera_Side", new Vec3( 0, 0, 40 ) ).Rotation = new Angles( 0, 90, 0 ).ToQuat();
			MapCamera perspective = Create<MapCamera>( "MapCamera", "MapCamera_Perspective", new Vec3( -40, 0, 30 ) );
			perspective.Rotation = new Angles( 0, 30, 0 ).ToQuat();
			perspective.Fov = 60;
			new Maps_SkirmishDemo_LogicSystem_LogicSystemScripts.Terminal_0(
				Create<GameGuiObject>( "SkirmishDemoTerminal", "Terminal_0", new Vec3( 0, -30, 2 ) ) );
			PostCreateAll();
		}
	
		/// <summary>What the maps' logic designer methods received: "Class.Method", then the logic object and the parameters.</summary>
		public static readonly List<KeyValuePair<string, object[]>> DesignerCalls = new List<KeyValuePair<string, object[]>>();

		/// <summary>A logic designer method: its body is map data; here it records what it receives.</summary>
		static LogicDesignerMethod DesignerMethod( string className, string name )
		{
			// The recorder stores the logic object first and then each parameter, under
			// "Class.Method". For example, Region_Battle.ObjectIn with one parameter is stored as
			// [logic object, parameter].
			return new LogicDesignerMethod( name, delegate( LogicEntityObject logicObject, object[] parameters )
			{
				var received = new List<object> { logicObject };
				received.AddRange( parameters );
				DesignerCalls.Add( new KeyValuePair<string, object[]>( className + "." + name, received.ToArray() ) );
			} );
		}

		/// <summary>
		/// The intellect is created on the world, not the map, so PostCreateAll never reaches it
		/// and it is post-created here. It joins GoodFaction and takes a controlled object only
		/// when one is given.
		/// </summary>
		static PlayerIntellect Player( Unit controlledObject )
		{
			PlayerIntellect player = (PlayerIntellect)Entities.Instance.Create( "PlayerIntellect", World.Instance );
			player.Faction = (FactionType)EntityTypes.Instance.GetByName( "GoodFaction" );
			if( controlledObject != null )
				player.ControlledObject = controlledObject;
			player.PostCreate();
			return player;
		}

		public static void TPSArcadeDemo()
		{
			CreateMap();
			// Cleared first, so a second run of this demo does not keep the calls from the first.
			DesignerCalls.Clear();
			var classes = LogicSystemManager.Instance.MapClassManager;
			// Each logic class lists its designer methods by name; Region_Battle has two, ObjectIn
			// and CreateBattleUnit.
			classes.Add( new LogicClass( "Region_Hammer", DesignerMethod( "Region_Hammer", "ObjectIn" ) ) );
			classes.Add( new LogicClass( "Region_RabbitHead", DesignerMethod( "Region_RabbitHead", "ObjectIn" ) ) );
			classes.Add( new LogicClass( "Region_Battle", DesignerMethod( "Region_Battle", "ObjectIn" ), DesignerMethod( "Region_Battle", "CreateBattleUnit" ) ) );
			new Maps_TPSArcadeDemo_LogicSystem_LogicSystemScripts.Region_Hammer( Create<Region>( "Region", "Region_Hammer", new Vec3( 20, 0, 0 ) ) );
			new Maps_TPSArcadeDemo_LogicSystem_LogicSystemScripts.Region_RabbitHead( Create<Region>( "Region", "Region_RabbitHead", new Vec3( 40, 0, 0 ) ) );
			new Maps_TPSArcadeDemo_LogicSystem_LogicSystemScripts.Region_Battle( Create<Region>( "Region", "Region_Battle", new Vec3( 60, 0, 0 ) ) );
			Player( Create<PlayerCharacter>( "Player", "Player", new Vec3( 0, 0, 1 ) ) );
			PostCreateAll();
		}

		public static void TurretDemo()
		{
			// The collision bounds are set before the map is post-created. They span 100 x 100
			// across and run from -5 to 30 in height.
			CreateMap().InitialCollisionBounds = new Bounds( new Vec3( -50, -50, -5 ), new Vec3( 50, 50, 30 ) );
			new Maps_TurretDemo_LogicSystem_LogicSystemScripts.GameMap_Class( (GameMap)Map.Instance );
			Turret turret = Create<Turret>( "Turret", "Turret_Game", new Vec3( 0, 0, 1 ) );
			Player( turret );
			new Maps_TurretDemo_LogicSystem_LogicSystemScripts.Placard_Game( Create<GameGuiObject>( "TurretDemoPlacard", "Placard_Game", new Vec3( 0, 8, 2 ) ) );
			for( int n = 0; n < 4; n++ )
				Create<MapObject>( "HelperPoint", "HelperPoint_" + n, new Vec3( n < 2 ? -30 : 30, n % 2 == 0 ? -20 : 20, 0 ) ).TextUserData = "Enemy";
			Create<MapObject>( "HelperPoint", "HelperPoint_Helicopter", new Vec3( 0, 40, 10 ) ).TextUserData = "Helicopter";
			Create<MapObject>( "VictoryObject", "Victory", new Vec3( 0, 8, 5 ) ).TextUserData = "Victory";
			PostCreateAll();
		}
	}
}
