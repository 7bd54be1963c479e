/*
 * Checks grid path finding on the prepared map that PathFindHost.Create returns, building a fresh
 * system for each test. The start (5, 15) and the goal (15, 15) are separated so that the plain
 * path must go around near Y below 2. Paths are checked by sampling them and asking the same
 * system whether every sample is free. The tests therefore rely on IsFreeInMapMotion and DoFind
 * agreeing about the grid.
 */
using System.Collections.Generic;
using System.Linq;
using Engine;
using Engine.MathEx;
using Engine.MapSystem;
using Engine.Renderer;
using GridPathFind;
using Xunit;

namespace GameCode.Tests
{
	public class GridPathFindTests
	{
		readonly GridPathFindSystem system = PathFindHost.Create();
		readonly Vec2 start = new Vec2( 5, 15 ), goal = new Vec2( 15, 15 );

		/// <summary>
		/// A zero-size rectangle at the point asks whether that single spot is free.
		/// </summary>
		bool Free( Vec2 p ) { return system.IsFreeInMapMotion( new Rect( p ) ); }

		List<Vec2> Find( Vec2 from, Vec2 to, bool smooth )
		{
			List<Vec2> path = new List<Vec2>();
			// DoFind fills path with the waypoints that follow from. A false result becomes null
			// so that tests can assert there is no path.
			return system.DoFind( 1, from, to, smooth, path ) ? path : null;
		}

		/// <summary>Every point along the path, a tenth of a cell apart.</summary>
		static IEnumerable<Vec2> Along( Vec2 from, List<Vec2> path )
		{
			foreach( Vec2 to in path )
			{
				// Samples each segment in steps of a tenth, excluding its end. A segment's end is
				// sampled as the start of the next segment, and the final point of the path is not
				// sampled.
				for( float t = 0; t < 1; t += .1f )
					yield return from + ( to - from ) * t;
				from = to;
			}
		}

		[Fact]
		public void N8_PathGoesAroundTheWallPlainOrSmoothed()
		{
			List<Vec2> plain = Find( start, goal, false );
			List<Vec2> smoothed = Find( start, goal, true );

			Assert.Equal( goal, plain.Last() );
			Assert.All( Along( start, plain ), p => Assert.True( Free( p ) ) );
			Assert.Contains( plain, p => p.Y < 2 );
			// Smoothing must remove waypoints while keeping every sampled point free.
			Assert.True( smoothed.Count < plain.Count );
			Assert.All( Along( start, smoothed ), p => Assert.True( Free( p ) ) );
			// Between neighbouring cell centres the smoothed path is just the goal.
			Assert.Equal( new[] { new Vec2( 6.5f, 15.5f ) }, Find( new Vec2( 5.5f, 15.5f ), new Vec2( 6.5f, 15.5f ), true ) );
		}

		[Fact]
		public void NoPathToABlockedGoalOrFromOutsideTheGrid()
		{
			// (10.5, 10.5) is a blocked cell and (-5, 15) lies outside the grid; both give no
			// path.
			Assert.Null( Find( start, new Vec2( 10.5f, 10.5f ), false ) );
			Assert.Null( Find( new Vec2( -5, 15 ), goal, false ) );
		}

		[Fact]
		public void ObjectAddedAfterTheGridBlocksAndRemovedFrees()
		{
			Assert.NotNull( Find( start, goal, false ) );
			// A wall added after the grid was built closes the way, and deleting it opens the way
			// again; neither change needs an Update call.
			MapObject gate = PathFindHost.Wall( new Vec3( 10.5f, .5f, 2.5f ) );
			Assert.Null( Find( start, goal, false ) );

			gate.SetDeleted();
			Assert.NotNull( Find( start, goal, false ) );
		}

		[Fact]
		public void TemporaryClearOpensAWayUntilRestored()
		{
			Find( start, goal, true );
			// Temporarily clearing a rectangle across the wall lets the smoothed path go straight
			// to the cell centre (15.5, 15.5).
			system.DoTempClearMotionMap( new Rect( new Vec2( 10, 14 ), new Vec2( 11.9f, 16 ) ) );
			Assert.Equal( new[] { new Vec2( 15.5f, 15.5f ) }, Find( start, goal, true ) );

			// Restoring puts the wall back, so the cell at (10.5, 15.5) is blocked again and the
			// smoothed path needs three points.
			system.RestoreAllTempClearedMotionMap();
			Assert.False( Free( new Vec2( 10.5f, 15.5f ) ) );
			Assert.Equal( 3, Find( start, goal, true ).Count );
		}

		[Fact]
		public void NearestFreePositionIsTheNearestFreeCellCentre()
		{
			// A point inside a blocked cell snaps to the centre of the nearest free cell, here one
			// cell to the west.
			Assert.Equal( new Vec2( 9.5f, 10.5f ), system.GetNearestFreePosition( new Vec2( 10.2f, 10.7f ), 1 ) );
			Assert.False( Free( new Vec2( 10.2f, 10.7f ) ) );
			Assert.Equal( new Vec2( 9.5f, 19.5f ), system.GetNearestFreePosition( new Vec2( 10.5f, 19.5f ), 1 ) );
		}

		[Fact]
		public void StaticGeometryUnderASteepStepOrALowCeilingIsAnObstacle()
		{
			// Update rebuilds the grid after static boxes are added. The cell beside the 2-high
			// box (a steep step) and the cell under the box starting at height 1 (a low ceiling)
			// become obstacles, while the top of the first box stays free.
			PathFindHost.StaticBox( new Vec3( 2, 2, 0 ), new Vec3( 5, 5, 2 ) );
			PathFindHost.StaticBox( new Vec3( 2, 12, 1 ), new Vec3( 5, 15, 6 ) );
			system.Update();

			Assert.False( Free( new Vec2( 1.5f, 3.5f ) ) );
			Assert.True( Free( new Vec2( 3.5f, 3.5f ) ) );
			Assert.False( Free( new Vec2( 3.5f, 13.5f ) ) );
			Assert.True( Free( new Vec2( 7.5f, 8.5f ) ) );
		}

		[Fact]
		public void DebugDrawRecordsTheGrid()
		{
			Camera camera = RendererWorld.Instance.DefaultCamera;
			camera.Position = new Vec3( 10, -10, 20 );
			camera.LookAt( new Vec3( 10, 10, 0 ) );
			EngineApp.Instance.RenderScene();
			Assert.Empty( camera.DebugGeometry.Lines );

			// Grid lines are recorded only once DebugDraw is set, and they go into two
			// vertex/index buffers.
			system.DebugDraw = true;
			EngineApp.Instance.RenderScene();
			Assert.NotEmpty( camera.DebugGeometry.Lines );
			Assert.Equal( 2, camera.DebugGeometry.VertexIndexBufferSizes.Count );
		}
	}
}
