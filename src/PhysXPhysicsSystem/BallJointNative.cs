/*
 * Keeps a ball joint's native spherical joint in step with its state. The native joint exists only
 * while the joint is pushed to the world, not broken, and both bodies have native actors. It is
 * released or created whenever that condition changes.
 */
namespace BallJointBindings
{
	using Engine.MathEx;
	using Engine.PhysicsSystem;

	partial class PhysXBallJoint
	{
		/// <summary>
		/// A native spherical joint between the two bodies' actors while pushed to the world and not broken;
		/// released otherwise.
		/// </summary>
		private unsafe void UpdateNativeJoint()
		{
			PhysicsRuntime.PhysicsContext physicsSystem = PhysicsRuntime.PhysicsContext.GetInstance();
			PhysXBridge.PhysXBody body1 = (PhysXBridge.PhysXBody)Body1;
			PhysXBridge.PhysXBody body2 = (PhysXBridge.PhysXBody)Body2;
			bool needJoint = PushedToWorld && !Broken && body1.nativeBody != null && body2.nativeBody != null;

			if (nativeJoint != null && !needJoint)
			{
				NativeSceneInterop.NativeSceneJoints.NxScene_releaseJoint((void*)physicsSystem.nativeJointScene, (NativeJointInterop.NativeJoint*)nativeJoint);
				nativeJoint = null;
			}

			if (nativeJoint == null && needJoint)
			{
				JointLayouts.JointDescriptor* desc = (JointLayouts.JointDescriptor*)SphericalJointLayouts.SphericalJointDescriptor.NxSphericalJointDesc_New();
				desc->Body0 = body1.nativeBody;
				desc->Body1 = body2.nativeBody;
				Vec3 anchor = Anchor;
				JointLayouts.JointDescriptor.NxJointDesc_setGlobalAnchor(desc, ref anchor);
				Vec3 axis = Axis;
				JointLayouts.JointDescriptor.NxJointDesc_setGlobalAxis(desc, ref axis);
				nativeJoint = (JointNativeTypes.JointHandle*)NativeSceneInterop.NativeSceneJoints.NxScene_createJoint((void*)physicsSystem.nativeJointScene, desc);
				// The descriptor is needed only to create the joint and is deleted right after.
				JointLayouts.JointDescriptor.NxJointDesc_Delete(desc);

				// Negating X, Y and Z conjugates the rotation, which is its inverse for a unit
				// quaternion. The axis and normal are therefore kept in Body1's local frame.
				Quat inverse = Body1.Rotation;
				inverse.X = -inverse.X;
				inverse.Y = -inverse.Y;
				inverse.Z = -inverse.Z;
				localAxis = inverse * Axis;
				localNormal = inverse * Normal;

				ApplyBreakForces();
			}
		}
	}
}
