/*
 * Tests two terminal-driven demo maps, each loaded by its class constructor. The ragdoll tests
 * click terminal buttons and find the created objects by type name. The skirmish tests work
 * through the Terminal_0 logic object: its buttons spawn units, and its camera client control
 * takes mouse positions where (0, 0) to (1, 1) covers the whole view. Its camera and camera
 * texture are checked after rendering. Unit positions are projected through that camera, so tests
 * render before selecting.
 */
using System.Linq;
using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.UISystem;
using GameEntities;
using Maps;
using Xunit;
using Skirmish = Maps_SkirmishDemo_LogicSystem_LogicSystemScripts;

namespace GameCode.Tests
{
	public class RagdollDemoTests
	{
		public RagdollDemoTests() { MapHost.RagdollDemo(); }

		static void Click( string name ) { ( (EButton)( (GameGuiObject)Entities.Instance.GetByName( "Terminal_0" ) ).MainControl.Controls[ name ] ).PerformClick(); }

		static MapObject[] Created( string typeName ) { return Map.Instance.Children.OfType<MapObject>().Where( o => o.Type.Name == typeName ).ToArray(); }

		[Fact]
		public void N3_TerminalCreatesOnFreeSpawnPointsAndClears()
		{
			// After two ragdoll clicks only one GirlDead exists, placed at SpawnPoint_Ragdoll.
			Click( "CreateRagdoll" );
			Click( "CreateRagdoll" );
			Click( "CreateCharacter" );

			Assert.Equal( ( (MapObject)Entities.Instance.GetByName( "SpawnPoint_Ragdoll" ) ).Position, Created( "GirlDead" ).Single().Position );
			Assert.Equal( ( (MapObject)Entities.Instance.GetByName( "SpawnPoint_Character" ) ).Position, Created( "Girl" ).Single().Position );

			// Clear removes both the ragdolls and the characters.
			Click( "Clear" );
			Assert.Empty( Created( "GirlDead" ).Concat( Created( "Girl" ) ) );
		}
	}

	public class SkirmishDemoTests
	{
		/// <summary>
		/// Logic object of Terminal_0; the tests read and drive its camera, cameraTexture and
		/// cameraClientControl fields directly.
		/// </summary>
		readonly Skirmish.Terminal_0 terminal;

		public SkirmishDemoTests()
		{
			MapHost.SkirmishDemo();
			terminal = (Skirmish.Terminal_0)Entities.Instance.GetByName( "Terminal_0" ).LogicObject;
		}

		EControl Control( string name ) { return terminal.Owner.MainControl.Controls[ name ]; }
		void Click( string name ) { ( (EButton)Control( name ) ).PerformClick(); }
		static Unit[] Units( string typeName ) { return Map.Instance.Children.OfType<Unit>().Where( u => u.Type.Name == typeName ).ToArray(); }
		/// <summary>
		/// Projects through the terminal camera, so callers render first.
		/// </summary>
		Vec2 Screen( MapObject obj ) { return terminal.camera.ProjectToScreenCoordinates( obj.Position ); }

		void Render() { EngineApp.Instance.RenderScene(); }

		/// <summary>
		/// A press followed by a release is a rectangle selection; equal points select the unit
		/// under that point.
		/// </summary>
		void SelectRectangle( Vec2 from, Vec2 to )
		{
			terminal.cameraClientControl.DoMouseDown( EMouseButtons.Left, from );
			terminal.cameraClientControl.DoMouseUp( EMouseButtons.Left, to );
		}

		/// <summary>
		/// A right press alone gives an order to the current selection.
		/// </summary>
		void RightClick( Vec2 position ) { terminal.cameraClientControl.DoMouseDown( EMouseButtons.Right, position ); }

