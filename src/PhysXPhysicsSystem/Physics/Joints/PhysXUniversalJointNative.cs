/*
 * Rebuilds the native universal joint of a PhysXUniversalJoint as a D6 joint. Any existing native
 * joint is released first, so at most one exists per joint. A new joint is created only while the
 * joint is pushed to the world, not broken and both bodies have native actors. Its descriptor gets
 * the two actors, the anchor and both axes, is handed to the joint scene and then deleted.
 * Afterwards the axes are stored in the first body's local frame, and break limits are applied
 * last, once nativeJoint is set.
 */
namespace Physics.Joints
{
    internal partial class PhysXUniversalJoint
    {
        /// <summary>
        /// Recreates the native joint between the two bodies' actors: present while pushed to the world
        /// and not broken, released otherwise.
        /// </summary>
        private unsafe void OnRecreateJointInNovodex()
        {
            PhysicsRuntime.PhysicsContext physicsSystem = PhysicsRuntime.PhysicsContext.GetInstance();

            if (nativeJoint != null)
            {
                NativeSceneInterop.NativeSceneJoints.NxScene_releaseJoint((void*)physicsSystem.nativeJointScene, (NativeJointInterop.NativeJoint*)nativeJoint);
                nativeJoint = null;
            }

            PhysXBridge.PhysXBody body1 = (PhysXBridge.PhysXBody)base.Body1;
            PhysXBridge.PhysXBody body2 = (PhysXBridge.PhysXBody)base.Body2;
            // Returning here leaves nativeJoint null, because the old joint was already released
            // above.
            if (!PushedToWorld || Broken || body1.nativeBody == null || body2.nativeBody == null)
            {
                return;
            }

            // D6 joint with the two axes free.
            JointLayouts.JointDescriptor* desc = (JointLayouts.JointDescriptor*)D6JointLayouts.D6JointDescriptor.NxD6JointDesc_New();
            desc->Body0 = body1.nativeBody;
            desc->Body1 = body2.nativeBody;
            Engine.MathEx.Vec3 anchor = base.Anchor;
            JointLayouts.JointDescriptor.NxJointDesc_setGlobalAnchor(desc, ref anchor);
            Engine.MathEx.Vec3 axis = base.Axis1Direction;
            JointLayouts.JointDescriptor.NxJointDesc_setGlobalAxis(desc, ref axis);
            // The second axis is passed as the descriptor's normal.
            desc->Normal = base.Axis2Direction;
            nativeJoint = (JointNativeTypes.JointHandle*)NativeSceneInterop.NativeSceneJoints.NxScene_createJoint((void*)physicsSystem.nativeJointScene, desc);
            // The descriptor is deleted once createJoint has returned; only the joint handle is
            // kept.
            JointLayouts.JointDescriptor.NxJointDesc_Delete(desc);

            // axes in the first body's space.
            Engine.MathEx.Quat inverse = base.Body1.Rotation;
            // Negating X, Y and Z gives the conjugate, the inverse of a unit quaternion. For
            // example, 90° about Z is (0, 0, 0.707, 0.707) and becomes (0, 0, -0.707, 0.707),
            // which turns the world axes back by -90° into body 1's frame.
            inverse.X = -inverse.X;
            inverse.Y = -inverse.Y;
            inverse.Z = -inverse.Z;
            this.localAxis1 = inverse * base.Axis1Direction;
            this.localAxis2 = inverse * base.Axis2Direction;

            // Break limits are set after nativeJoint exists, so they act on the new joint.
            ApplyBreakLimits();
        }
    }
}
