/*
 * Sets fixed shape, contact and buffer counts, with Mode None and Reserved zero; a new struct
 * holds zeros until SetDefaults runs.
 */
namespace Physics.Settings {
    internal struct ShapeDescDefaults {
        public uint MaxShapeCount, BufferSize, MaxContactCount, Reserved;
        public App.Enums.Border.BorderFlags Mode;
        public void SetDefaults() {
            MaxShapeCount = 65536;
            MaxContactCount = 2048;
            BufferSize = 256;
            Mode = App.Enums.Border.BorderFlags.None;
            Reserved = 0;
        }
    }
}
