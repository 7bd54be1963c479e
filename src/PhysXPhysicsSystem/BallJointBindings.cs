/*
 * Adapts the engine's BallJoint to a native PhysX joint reached through a raw handle. The
 * constructor gives the base class three BallJointAxis objects and links each back to this joint.
 * Changes to world membership or to the broken state call UpdateNativeJoint, and
 * PullDataFromLibrary reads the native anchor and rebuilds the axis and normal from the cached
 * local vectors. Break limits are scaled down before they go to the native joint. While the handle
 * is null, pulling data and applying break limits do nothing and the break-state query returns
 * false.
 */
namespace BallJointBindings
{
	using Engine;
	using Engine.PhysicsSystem;
	using Engine.MathEx;
	
	partial class PhysXBallJoint : BallJoint
	{
		private unsafe JointNativeTypes.JointHandle* nativeJoint;
		
		private PhysXBallJoint.BallJointAxis axis1;
		
		private PhysXBallJoint.BallJointAxis axis2;
		
		private PhysXBallJoint.BallJointAxis axis3;
		
		private Vec3 localAxis;
		
		private Vec3 localNormal;
		
		public PhysXBallJoint(Body body1, Body body2)
			: base(body1, body2, new PhysXBallJoint.BallJointAxis(1), new PhysXBallJoint.BallJointAxis(2), new PhysXBallJoint.BallJointAxis(3))
		{
			// The casts recover the axes handed to the base constructor, and Owner links each one
			// back to this joint.
			axis1 = (PhysXBallJoint.BallJointAxis)Axis1;
			axis1.Owner = this;
			axis2 = (PhysXBallJoint.BallJointAxis)Axis2;
			axis2.Owner = this;
			axis3 = (PhysXBallJoint.BallJointAxis)Axis3;
			axis3.Owner = this;
		}
		
		public override bool PushedToWorld
		{
			get
			{
				return base.PushedToWorld;
			}
			set
			{
				// The base value is stored first so that UpdateNativeJoint sees the new
				// membership.
				base.PushedToWorld = value;
				UpdateNativeJoint();
			}
		}
		
		public unsafe void PullDataFromLibrary()
		{
			if (nativeJoint == null)
			{
				return;
			}
			Vec3 anchor;
			NativeFunctions.JointNative.NxJoint_getGlobalAnchor(nativeJoint, out anchor);
			// Only the anchor comes from native code; axis and normal are the cached local vectors
			// rotated into world space by Body1, so they follow Body1 as it turns.
			Vec3 axis = Body1.Rotation * localAxis;
			Vec3 normal = Body1.Rotation * localNormal;
			SetDataFromLibrary(ref anchor, ref axis, ref normal);
		}
		
		public override unsafe bool IsStability()
		{
			return nativeJoint != null || true;
		}
		
		protected override void OnSetBroken()
		{
			UpdateNativeJoint();
		}
		
		protected override unsafe bool OnUpdateBreakState()
		{
			// The joint counts as broken only when a native joint exists and its state has the
			// JointBroken bit set.
			return nativeJoint != null && (NativeFunctions.JointNative.NxJoint_getState(nativeJoint) & App.Enums.Direction.DirectionKind.JointBroken) != 0;
		}
		
		protected unsafe void ApplyBreakForces()
		{
			if (nativeJoint == null)
			{
				return;
			}
			// A positive limit is divided before it is sent, e.g. BreakMaxForce 1080 gives 2 and
			// BreakMaxTorque 4320 gives 2; zero or a negative value sends UnsetValue
			// (float.MaxValue) for that limit.
			NativeFunctions.JointNative.NxJoint_setBreakable(nativeJoint, base.BreakMaxForce > 0f ? base.BreakMaxForce / 540f : PhysXSdkInterop.PhysXSdk.UnsetValue, base.BreakMaxTorque > 0f ? base.BreakMaxTorque / 2160f : PhysXSdkInterop.PhysXSdk.UnsetValue);
		}
		
		protected override void OnSetBreakProperties()
		{
			// The base runs first so that BreakMaxForce and BreakMaxTorque hold the new values
			// when they are sent.
			base.OnSetBreakProperties();
			ApplyBreakForces();
		}
		
		public class BallJointAxis : Joint.RotationAxis
		{
			public PhysXBallJoint Owner;
			
			private int index;
			
			public BallJointAxis(int index)
			{
				this.index = index;
			}
			
			public override Radian Angle
			{
				get
				{
					// Angle and Velocity are not available per axis; each logs a warning and
					// returns float.MinValue, which is not a real reading.
					Log.Warning("PhysXBallJoint: Axis: property \"Angle\" are not supported.");
					return float.MinValue;
				}
			}
			
			public override Radian Velocity
			{
				get
				{
					Log.Warning("PhysXBallJoint: Axis: property \"Velocity\" are not supported.");
					return float.MinValue;
				}
			}
			
			public override void SetDesiredVelocity(Radian velocity, float maxTorque)
			{
				// The motor setters only log a warning, and nothing reaches the native joint.
				Log.Warning("PhysXBallJoint: Axis SetDesiredVelocity are not supported.");
			}
			
			public override void SetDesiredAngle(Radian angle, float maxTorque, float tolerance)
			{
				Log.Warning("PhysXBallJoint: Axis SetDesiredAngle are not supported.");
			}
		}
	}
}
