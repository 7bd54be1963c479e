/*
 * Holds the settings a body starts with: velocities, centre-of-mass offset, damping, sleep
 * thresholds, flag sets and solver iteration count. SetDefaults writes every field in place
 * through a pointer, and BodyFlags is reset through its own Reset method.
 */
using Engine.MathEx;

namespace Physics.Descriptors {
    internal struct BodyDescriptor {
        public TransformLayouts.Transform BodyFlags;
        public Vec3 LinearVelocity;
        public float SleepAngularVelocity;
        public Vec3 AngularVelocity;
        public Vec3 CenterOfMassOffset;
        public float SleepEnergyThreshold;
        public float LinearDamping;
        public float SkinWidth;
        public float ContactReportThreshold;
        public float AngularDamping;
        public App.Enums.Option.OptionFlags Flags;
        public float DominanceGroup;
        public float CcdMotionThreshold;
        public uint SolverIterationCount;
        public float MaxAngularVelocity;
        public float TimeStamp;
        /// <summary>
        /// The pointer must point to valid, writable memory, because each field is written through
        /// it directly.
        /// </summary>
        public static unsafe void SetDefaults(BodyDescriptor* descriptor) {
            descriptor->BodyFlags.Reset();
            descriptor->LinearVelocity = Vec3.Zero;
            descriptor->AngularVelocity = Vec3.Zero;
            descriptor->CenterOfMassOffset = Vec3.Zero;
            descriptor->SleepEnergyThreshold = 0.39999998F;
            descriptor->SleepAngularVelocity = 0.0F;
            descriptor->LinearDamping = 0.0F;
            descriptor->SkinWidth = 0.05F;
            // -1 is also written to DominanceGroup, CcdMotionThreshold and MaxAngularVelocity;
            // SleepAngularVelocity is set to 0 instead.
            descriptor->ContactReportThreshold = -1.0F;
            descriptor->Flags = App.Enums.Option.OptionFlags.Flag256;
            descriptor->DominanceGroup = -1.0F;
            descriptor->CcdMotionThreshold = -1.0F;
            descriptor->AngularDamping = 0.0F;
            descriptor->SolverIterationCount = 4;
            // ORs Flag2048 into the Flag256 assigned above, so both bits end up set. This must run
            // after that plain assignment, which would otherwise overwrite it.
            descriptor->Flags = descriptor->Flags | App.Enums.Option.OptionFlags.Flag2048;
            descriptor->MaxAngularVelocity = -1.0F;
            descriptor->TimeStamp = 0.0F;
        }
    }
}
