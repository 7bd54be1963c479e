using Engine.MathEx;

namespace NativeInterop {
    /// <summary>
    /// Struct which hold imported functions from
    /// PhysXNativeWrapper.dll.
    /// </summary>
    internal struct ActorNative {
        /// <summary>
        /// Every entry point in this struct takes the native actor as p0. It must point to a live
        /// actor, because nothing on this side checks it for null. The unsigned count returned here
        /// bounds the array from NxActor_getShapes.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Retrieve number of shapes.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <returns>number of shapes.</returns>
        public static extern unsafe uint NxActor_getNbShapes(void* p0);

        /// <summary>
        /// The result is a native array of shape pointers, read as void**. Valid indexes run from
        /// zero to the NxActor_getNbShapes count minus one; with a count of 3, only entries 0, 1
        /// and 2 may be read.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Retrieve pointer to array of shapes.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <returns>pointer to array of shapes.</returns>
        public static extern unsafe void** NxActor_getShapes(void* p0);

        /// <summary>
        /// The threshold goes to native code unchanged, and no range check is made here. The same
        /// holds for the angular and energy thresholds below.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Set the linear velocity threshold below which the body may go to sleep.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">New linear velocity sleep threshold.</param>
        public static extern unsafe void NxActor_setSleepLinearVelocity(void* p0, float p1);

        /// <summary>
        /// Same rule as the linear threshold: the float is passed through as is.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the angular velocity threshold below which the body may go to sleep.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">The new angular velocity sleep threshold.</param>
        public static extern unsafe void NxActor_setSleepAngularVelocity(void* p0, float p1);

        /// <summary>
        /// Passed through unchanged. BodyDescriptor.SetDefaults gives a starting value for this
        /// threshold.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the energy threshold below which the body may go to sleep.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">The new scalar threshold.</param>
        public static extern unsafe void NxActor_setSleepEnergyThreshold(void* p0, float p1);

        /// <summary>
        /// UnmanagedType.U1 reads the result as a one-byte bool. Without it, the default four-byte
        /// BOOL marshaling for bool would apply to the return value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Returns true if this body is sleeping.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <returns>True if sleeping otherwise false.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public static extern unsafe bool NxActor_isSleeping(void* p0);

        /// <summary>
        /// The out Vec3 is passed by address and filled on the native side, so Vec3's field layout
        /// must match the native vector exactly.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Retrieves the global position of a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Global position.</param>
        public static extern unsafe void NxActor_getGlobalPosition(void* p0, out Vec3 p1);

        /// <summary>
        /// Same rule for Quat: its component order and size must match the native quaternion, or
        /// the orientation is read with its parts mixed up.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Retrieves the orientation of this body as a quaternion.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">An orientation quaternion.</param>
        public static extern unsafe void NxActor_getGlobalOrientationQuat(void* p0, out Quat p1);

        /// <summary>
        /// Written through the out parameter, so the caller's Vec3 needs no prior value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Retrieves the linear velocity of a body.
        /// </summary>
        /// <param name="p0">The pointer to native object.</param>
        /// <param name="p1">Linear velocity vector.</param>
        public static extern unsafe void NxActor_getLinearVelocity(void* p0, out Vec3 p1);

        /// <summary>
        /// Filled natively like the linear velocity, under the same Vec3 layout rule.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Retrieves the angular velocity of a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Angular velocity vector.</param>
        public static extern unsafe void NxActor_getAngularVelocity(void* p0, out Vec3 p1);

        /// <summary>
        /// The coefficient goes straight to native code, with no clamping here.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the linear damping coefficient.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">New linear damping coefficient.</param>
        public static extern unsafe void NxActor_setLinearDamping(void* p0, float p1);

        /// <summary>
        /// Passed through unchanged, like the linear coefficient.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the angular damping coefficient.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">New angular damping coefficient.</param>
        public static extern unsafe void NxActor_setAngularDamping(void* p0, float p1);

        /// <summary>
        /// ref passes the caller's Vec3 by address, and the language requires it to be assigned
        /// before the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the global position of a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">The new position for the body.</param>
        public static extern unsafe void NxActor_setGlobalPosition(void* p0, ref Vec3 p1);

        /// <summary>
        /// Quat is passed by address, so the same layout rule as NxActor_getGlobalOrientationQuat
        /// applies.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the orientation of a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">The new orientation for the body.</param>
        public static extern unsafe void NxActor_setGlobalOrientationQuat(void* p0, ref Quat p1);

        /// <summary>
        /// This is the kinematic counterpart of NxActor_setGlobalPosition. The summary limits it to
        /// kinematic actors, so keep the two calls distinct when editing callers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Moves the kinematic actor to the specified position when simulating using substeps.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">The position in space to move to.</param>
        public static extern unsafe void NxActor_moveGlobalPosition(void* p0, ref Vec3 p1);

        /// <summary>
        /// This is the kinematic counterpart of NxActor_setGlobalOrientationQuat, with the same
        /// Quat layout rule.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the kinematic orientation of a body if moving through substeps.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">An orientation quaternion.</param>
        public static extern unsafe void NxActor_moveGlobalOrientationQuat(void* p0, ref Quat p1);

        /// <summary>
        /// The velocity is passed by address and must be assigned before the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the linear velocity of a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">New linear velocity of body.</param>
        public static extern unsafe void NxActor_setLinearVelocity(void* p0, ref Vec3 p1);

        /// <summary>
        /// Same passing rule as the linear velocity setter.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the angular velocity of a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">New angular velocity of body.</param>
        public static extern unsafe void NxActor_setAngularVelocity(void* p0, ref Vec3 p1);

        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Forces a body to sleep.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        public static extern unsafe void NxActor_putToSleep(void* p0);

