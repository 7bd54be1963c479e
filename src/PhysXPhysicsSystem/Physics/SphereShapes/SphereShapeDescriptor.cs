namespace Physics.SphereShapes {
    /// <summary>
    /// Structs use sequential layout by default, so Base sits at offset zero and Radius follows it.
    /// </summary>
    internal struct SphereShapeDescriptor {
        /// <summary>
        /// Shape descriptor.
        /// </summary>
        public ShapeInterop.ShapeDescriptor Base;
        /// <summary>
        ///     Radius.
        /// </summary>
        public float Radius;
        /// <summary>
        /// This returns a new native descriptor as a raw pointer that nothing here frees. The
        /// literal library name must match NativeLibrary.LibraryName.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PhysXNativeWrapper.dll", EntryPoint = "NxSphereShapeDesc_New", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <summary>
        /// Creates a new shape descriptor.
        /// </summary>
        /// <returns>Pointer to native instance.</returns>
        public static extern unsafe void* NxSphereShapeDesc_New();
    }
}
