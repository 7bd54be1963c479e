/*
 * Exercises the logic scripts of two demo maps, each loaded by its test class constructor through
 * MapHost. xUnit builds a new class instance for every test, so each test starts on a freshly
 * loaded map and reaches it through the engine's singletons (Entities, Map, GameMap,
 * EntitySystemWorld). The arcade tests call regions and the battle region's logic object directly,
 * then read the designer-call log. The turret tests start a level by damaging a placard and
 * advance the world tick by tick. They then check placard texts, the sounds and music played and
 * the units spawned. Game state lives in public fields of the map's logic object, and the tests
 * set those fields to jump straight to late-level situations.
 */
using System;
using System.Linq;
using System.Reflection;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;
using GameCommon;
using GameEntities;
using Maps;
using Xunit;
using TPSArcade = Maps_TPSArcadeDemo_LogicSystem_LogicSystemScripts;
using TurretDemo = Maps_TurretDemo_LogicSystem_LogicSystemScripts;

namespace GameCode.Tests
{
	public class TPSArcadeDemoTests
	{
		public TPSArcadeDemoTests() { MapHost.TPSArcadeDemo(); }

		/// <summary>
		/// Looked up by name on every access, so it always returns the Player of the map loaded for
		/// the current test.
		/// </summary>
		static MapObject Player { get { return (MapObject)Entities.Instance.GetByName( "Player" ); } }

		[Fact]
		public void N5_RegionsHandObjectsToTheirDesignerMethods()
		{
			// Each region must forward ObjectIn to the designer method named after it, passing its
			// own logic object and then the entering object.
			foreach( string region in new[] { "Region_Hammer", "Region_RabbitHead", "Region_Battle" } )
			{
				Entity owner = Entities.Instance.GetByName( region );
				( (Region)owner ).DoObjectIn( Player );
				// DesignerCalls is treated as a log whose last entry is the call just made: the
				// key is the method name and the value is the argument array.
				Assert.Equal( region + ".ObjectIn", MapHost.DesignerCalls.Last().Key );
				Assert.Equal( new object[] { owner.LogicObject, Player }, MapHost.DesignerCalls.Last().Value );
			}

			// CreateBattleUnit is called directly on the region's logic object, and it must reach
			// the designer method with the logic object first, then the unit, then the faction.
			var battle = (TPSArcade.Region_Battle)Entities.Instance.GetByName( "Region_Battle" ).LogicObject;
			FactionType faction = (FactionType)EntityTypes.Instance.GetByName( "BadFaction" );
			battle.CreateBattleUnit( Player, faction );
			Assert.Equal( "Region_Battle.CreateBattleUnit", MapHost.DesignerCalls.Last().Key );
			Assert.Equal( new object[] { battle, Player, faction }, MapHost.DesignerCalls.Last().Value );
		}

		[Fact]
		public void RabbitHeadAddsAndRemovesThePostEffects()
		{
			var rabbitHead = (TPSArcade.Region_RabbitHead)Entities.Instance.GetByName( "Region_RabbitHead" ).LogicObject;
			Viewport viewport = RendererWorld.Instance.DefaultViewport;
			PlayerCharacter player = (PlayerCharacter)Player;

			rabbitHead.AddPostEffects();
			Assert.True( viewport.GetCompositorInstance( "Glass" ).Enabled );
			Assert.True( viewport.GetCompositorInstance( "MotionBlur" ).Enabled );
			Assert.Equal( .8f, ( (MotionBlurCompositorInstance)viewport.GetCompositorInstance( "MotionBlur" ) ).Blur );
			Assert.False( player.AllowContusionMotionBlur );

			// RemovePostEffects must undo all three changes, including giving contusion motion
			// blur back to the player.
			rabbitHead.RemovePostEffects();
			Assert.False( viewport.GetCompositorInstance( "Glass" ).Enabled );
			Assert.False( viewport.GetCompositorInstance( "MotionBlur" ).Enabled );
			Assert.True( player.AllowContusionMotionBlur );
		}
	}

	public class TurretDemoTests
	{
		/// <summary>
		/// The map's logic object; tests set its public counters (level, remainingCount,
		/// remainingCreateCount) directly to skip to later states.
		/// </summary>
		readonly TurretDemo.GameMap_Class game;

