namespace Physics.FixedJoints {
    internal struct FixedJointDescriptor {
        /// <summary>
        /// Joint descriptor.
        /// </summary>
        public JointLayouts.JointDescriptor Desc;
        /// <summary>
        /// This returns a new native instance as a raw pointer. Nothing in this struct frees it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PhysXNativeWrapper.dll", EntryPoint = "NxFixedJointDesc_New", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        /// <summary>
        /// Create constructor.
        /// </summary>
        /// <returns>The pointer to native instance.</returns>
        public static extern unsafe void* NxFixedJointDesc_New();
        /// <summary>
        /// Set default values for this joint in native code.
        /// </summary>
        public void Reset() {
            // Desc is the only field, so resetting it resets the whole descriptor.
            this.Desc.Reset();
        }
    }
}
