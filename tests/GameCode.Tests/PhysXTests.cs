/*
 * Checks the native physics binding by comparing managed body and joint state with what the native
 * actor reports. Each test gets its own PhysicsContext. Box sets the shape, pose and static flag
 * before pushing the body to the world, which is when the native actor and shapes appear. Simulate
 * advances the scene, and the body's pose and velocities read afterwards show the simulated
 * result. Joints report native state only after PullDataFromLibrary or UpdateFromLibrary, and they
 * report breaking through UpdateBreakState.
 */
using System.Linq;
using Engine.MathEx;
using Engine.PhysicsSystem;
using NativeInterop;
using PhysicsRuntime;
using PhysXBridge;
using Xunit;

namespace GameCode.Tests
{
	public unsafe class PhysXTests
	{
		readonly PhysicsContext world = new PhysicsContext();

		PhysXBody Box( Vec3 position, bool isStatic = false )
		{
			// Properties set before PushedToWorld go into the new native actor; changes made after
			// pushing are forwarded to the actor, as the second test shows.
			PhysXBody body = (PhysXBody)world.CreateBody();
			body.Static = isStatic;
			body.CreateBoxShape().Dimensions = new Vec3( 1, 2, 3 );
			body.Position = position;
			// Every box starts with this 90-degree turn, which makes local and world directions
			// differ in the force test.
			body.Rotation = new Angles( 0, 0, 90 ).ToQuat();
			body.PushedToWorld = true;
			return body;
		}

		static Vec3 NativePosition( PhysXBody body ) { Vec3 v; ActorNative.NxActor_getGlobalPosition( body.nativeBody, out v ); return v; }
		static Vec3 NativeVelocity( PhysXBody body ) { Vec3 v; ActorNative.NxActor_getLinearVelocity( body.nativeBody, out v ); return v; }
		/// <summary>
		/// Reads the material index of the body's first native shape.
		/// </summary>
		static ushort Material( PhysXBody body ) { return NativeShapeInterop.NativeShape.NxShape_getMaterial( (NativeShapeInterop.NativeShape*)body.nativeShapes[ 0 ] ); }

		/// <summary>
		/// Compares within 1e-4 and puts both vectors in the failure message.
		/// </summary>
		static void Near( Vec3 expected, Vec3 actual ) { Assert.True( expected.Equals( actual, 1e-4f ), expected + " != " + actual ); }

		[Fact]
		public void N10_PushedBodyGetsANativeActorReleasedWhenPulledOut()
		{
			PhysXBody body = Box( new Vec3( 1, 2, 3 ) );

			Near( new Vec3( 1, 2, 3 ), NativePosition( body ) );
			Quat rotation;
			ActorNative.NxActor_getGlobalOrientationQuat( body.nativeBody, out rotation );
			Assert.True( Quat.GetAngle( rotation, body.Rotation ).InDegrees() < new Degree( .1f ) );
			Assert.Single( body.nativeShapes );

			// Pulling the body out releases its actor and leaves nativeBody null.
			body.PushedToWorld = false;
			Assert.True( body.nativeBody == null );
		}

		[Fact]
		public void BodyStateReachesTheActorAndSimulationBringsThePoseBack()
		{
			PhysXBody body = Box( Vec3.Zero );
			body.Position = new Vec3( 5, 0, 0 );
			// Starting at velocity 2 with damping .5, one simulated second ends at velocity 1 and
			// a rise of 1. The spin turns the body more than 10 degrees.
			body.LinearVelocity = new Vec3( 0, 0, 2 );
			body.AngularVelocity = new Vec3( 0, 0, 1 );
			body.LinearDamping = .5f;
			Near( new Vec3( 5, 0, 0 ), NativePosition( body ) );
			Near( new Vec3( 0, 0, 2 ), NativeVelocity( body ) );

			world.Simulate( 1 );
			Near( new Vec3( 0, 0, 1 ), body.LinearVelocity );
			Near( new Vec3( 5, 0, 1 ), body.Position );
			Assert.True( Quat.GetAngle( body.Rotation, new Angles( 0, 0, 90 ).ToQuat() ).InDegrees() > new Degree( 10 ) );
		}

		[Fact]
		public void SleepingStopsTheActorAndWakingResumes()
		{
			PhysXBody body = Box( Vec3.Zero );
			body.LinearVelocity = new Vec3( 1, 0, 0 );
			// Sleeping zeroes the native velocity, so a simulated second leaves the body at the
			// origin. After waking with velocity 1 it moves 1 and stays awake.
			body.Sleeping = true;
			Assert.True( ActorNative.NxActor_isSleeping( body.nativeBody ) );
			Near( Vec3.Zero, NativeVelocity( body ) );
			world.Simulate( 1 );
			Near( Vec3.Zero, body.Position );

			body.Sleeping = false;
			body.LinearVelocity = new Vec3( 1, 0, 0 );
			world.Simulate( 1 );
			Near( new Vec3( 1, 0, 0 ), body.Position );
			Assert.False( body.Sleeping );
		}

