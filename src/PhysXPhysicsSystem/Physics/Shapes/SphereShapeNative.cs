namespace Physics.Shapes {
    internal struct SphereShapeNative {
        /// <summary>
        /// p0 must point to a native sphere shape. The library name is written as a literal, so it
        /// must change together with NativeLibrary.LibraryName.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PhysXNativeWrapper.dll", EntryPoint = "NxSphereShape_getRadius", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <summary>
        /// Retrieve the radius of the sphere.
        /// </summary>
        /// <returns>The radius of a sphere.</returns>
        public static extern unsafe float NxSphereShape_getRadius(void* p0);
    }
}