		[Fact]
		public void N4_UnitButtonsSpawnOnTheirSide()
		{
			// Robots spawn at X 10 with the player's faction and are added to the Cameras list
			// after Side and Perspective. Zombies spawned for the enemy stand at X -10 and have no
			// faction.
			Click( "OurUnitsRobot" );
			Click( "EnemyUnitsZombie" );

			Unit[] robots = Units( "Robot" );
			Assert.Equal( new float[] { -10, 3 }, robots.Select( u => u.Position.Y ) );
			Assert.All( robots, u => Assert.Equal( 10, u.Position.X ) );
			Assert.All( robots, u => Assert.Same( PlayerIntellect.Instance.Faction, u.Intellect.Faction ) );
			Assert.Equal( new object[] { "Side", "Perspective" }.Concat( robots ), ( (EComboBox)Control( "Cameras" ) ).Items );
			Assert.All( Units( "Zombie" ), u => Assert.Equal( -10, u.Position.X ) );
			Assert.All( Units( "Zombie" ), u => Assert.Null( u.Intellect.Faction ) );
		}

		[Fact]
		public void SecondPressSpawnsInTheNextFreePlace()
		{
			// A second press of the same button spawns at X 13, not at the X 10 already used.
			Click( "OurUnitsZombie" );
			Click( "OurUnitsZombie" );

			Assert.Equal( new float[] { 10, 13 }, Units( "Zombie" ).Select( u => u.Position.X ).Distinct() );
		}

		[Fact]
		public void RectangleOrClickSelectsOurUnitsOnly()
		{
			Click( "OurUnitsZombie" );
			Click( "EnemyUnitsBug" );
			Render();

			// The whole view selects the five zombies on our side and none of the enemies.
			SelectRectangle( new Vec2( 0, 0 ), new Vec2( 1, 1 ) );
			Assert.Equal( "5", Control( "SelectedUnits" ).Text );

			Unit zombie = Units( "Zombie" )[ 2 ];
			SelectRectangle( Screen( zombie ), Screen( zombie ) );
			Assert.Equal( "1", Control( "SelectedUnits" ).Text );

			SelectRectangle( Screen( Units( "Bug" )[ 0 ] ), Screen( Units( "Bug" )[ 0 ] ) );
			// Selecting only an enemy leaves nothing selected, shown as (None).
			Assert.Equal( "(None)", Control( "SelectedUnits" ).Text );
		}

		[Fact]
		public void ShiftAddsToTheSelectionOnlyUnitsNotYetSelected()
		{
			Click( "OurUnitsZombie" );
			Render();
			Unit zombie = Units( "Zombie" )[ 2 ];
			SelectRectangle( Screen( zombie ), Screen( zombie ) );
			EngineApp.Instance.DoKeyDown( new KeyEvent( EKeys.Shift ) );
			// Holding Shift while selecting an already selected unit keeps the count at 1.
			SelectRectangle( Screen( zombie ), Screen( zombie ) );
			EngineApp.Instance.DoKeyUp( new KeyEvent( EKeys.Shift ) );

			Assert.Equal( "1", Control( "SelectedUnits" ).Text );
		}

		[Fact]
		public void RightClickOrdersAttackOnEnemiesAndMoveOtherwise()
		{
			Click( "OurUnitsZombie" );
			Click( "EnemyUnitsBug" );
			Render();
			Unit zombie = Units( "Zombie" )[ 0 ];
			GameCharacterAI ai = (GameCharacterAI)zombie.Intellect;
			SelectRectangle( Screen( zombie ), Screen( zombie ) );

			// Right-clicking an enemy sets an attack task and no move. Right-clicking a friendly
			// unit clears the attack and moves to that unit, and right-clicking empty ground moves
			// to the point under the cursor, here the origin.
			RightClick( Screen( Units( "Bug" )[ 1 ] ) );
			Assert.Same( Units( "Bug" )[ 1 ], ai.TaskAttack );
			Assert.False( ai.TaskMove.IsInitialized );

			RightClick( Screen( Units( "Zombie" )[ 3 ] ) );
			Assert.Null( ai.TaskAttack );
			Assert.Same( Units( "Zombie" )[ 3 ], ai.TaskMove.Dynamic );

			RightClick( new Vec2( .5f, .5f ) );
			Assert.True( ai.TaskMove.Position.Equals( Vec3.Zero, .01f ) );
		}

