/*
 * Bounds layout of origin, minimum and maximum vectors plus a flag word, all private, so only its
 * memory layout matters.
 */
namespace AxisBoundsLayouts
{
	using Engine.MathEx;
	
	struct AxisBounds
	{
		private Vec3 origin;
		
		private Vec3 minimum;
		
		private Vec3 maximum;
		
		private uint flags;
	}
}
