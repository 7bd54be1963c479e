namespace Physics.Native {
    /// <summary>
    /// Both members are const, which lets DllImport attribute arguments use them.
    /// </summary>
    internal struct NativeLibrary {
        /// <summary>
        /// Library name.
        /// </summary>
        public const string LibraryName = "PhysXNativeWrapper.dll";
        /// <summary>
        /// C calling convention
        /// </summary>
        public const System.Runtime.InteropServices.CallingConvention CallConvention = System.Runtime.InteropServices.CallingConvention.Cdecl;
    }
}
