/*
 * Declares Cdecl P/Invoke entry points into PhysXNativeWrapper.dll for a native actor descriptor
 * handled only as an opaque pointer. A descriptor comes from NxActorDesc_New, is filled through
 * the body, density, shape and global pose setters, can be checked with NxActorDesc_isValid, and
 * is released with NxActorDesc_Delete.
 */
namespace ActorDescInterop
{
	using System.Runtime.InteropServices;
	
	struct ActorDescNative
	{
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxActorDesc_New();
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxActorDesc_Delete(void* descriptor);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxActorDesc_setBody(void* descriptor, void* body);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxActorDesc_setDensity(void* descriptor, float density);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxActorDesc_shapes_pushBack(void* descriptor, void* shape);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe uint NxActorDesc_shapes_size(void* descriptor);
		
		/// <summary>
		/// The index is a signed int while NxActorDesc_shapes_size returns a uint, so callers
		/// convert between them; valid indexes run from 0 to size minus one.
		/// </summary>
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxActorDesc_shapes_getItem(void* descriptor, int index);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxActorDesc_setGlobalPose(void* descriptor, ref TransformLayouts.Transform pose);
		
		/// <summary>
		/// U1 reads the native result as a single byte, so any nonzero byte becomes true instead of
		/// the default four-byte bool marshalling.
		/// </summary>
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern unsafe bool NxActorDesc_isValid(void* descriptor);
	}
}
