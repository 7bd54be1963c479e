/*
 * Four uint flag words, embedded in ShapeDescriptor as CollisionFlags.
 */
namespace BodyFlagLayouts
{
	struct BodyFlags
	{
		public uint Solid;
		public uint Trigger;
		public uint Kinematic;
		public uint Enabled;
	}
}
