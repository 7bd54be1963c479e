/*
 * Four-float record whose Reset zeroes every component.
 */
namespace Vector4Layouts
{
	struct Vector4Data
	{
		public float X;
		public float Y;
		public float Z;
		public float W;
		
		public void Reset()
		{
			X = 0f;
			Y = 0f;
			Z = 0f;
			W = 0f;
		}
	}
}