		public TurretDemoTests()
		{
			// Cleared before loading, so LastSound only sees sounds played since this test's map
			// was loaded.
			ScreenControlManager.Instance.PlayedSounds.Clear();
			MapHost.TurretDemo();
			game = (TurretDemo.GameMap_Class)GameMap.Instance.LogicObject;
		}

		/// <summary>
		/// Each Tick(false) advances the entity world by exactly one tick; the timings asserted
		/// below are counted in these ticks.
		/// </summary>
		static void Ticks( int count )
		{
			for( int n = 0; n < count; n++ )
				EntitySystemWorld.Instance.Tick( false );
		}

		static string Placard( string control ) { return ( (GameGuiObject)Entities.Instance.GetByName( "Placard_Game" ) ).MainControl.Controls[ control ].Text; }
		/// <summary>
		/// Every live unit except the turret counts as an enemy, so a PlayerCharacter placed on the
		/// map would be included too; that test filters the player out explicitly.
		/// </summary>
		static Unit[] Enemies() { return Map.Instance.Children.OfType<Unit>().Where( u => !u.IsSetDeleted && u.Name != "Turret_Game" ).ToArray(); }
		static string LastSound() { return ScreenControlManager.Instance.PlayedSounds.Last(); }

		/// <summary>
		/// One point of damage, with no source and at the origin, is enough to start the level, as
		/// N6 shows.
		/// </summary>
		static void Start()
		{
			( (Dynamic)Entities.Instance.GetByName( "Placard_Game" ) ).DoDamage( null, Vec3.Zero, 1 );
		}

		[Fact]
		public void N6_PlacardDamageStartsTheLevel()
		{
			// One tick lets the script write the placard texts before they are read.
			Ticks( 1 );
			Assert.Equal( "Level 1", Placard( "MainText" ) );
			Assert.Equal( "Fire here to start", Placard( "DownText" ) );
			Assert.False( ( (MapObject)Entities.Instance.GetByName( "Victory" ) ).Visible );

			Start();
			Assert.Equal( 23, game.remainingCount );
			Assert.Equal( "Sounds/Feedback/Accept.ogg", LastSound() );
		}

		[Fact]
		public void CountdownSoundsAndTextThenEnemiesAtHelperPoints()
		{
			Start();
			// The countdown's first sound comes on the 60th tick after Start: after 59 ticks the
			// last sound is still the accept sound.
			Ticks( 59 );
			Assert.Equal( "Sounds/Feedback/Accept.ogg", LastSound() );
			Ticks( 1 );
			Assert.Equal( "Sounds/Feedback/Three.ogg", LastSound() );
			EngineApp.Instance.RenderScene();
			// The countdown number is drawn through the screen GUI renderer, which records the
			// texts it draws; the number is framed by arrows.
			Assert.Equal( new[] { ">     3     <" }, EngineApp.Instance.ScreenGuiRenderer.Texts );
			// Each further 60 ticks steps the countdown down to Fight, which also switches the
			// music to Action. No enemy exists yet at that point.
			Ticks( 60 );
			Assert.Equal( "Sounds/Feedback/Two.ogg", LastSound() );
			Ticks( 60 );
			Assert.Equal( "Sounds/Feedback/One.ogg", LastSound() );
			Ticks( 60 );
			Assert.Equal( "Sounds/Feedback/Fight.ogg", LastSound() );
			Assert.Equal( "Sounds/Music/Action.ogg", GameMusic.Playing );
			Assert.Empty( Enemies() );

			// After 120 more ticks enemies have spawned, each one unit above an entity whose
			// TextUserData is Enemy.
			Ticks( 4 * 30 );
			Vec3[] points = Map.Instance.Children.Where( e => e.TextUserData == "Enemy" ).Select( e => ( (MapObject)e ).Position + new Vec3( 0, 0, 1 ) ).ToArray();
			Assert.NotEmpty( Enemies() );
			Assert.All( Enemies(), u => Assert.Contains( u.Position, points ) );
			Assert.All( Enemies(), u => Assert.Equal( "Zombie", u.Type.Name ) );
			// remainingCreateCount holds the enemies still to be created: 23 minus those already
			// on the map.
			Assert.Equal( 23 - Enemies().Length, game.remainingCreateCount );
		}

