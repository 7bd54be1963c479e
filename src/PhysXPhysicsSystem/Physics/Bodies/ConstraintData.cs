namespace Physics.Bodies {
    /// <summary>
    /// Internal structure. Holds two joint axis flag values.
    /// </summary>
    internal struct ConstraintData {
        /// <summary>
        ///     First value.
        /// </summary>
        public JointEnums.JointAxisFlag First;
        /// <summary>
        ///     Second value.
        /// </summary>
        public JointEnums.JointAxisFlag Second;
        /// <summary>
        ///     Resets values.
        /// </summary>
        public void Reset() {
        }
    }
}
