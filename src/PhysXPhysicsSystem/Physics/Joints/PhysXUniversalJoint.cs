namespace Physics.Joints
{
    /// <summary>
    /// Class used by @a NxOgreWrapper.PhysicsSystemPhysX to represent
    /// an Universal Joint.
    /// </summary>
    internal partial class PhysXUniversalJoint : Engine.PhysicsSystem.UniversalJoint
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="body1">First attached body for this joint.</param>
        /// <param name="body2">Second attached body for this joint.</param>
        public PhysXUniversalJoint(Engine.PhysicsSystem.Body body1, Engine.PhysicsSystem.Body body2)
            : base(body1, body2, new JointAxis(1), new JointAxis(2))
        {
            // The base constructor keeps the axes; they are cast back and linked to this joint.
            this.axis1 = (JointAxis)base.Axis1;
            axis1.owner = this;

            this.axis2 = (JointAxis)base.Axis2;
            axis2.owner = this;
        }

        /// <summary>
        /// Overrides base property so we can handle PushedToWorld.
        /// </summary>
        public override bool PushedToWorld
        {
            get
            {
                return base.PushedToWorld;
            }

            set
            {
                // The base is set first; OnRecreateJointInNovodex then runs on every set, even
                // when the value is unchanged.
                base.PushedToWorld = value;

                // recreate joint.
                OnRecreateJointInNovodex();
            }
        }

        /// <summary>
        /// Novodex specific data update function. If we are connected to the world, that trough this
        /// function we are setting data from native wrapper (NxOgreWrapper).
        /// </summary>
        public unsafe void UpdateFromLibrary()
        {
            if (nativeJoint == null)
            {
                return;
            }

            // anchor point.
            Engine.MathEx.Vec3 anchor;
            NativeFunctions.JointNative.NxJoint_getGlobalAnchor(this.nativeJoint, out anchor);

            // axises (not normalized).
            Engine.MathEx.Vec3 axis1Direction = base.Body1.Rotation * this.localAxis1;
            Engine.MathEx.Vec3 axis2Direction = base.Body1.Rotation * this.localAxis2;

            // set all data.
            base.SetDataFromLibrary(ref anchor, ref axis1Direction, ref axis2Direction);
        }

        /// <summary>
        /// Is stability.
        /// </summary>
        /// <returns>True if joint stability otherwise false.</returns>
        public override unsafe bool IsStability()
        {
            // we can't say anything about stability if joint not in physics.
            if (nativeJoint == null)
            {
                return true;
            }

            return true;
        }

        /// <summary>
        /// Helper function for setting if this joint are broken or not.
        /// </summary>
        protected override void OnSetBroken()
        {
            // Any change of Broken runs OnRecreateJointInNovodex.
            this.OnRecreateJointInNovodex();
        }

        /// <summary>
        /// Updates break state.
        /// </summary>
        /// <returns>True if breaks otherwise false.</returns>
        protected override unsafe bool OnUpdateBreakState()
        {
            if (nativeJoint == null)
            {
                return false;
            }

            // True only when the JointBroken bit is set in the native state; false without a
            // native joint.
            return (NativeFunctions.JointNative.NxJoint_getState(nativeJoint) & App.Enums.Direction.DirectionKind.JointBroken) != 0;
        }

        /// <summary>
        /// Sets break properties, in joint off course (if not positive, set them to the unset value).
        /// </summary>
        protected unsafe void ApplyBreakLimits()
        {
            if (nativeJoint == null)
            {
                return;
            }

            // Same scale as the ball joint: force 270 gives 0.5 and torque 1080 gives 0.5; a
            // non-positive limit gives UnsetValue.
            NativeFunctions.JointNative.NxJoint_setBreakable(nativeJoint,
                base.BreakMaxForce > 0 ? base.BreakMaxForce / 540f : PhysXSdkInterop.PhysXSdk.UnsetValue,
                base.BreakMaxTorque > 0 ? base.BreakMaxTorque / 2160f : PhysXSdkInterop.PhysXSdk.UnsetValue);
        }

        /// <summary>
        /// This is called when we just set break properties.
        /// </summary>
        protected override void OnSetBreakProperties()
        {
            base.OnSetBreakProperties();
            // The base runs first; the limits are sent only if a native joint exists.
            ApplyBreakLimits();
        }

        /// <summary>
        /// Native specific code (Class used by @a NxOgreWrapper.PhysicsSystemPhysX to represent
        /// axis on Universal Joint).
        /// </summary>
        public class JointAxis : Engine.PhysicsSystem.Joint.RotationAxis
        {
            /// <summary>
            /// The Universal Joint.
            /// </summary>
            public PhysXUniversalJoint owner = null;

            /// <summary>
            /// Axis index.
            /// </summary>
            private int axisIndex;

            /// <summary>
            /// Constructor.
            /// </summary>
            public JointAxis(int index)
            {
                // 1 or 2, as passed by the joint constructor.
                axisIndex = index;
            }

            /// <summary>
            /// Gets rotation angle for this axis.
            /// </summary>
            public override Engine.MathEx.Radian Angle
            {
                get
                {
                    Engine.Log.Warning("PhysXUniversalJoint: Axis: property \"Angle\" are not supported.");
                    return float.MinValue;
                }
            }

            /// <summary>
            /// Gets the velocity for this axis.
            /// </summary>
            public override Engine.MathEx.Radian Velocity
            {
                get
                {
                    Engine.Log.Warning("PhysXUniversalJoint: Axis: property \"Velocity\" are not supported.");
                    return float.MinValue;
                }
            }

            /// <summary>
            /// Not supported.
            /// </summary>
            public override void SetDesiredVelocity(Engine.MathEx.Radian velocity, float maxForce)
            {
                Engine.Log.Warning("PhysXUniversalJoint: Axis SetDesiredVelocity are not supported.");
            }

            /// <summary>
            /// Not supported.
            /// </summary>
            public override void SetDesiredAngle(Engine.MathEx.Radian angle, float spring, float damping)
            {
                Engine.Log.Warning("PhysXUniversalJoint: Axis SetDesiredAngle are not supported.");
            }
        }

        /// <summary>
        /// Reference for Universal Joint in Novodex Physics.
        /// </summary>
        private unsafe JointNativeTypes.JointHandle* nativeJoint = null;

        /// <summary>
        /// X axis.
        /// </summary>
        private PhysXUniversalJoint.JointAxis axis1;

        /// <summary>
        /// Y axis.
        /// </summary>
        private PhysXUniversalJoint.JointAxis axis2;

        /// <summary>
        /// Body1-local directions, not normalized; UpdateFromLibrary rotates them by Body1's
        /// rotation.
        /// </summary>
        private Engine.MathEx.Vec3 localAxis1 = Engine.MathEx.Vec3.Zero;
        private Engine.MathEx.Vec3 localAxis2 = Engine.MathEx.Vec3.Zero;
    }

}
