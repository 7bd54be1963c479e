/*
 * Capsule shape descriptor laid out as the common ShapeDescriptor followed by radius, height and a
 * local frame, with a native constructor that returns an opaque pointer.
 */
namespace CapsuleInterop
{
	using System.Runtime.InteropServices;
	
	struct CapsuleShapeDescriptor
	{
		public ShapeInterop.ShapeDescriptor ShapeBase;
		
		public float Radius;
		
		public float Height;
		
		public Physics.Capsules.CapsuleFrame LocalFrame;
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxCapsuleShapeDesc_New();
	}
}
