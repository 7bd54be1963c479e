using System;
using Engine.MathEx;
using Engine.PhysicsSystem;
using PhysicsRuntime;

namespace PhysX
{
	/// <summary>
	/// The engine's part for the PhysX plug-in: a PhysX world, a box given a velocity and a force,
	/// a ball joint from it to a static body, a few simulation steps.
	/// </summary>
	static class Program
	{
		static Body Box( PhysicsContext world, Vec3 position, bool isStatic )
		{
			Body body = world.CreateBody();
			body.Static = isStatic;
			body.CreateBoxShape().Dimensions = new Vec3( 1, 1, 1 );
			body.Position = position;
			body.PushedToWorld = true;
			return body;
		}

		static void Main()
		{
			PhysicsContext world = new PhysicsContext();
			// A static anchor and a dynamic box 2 apart on x, joined at their midpoint (1, 0, 10).
			Body anchor = Box( world, new Vec3( 0, 0, 10 ), true );
			Body box = Box( world, new Vec3( 2, 0, 10 ), false );
			box.LinearVelocity = new Vec3( 0, 1, 0 );
			BallJoint joint = world.CreateBallJoint( anchor, box );
			joint.Anchor = new Vec3( 1, 0, 10 );
			joint.BreakMaxForce = 5400;
			joint.PushedToWorld = true;

			for( int step = 1; step <= 5; step++ )
			{
				// Gravity is applied as a force before every 0.1 s step, so five steps cover 0.5
				// s.
				box.AddForce( ForceType.Global, new Vec3( 0, 0, -9.81f ), Vec3.Zero );
				world.Simulate( .1f );
				// Updated after each step, so Broken reflects that step.
				joint.UpdateBreakState();
				Console.WriteLine( "Step {0}: box at {1}, velocity {2}; joint {3}", step, box.Position, box.LinearVelocity,
					joint.Broken ? "broken" : "holding" );
			}
		}
	}
}
