/*
 * Three-float record laid out as X, Y, Z; Reset zeroes all three.
 */
namespace VectorLayouts
{
	struct FloatVector3
	{
		public float X;
		public float Y;
		public float Z;
		
		public void Reset()
		{
			X = 0f;
			Y = 0f;
			Z = 0f;
		}
	}
}