		[Fact]
		public void DieKillsTheSelectionAndClearRemovesSpawnsAndCorpses()
		{
			Click( "OurUnitsZombie" );
			Click( "EnemyUnitsBug" );
			Render();
			SelectRectangle( new Vec2( 0, 0 ), new Vec2( 1, 1 ) );
			// Die kills every selected unit. After a tick the five zombies are corpses, nothing is
			// selected, and the Cameras list is back to its two map cameras.
			Click( "Die" );
			EntitySystemWorld.Instance.Tick( false );

			Assert.Empty( Units( "Zombie" ) );
			Assert.Equal( 5, Map.Instance.Children.OfType<Corpse>().Count() );
			Assert.Equal( "(None)", Control( "SelectedUnits" ).Text );
			Assert.Equal( 2, ( (EComboBox)Control( "Cameras" ) ).Items.Count );

			// Clear removes every Dynamic except GUI objects, corpses included.
			Click( "Clear" );
			Assert.DoesNotContain( Map.Instance.Children, e => e is Dynamic && !( e is GameGuiObject ) );
		}

		[Fact]
		public void TextureSizeComboMakesTheCameraTexture()
		{
			EComboBox size = (EComboBox)Control( "CameraTextureSize" );
			// The default size gives a 512 texture. Index 0 removes both the texture and the
			// camera, and index 3 makes a 1024-square texture that becomes the control's
			// background.
			Assert.Equal( 512, ( (Texture)terminal.cameraClientControl.BackTexture ).Size.X );

			size.SelectedIndex = 0;
			Assert.Null( terminal.cameraClientControl.BackTexture );
			Assert.Null( terminal.camera );

			size.SelectedIndex = 3;
			Assert.Equal( new Vec2i( 1024, 1024 ), terminal.cameraTexture.Size );
			Assert.Same( terminal.cameraTexture, terminal.cameraClientControl.BackTexture );
		}

		[Fact]
		public void SidePerspectiveAndUnitCamerasFollowTheirMapCamerasAndTheUnit()
		{
			Render();
			MapCamera side = (MapCamera)Entities.Instance.GetByName( "MapCamera_Side" );
			// The side view copies MapCamera_Side's position and faces along its rotated local X
			// axis.
			Assert.Equal( side.Position, terminal.camera.Position );
			Assert.True( terminal.camera.Direction.Equals( side.Rotation * new Vec3( 1, 0, 0 ), 1e-5f ) );

			( (EComboBox)Control( "Cameras" ) ).SelectedIndex = 1;
			Render();
			MapCamera perspective = (MapCamera)Entities.Instance.GetByName( "MapCamera_Perspective" );
			Assert.Equal( perspective.Position, terminal.camera.Position );
			Assert.Equal( perspective.Fov, terminal.camera.Fov );

			// Index 2 is the robot's camera, looking along -X; the turret chosen as an item looks
			// the same way.
			Click( "OurUnitsRobot" );
			( (EComboBox)Control( "Cameras" ) ).SelectedIndex = 2;
			Render();
			Assert.True( terminal.camera.Direction.Equals( new Vec3( -1, 0, 0 ), 1e-5f ) );

			Click( "OurUnitsTurret" );
			( (EComboBox)Control( "Cameras" ) ).SelectedItem = Units( "Turret" )[ 0 ];
			Render();
			Assert.True( terminal.camera.Direction.Equals( new Vec3( -1, 0, 0 ), 1e-5f ) );
		}

		[Fact]
		public void ClientControlDrawsSelectionBordersAndTaskMarkers()
		{
			Click( "OurUnitsZombie" );
			Render();
			Unit zombie = Units( "Zombie" )[ 0 ];
			SelectRectangle( Screen( zombie ), Screen( zombie ) );
			// After one unit is selected and a middle release follows, four quads are drawn.
			terminal.cameraClientControl.DoMouseUp( EMouseButtons.Middle, new Vec2( 0, 0 ) );
			Render();
			Assert.Equal( 4, terminal.Owner.ControlManager.Renderer.Quads.Count );

			// A move order adds one quad.
			RightClick( new Vec2( .5f, .5f ) );
			Render();
			Assert.Equal( 5, terminal.Owner.ControlManager.Renderer.Quads.Count );

			// A left press without release adds five more quads.
			terminal.cameraClientControl.DoMouseDown( EMouseButtons.Left, new Vec2( 0, 0 ) );
			Render();
			Assert.Equal( 5 + 5, terminal.Owner.ControlManager.Renderer.Quads.Count );
		}
	}
}
