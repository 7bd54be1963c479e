/*
 * Builds the walled map through PathFindHost. It asks the path find system for a route from (5,
 * 15) to (15, 15), once plain and once smoothed, and prints the points or "none".
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.MathEx;

namespace GridPathFind
{
	/// <summary>Finds a path around a wall with GridPathFindSystem on the stand-in engine, and prints it.</summary>
	static class Program
	{
		static void Main()
		{
			GridPathFindSystem system = PathFindHost.Create();
			Vec2 start = new Vec2( 5, 15 ), goal = new Vec2( 15, 15 );
			foreach( bool smooth in new[] { false, true } )
			{
				List<Vec2> path = new List<Vec2>();
				bool found = system.DoFind( 1, start, goal, smooth, path );
				Console.WriteLine( "{0} path from {1} to {2} around the wall (x = 10, y from 2): {3}", smooth ? "Smoothed" : "Plain",
					start, goal, found ? string.Join( " -> ", path ) : "none" );
			}
			// Rows go from y = 19 down to 0, so the highest row prints first. Each cell is tested
			// at its centre and shows '#' when it is not free.
			for( int y = 19; y >= 0; y-- )
			{
				for( int x = 0; x < 20; x++ )
					Console.Write( system.IsFreeInMapMotion( new Rect( new Vec2( x + .5f, y + .5f ) ) ) ? '.' : '#' );
				Console.WriteLine();
			}
		}
	}
}
