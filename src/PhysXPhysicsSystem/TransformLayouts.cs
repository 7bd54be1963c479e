/*
 * Rotation matrix plus position; Reset gives the identity transform.
 */
namespace TransformLayouts
{
	using Engine.MathEx;
	
	struct Transform
	{
		public Mat3 Rotation;
		
		public Vec3 Position;
		
		public void Reset()
		{
			Rotation = Mat3.Identity;
			Position = Vec3.Zero;
		}
	}
}
