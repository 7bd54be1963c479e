using System.Collections.Generic;
using Engine.EntitySystem;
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
		public static Map CreateMap()
		{
			ScreenControlManager.Instance.Controls.Clear();
			EntitySystemWorld.Instance.WorldCreate( WorldSimulationType.Realtime, (WorldType)EntityTypes.Instance.GetByName( "World" ) );
			Map map = (Map)Entities.Instance.Create( "Map", World.Instance );
			map.PostCreate();
			return map;
		}

		public static T Create<T>( string typeName, string name, Vec3 position ) where T : MapObject
		{
			T obj = (T)Entities.Instance.Create( typeName, Map.Instance );
			obj.Name = name;
			obj.Position = position;
			return obj;
		}

		public static void PostCreateAll()
		{
			foreach( Entity entity in Map.Instance.Children )
				if( !entity.IsPostCreated )
					entity.PostCreate();
		}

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
			PlayerIntellect player = (PlayerIntellect)Entities.Instance.Create( "PlayerIntellect", World.Instance );
			player.Faction = (FactionType)EntityTypes.Instance.GetByName( "GoodFaction" );
			player.PostCreate();
			Create<MapCamera>( "MapCamera", "MapCamera_Side", new Vec3( 0, 0, 40 ) ).Rotation = new Angles( 0, 90, 0 ).ToQuat();
			MapCamera perspective = Create<MapCamera>( "MapCamera", "MapCamera_Perspective", new Vec3( -40, 0, 30 ) );
			perspective.Rotation = new Angles( 0, 30, 0 ).ToQuat();
			perspective.Fov = 60;
			new Maps_SkirmishDemo_LogicSystem_LogicSystemScripts.Terminal_0(
				Create<GameGuiObject>( "SkirmishDemoTerminal", "Terminal_0", new Vec3( 0, -30, 2 ) ) );
			PostCreateAll();
		}
	}
}
