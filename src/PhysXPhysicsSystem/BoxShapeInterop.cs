/*
 * Box shape descriptor: the common ShapeDescriptor first, then the box dimensions, plus its native
 * constructor.
 */
namespace BoxShapeInterop
{
	using System.Runtime.InteropServices;
	using Engine.MathEx;
	
	struct BoxShapeDescriptor
	{
		public ShapeInterop.ShapeDescriptor ShapeBase;
		
		public Vec3 Dimensions;
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxBoxShapeDesc_New();
	}
}