		[Fact]
		public void EachForceTypeReachesTheActor()
		{
			PhysXBody body = Box( Vec3.Zero );
			Vec3 x = new Vec3( 1, 0, 0 ), y = new Vec3( 0, 1, 0 ), z = Vec3.ZAxis;
			// Each case applies x as the force or torque and y as the position, and checks the
			// velocities after one simulated second. The 90-degree turn maps local x to world y
			// and local y to world -x. A force at a position therefore gives the torque r × F: y ×
			// x = -z for the global pair, zero when the position ends up parallel to the force,
			// and (-x) × y = -z for the local pair.
			var expected = new[] {
				new { type = ForceType.Global, linear = x, angular = Vec3.Zero },
				new { type = ForceType.Local, linear = y, angular = Vec3.Zero },
				new { type = ForceType.GlobalTorque, linear = Vec3.Zero, angular = x },
				new { type = ForceType.LocalTorque, linear = Vec3.Zero, angular = y },
				new { type = ForceType.GlobalAtGlobalPos, linear = x, angular = z * -1 },
				new { type = ForceType.GlobalAtLocalPos, linear = x, angular = Vec3.Zero },
				new { type = ForceType.LocalAtGlobalPos, linear = y, angular = Vec3.Zero },
				new { type = ForceType.LocalAtLocalPos, linear = y, angular = z * -1 } };
			foreach( var force in expected )
			{
				// Pose and velocities are reset before each case so no response carries over into
				// the next one.
				body.LinearVelocity = Vec3.Zero;
				body.AngularVelocity = Vec3.Zero;
				body.Position = Vec3.Zero;
				body.Rotation = new Angles( 0, 0, 90 ).ToQuat();
				body.AddForce( force.type, x, y );
				world.Simulate( 1 );
				Near( force.linear, body.LinearVelocity );
				Near( force.angular, body.AngularVelocity );
			}
		}

		[Fact]
		public void EqualMaterialsShareOneIndexReleasedWhenBothGo()
		{
			// Boxes with equal material settings share one non-zero native index, which stays in
			// use while any of them is pushed. Once all three are pulled out, a new box gets a
			// different index.
			PhysXBody first = Box( Vec3.Zero ), second = Box( new Vec3( 5, 0, 0 ) );
			ushort index = Material( first );
			Assert.NotEqual( 0, index );
			Assert.Equal( index, Material( second ) );

			first.PushedToWorld = false;
			PhysXBody third = Box( new Vec3( 10, 0, 0 ) );
			Assert.Equal( index, Material( third ) );

			second.PushedToWorld = false;
			third.PushedToWorld = false;
			Assert.NotEqual( index, Material( Box( Vec3.Zero ) ) );
		}

		[Fact]
		public void BallJointBreaksAsWrittenAndPullsItsAnchor()
		{
			// The box is jointed to a static anchor body, and the anchor, axis and break limit are
			// set before the joint is pushed.
			PhysXBody anchorBody = Box( Vec3.Zero, true ), box = Box( new Vec3( 2, 0, 0 ) );
			var joint = (BallJointBindings.PhysXBallJoint)world.CreateBallJoint( box, anchorBody );
			joint.Anchor = new Vec3( 1, 0, 0 );
			joint.Axis = new Vec3( 0, 0, 1 );
			joint.BreakMaxForce = 540 * 10;
			joint.PushedToWorld = true;

			box.LinearVelocity = new Vec3( 0, 3, 0 );
			world.Simulate( 1 );
			// The anchor follows the box: after the box moves 3 along y, PullDataFromLibrary
			// reports (1, 3, 0), and the axis is unchanged.
			joint.PullDataFromLibrary();
			Near( new Vec3( 1, 3, 0 ), joint.Anchor );
			Near( new Vec3( 0, 0, 1 ), joint.Axis );

			// A force of 9 over .1 seconds leaves the joint whole, and a force of 11 breaks it.
			box.AddForce( ForceType.Global, new Vec3( 9, 0, 0 ), box.Position );
			world.Simulate( .1f );
			Assert.False( joint.UpdateBreakState() );
			box.AddForce( ForceType.Global, new Vec3( 11, 0, 0 ), box.Position );
			world.Simulate( .1f );
			Assert.True( joint.UpdateBreakState() );
		}

		[Fact]
		public void UniversalJointAppliesTorqueLimitAndUnsetForce()
		{
			PhysXBody anchorBody = Box( Vec3.Zero, true ), box = Box( new Vec3( 2, 0, 0 ) );
			var joint = (Physics.Joints.PhysXUniversalJoint)world.CreateUniversalJoint( box, anchorBody );
			joint.Anchor = new Vec3( 1, 0, 0 );
			joint.Axis1Direction = new Vec3( 0, 0, 1 );
			joint.Axis2Direction = new Vec3( 0, 1, 0 );
			joint.BreakMaxTorque = 2160 * 10;
			joint.PushedToWorld = true;

			box.LinearVelocity = new Vec3( 0, 0, 2 );
			world.Simulate( 1 );
			// UpdateFromLibrary is this joint's call for reading native state back; the anchor
			// follows the box's rise of 2.
			joint.UpdateFromLibrary();
			Near( new Vec3( 1, 0, 2 ), joint.Anchor );
			Near( new Vec3( 0, 1, 0 ), joint.Axis2Direction );

			// A huge linear force leaves the joint whole because only BreakMaxTorque was set; a
			// torque of 11 about z then breaks it.
			box.AddForce( ForceType.Global, new Vec3( 1e15f, 0, 0 ), box.Position );
			world.Simulate( .1f );
			Assert.False( joint.UpdateBreakState() );

			box.AddForce( ForceType.GlobalTorque, new Vec3( 0, 0, 11 ), Vec3.Zero );
			world.Simulate( .1f );
			Assert.True( joint.UpdateBreakState() );
		}
	}
}