		[Fact]
		public void DestroyedEnemiesCountDownAndTheLastEndsTheLevel()
		{
			Start();
			Ticks( 12 * 30 );
			Unit[] enemies = Enemies();
			enemies[ 0 ].SetDeleted();
			// Deleting an enemy lowers remainingCount at once, without a tick.
			Assert.Equal( 22, game.remainingCount );

			// With the counter forced to 1, the next deletion is the last one. It plays Complete
			// and restores the game music immediately, while the level change and the removal of
			// the leftover enemies happen on the next tick.
			game.remainingCount = 1;
			enemies[ 1 ].SetDeleted();
			Assert.Equal( "Sounds/Feedback/Complete.ogg", LastSound() );
			Assert.Equal( "Sounds/Music/Game.ogg", GameMusic.Playing );
			Ticks( 1 );
			Assert.Empty( Enemies() );
			Assert.Equal( "Level 2", Placard( "MainText" ) );
		}

		[Fact]
		public void PlayerCharacterKeepsOneDestroyingHandlerOverTheLevels()
		{
			// PostCreate is called so the script sees this player before the levels run.
			PlayerCharacter player = MapHost.Create<PlayerCharacter>( "Player", "Player", new Vec3( 0, -5, 1 ) );
			player.PostCreate();
			Start();
			Ticks( 11 * 30 );
			game.remainingCount = 1;
			Enemies().First( u => u != player ).SetDeleted();
			Start();

			// Entity's non-public Destroying field is read by reflection. Exactly one handler
			// after two levels shows that the subscription is not repeated per level.
			Delegate destroying = (Delegate)typeof( Entity ).GetField( "Destroying", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( player );
			Assert.Single( destroying.GetInvocationList() );
			player.SetDeleted();
			// Deleting the player runs that handler, which resets gameTime to 0.
			Assert.Equal( 0, game.gameTime );
		}

		[Fact]
		public void MissingTurretIsRecreatedBetweenLevels()
		{
			Turret turret = (Turret)Entities.Instance.GetByName( "Turret_Game" );
			// With no level started, one tick is enough for the script to put a new turret at the
			// old turret's position.
			turret.SetDeleted();
			Ticks( 1 );

			Turret recreated = (Turret)Entities.Instance.GetByName( "Turret_Game" );
			Assert.NotSame( turret, recreated );
			Assert.Equal( turret.Position, recreated.Position );
		}

		[Fact]
		public void EnemyReachingThePlayerTurretDiesAndLeavesASuicideObject()
		{
			Start();
			Ticks( 11 * 30 );
			Unit enemy = Enemies()[ 0 ];
			// Moving the enemy to (1, 1, 1) makes it reach the player's turret. One tick later it
			// is deleted, and a MonsterSuicideObject appears at its position.
			enemy.Position = new Vec3( 1, 1, 1 );
			Ticks( 1 );

			Assert.True( enemy.IsSetDeleted );
			Dynamic suicide = Map.Instance.Children.OfType<Dynamic>().Single( d => d.Type.Name == "MonsterSuicideObject" );
			Assert.Equal( enemy.Position, suicide.Position );
		}

		[Fact]
		public void CompletingLevel7ShowsVictory()
		{
			// level is set before Start so that this run completes level 7, whose completion must
			// show the Victory object and texts.
			game.level = 7;
			Start();
			Ticks( 11 * 30 );
			game.remainingCount = 1;
			Enemies()[ 0 ].SetDeleted();
			Ticks( 1 );

			Assert.True( ( (MapObject)Entities.Instance.GetByName( "Victory" ) ).Visible );
			Assert.Equal( "Victory", Placard( "MainText" ) );
			Assert.Equal( "Congratulations :)", Placard( "DownText" ) );
		}

		[Fact]
		public void HelicopterComesOnlyFromItsHelperPoint()
		{
			// At level 5, with remainingCreateCount forced to 10, the only enemy created after 301
			// ticks is a helicopter at its helper point (0, 40, 12).
			game.level = 5;
			Start();
			game.remainingCreateCount = 10;
			Ticks( 10 * 30 + 1 );

			Unit helicopter = Enemies().Single();
			Assert.Equal( "Helicopter", helicopter.Type.Name );
			Assert.Equal( new Vec3( 0, 40, 12 ), helicopter.Position );
		}
	}
}
