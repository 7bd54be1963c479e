using Engine;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.PhysicsSystem;
using Engine.UISystem;

namespace GridPathFind
{
	/// <summary>The host's part: a 20 x 20 map on flat ground, a wall across it with a gap, and the path find system.</summary>
	public static class PathFindHost
	{
		/// <summary>
		/// Post-created at once, so the wall is on the map before the path find grid is built.
		/// </summary>
		public static MapObject Wall( Vec3 position )
		{
			MapObject wall = (MapObject)Entities.Instance.Create( "Wall", Map.Instance );
			wall.Position = position;
			wall.PostCreate();
			return wall;
		}

		/// <summary>Static geometry that is not a map object (a terrain or a static mesh): a box between two corners.</summary>
		public static Body StaticBox( Vec3 minimum, Vec3 maximum )
		{
			Body body = PhysicsWorld.Instance.CreateBody();
			body.Static = true;
			body.CreateBoxShape().Dimensions = maximum - minimum;
			body.Position = ( minimum + maximum ) * .5f;
			body.PushedToWorld = true;
			return body;
		}

		public static GridPathFindSystem Create()
		{
			ScreenControlManager.Instance.Controls.Clear();
			EntitySystemWorld.Instance.WorldCreate( WorldSimulationType.Realtime, (WorldType)EntityTypes.Instance.GetByName( "World" ) );
			Map map = (Map)Entities.Instance.Create( "Map", World.Instance );
			map.InitialCollisionBounds = new Bounds( new Vec3( 0, 0, -1 ), new Vec3( 20, 20, 10 ) );
			map.PostCreate();
			// Reaches 10 past the map on every side, top at height 0, so height rays at the grid's
			// edge corners still hit ground.
			StaticBox( new Vec3( -10, -10, -1 ), new Vec3( 30, 30, 0 ) );
			// One wall per row from y 2 to 19 at x 10.5. Rows 0 and 1 stay open as the gap.
			for( int y = 2; y < 20; y++ )
				Wall( new Vec3( 10.5f, y + .5f, 2.5f ) );
			// Created last, so every wall is already post-created when its grid is built.
			GridPathFindSystem system = (GridPathFindSystem)Entities.Instance.Create( "GridPathFindSystem", map );
			system.PostCreate();
			return system;
		}
	}
}