        /// <summary>
        /// p1 is a float sleep energy passed through unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Forces a body to be woken up.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">New sleep energy for body.</param>
        public static extern unsafe void NxActor_wakeUp(void* p0, float p1);

        /// <summary>
        /// p2 crosses as the underlying integer of TokenKind, so its member values must equal the
        /// native mode numbers. p3 is marshaled as one byte through U1, like the return of
        /// NxActor_isSleeping.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Applies a local-space force (a push) to a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Push force being applied.</param>
        /// <param name="p2">The impulse mode.</param>
        /// <param name="p3">Whether to wake up the body.</param>
        public static extern unsafe void NxActor_addLocalForce(void* p0, ref Vec3 p1, App.Enums.Token.TokenKind p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p3);

        /// <summary>
        /// This is the global-space variant of NxActor_addLocalForce, with the same rules for p2
        /// and p3.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Applies a global-space force (a push) to a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Push force being applied.</param>
        /// <param name="p2">The impulse mode.</param>
        /// <param name="p3">Whether to wake up the body.</param>
        public static extern unsafe void NxActor_addForce(void* p0, ref Vec3 p1, App.Enums.Token.TokenKind p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p3);

        /// <summary>
        /// The marshaling rules for p2 and p3 are the same as for the force calls.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Applies a local-space torque to a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Force vector.</param>
        /// <param name="p2">The impulse mode.</param>
        /// <param name="p3">Whether to wake up the body.</param>
        public static extern unsafe void NxActor_addLocalTorque(void* p0, ref Vec3 p1, App.Enums.Token.TokenKind p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p3);

        /// <summary>
        /// This is the global-space variant of NxActor_addLocalTorque, under the same p2 and p3
        /// rules.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Applies a global-space torque to a body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Force vector.</param>
        /// <param name="p2">The impulse mode.</param>
        /// <param name="p3">Whether to wake up the body.</param>
        public static extern unsafe void NxActor_addTorque(void* p0, ref Vec3 p1, App.Enums.Token.TokenKind p2, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p3);

        /// <summary>
        /// p1 and p2 are both ref Vec3, so swapping the force and the position still compiles. Keep
        /// the order as force first, then position.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Applies a local-space force at a local-space position on the body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Force vector, interpretation depends on mode.</param>
        /// <param name="p2">Position in local space to apply the force.</param>
        /// <param name="p3">The impulse mode.</param>
        /// <param name="p4">Whether to wake up the body.</param>
        public static extern unsafe void NxActor_addLocalForceAtLocalPos(void* p0, ref Vec3 p1, ref Vec3 p2, App.Enums.Token.TokenKind p3, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p4);

        /// <summary>
        /// Across these four calls, a Local prefix marks a local-space force, and a LocalPos suffix
        /// marks a local-space position.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Applies a local-space force at a global-space position on the body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Force vector, interpretation depends on mode.</param>
        /// <param name="p2">Position in global space to apply the force.</param>
        /// <param name="p3">The impulse mode.</param>
        /// <param name="p4">Whether to wake up the body.</param>
        public static extern unsafe void NxActor_addLocalForceAtPos(void* p0, ref Vec3 p1, ref Vec3 p2, App.Enums.Token.TokenKind p3, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p4);

        /// <summary>
        /// Global force at a local position. The force-then-position order and the p3 and p4 rules
        /// are the same as in the other variants.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Applies a global-space force at a local-space position on the body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Force vector, interpretation depends on mode.</param>
        /// <param name="p2">Position in local space to apply the force.</param>
        /// <param name="p3">The impulse mode.</param>
        /// <param name="p4">Whether to wake up the body.</param>
        public static extern unsafe void NxActor_addForceAtLocalPos(void* p0, ref Vec3 p1, ref Vec3 p2, App.Enums.Token.TokenKind p3, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p4);

        /// <summary>
        /// Both vectors are global here, still in force-then-position order.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Applies a global-space force at a global-space position on the body.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Force vector, interpretation depends on mode.</param>
        /// <param name="p2">Position in global space of body to apply the force.</param>
        /// <param name="p3">The impulse mode.</param>
        /// <param name="p4">Whether to wake up the body.</param>
        public static extern unsafe void NxActor_addForceAtPos(void* p0, ref Vec3 p1, ref Vec3 p2, App.Enums.Token.TokenKind p3, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p4);

        /// <summary>
        /// The offset is in actor space, not global space, and is passed by address.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Sets the center of mass position offset relative to the actor frame.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">The new center of mass offset in actor space.</param>
        public static extern unsafe void NxActor_setCMassOffsetLocalPosition(void* p0, ref Vec3 p1);

        /// <summary>
        /// Mat3 is filled through the out parameter, so its element order and size must match the
        /// native 3x3 matrix.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Retrieves the global inertia tensor.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Global inertia tensor of body.</param>
        public static extern unsafe void NxActor_getGlobalInertiaTensor(void* p0, out Mat3 p1);

        /// <summary>
        /// The flag crosses as the enum's underlying integer, so OptionFlags members must keep the
        /// native bit values.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(Physics.Native.NativeLibrary.LibraryName, CallingConvention = Physics.Native.NativeLibrary.CallConvention)]
        /// <summary>
        /// Raise one of the body flags.
        /// </summary>
        /// <param name="p0">Pointer to native actor object.</param>
        /// <param name="p1">Raising flags.</param>
        public static extern unsafe void NxActor_raiseBodyFlag(void* p0, App.Enums.Option.OptionFlags p1);
    }
}
