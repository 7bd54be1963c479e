/*
 * Static settings and Cdecl entry points for the native PhysX SDK: size table and version queries,
 * SDK creation and release, cooking start and stop, and native allocation. Nx_CreatePhysicsSDK
 * returns an opaque pointer and reports failure through its error out parameter; that pointer is
 * released with Nx_ReleasePhysicsSDK, and memory from Nx_Alloc is freed with Nx_Free.
 */
namespace PhysXSdkInterop
{
	using System.Runtime.InteropServices;
	
	struct PhysXSdk
	{
		/// <summary>
		/// UnsetValue marks "no value" for joint limits and break forces. These static fields are
		/// mutable, so changing one affects every later reader.
		/// </summary>
		public static float UnsetValue = float.MaxValue;
		
		public static float DefaultSkinWidth = 0.39999998f;
		
		public static bool IsReady = true;
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Nx_GetEnumAndStructureSizes(out SdkSizeLayouts.SdkSizeTable sizes);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Nx_GetSDKVersion(out int major, out int minor, out int bugfix);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* Nx_CreatePhysicsSDK(SdkAllocatorLayouts.SdkAllocator allocator, SdkOutputLayouts.SdkOutputStream outputStream, ref Physics.Settings.ShapeDescDefaults descriptor, out PhysXNativeWrapper.NxSDKCreateError error);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void Nx_ReleasePhysicsSDK(void* sdk);
		
		/// <summary>
		/// U1 reads the native one-byte bool.
		/// </summary>
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool Nx_InitCooking();
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern void Nx_CloseCooking();
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* Nx_Alloc(int size);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void Nx_Free(void* memory);
	}
}
