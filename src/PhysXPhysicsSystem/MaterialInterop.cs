/*
 * Reads a native material's index as a ushort from an opaque material pointer.
 */
namespace MaterialInterop
{
	using System.Runtime.InteropServices;
	
	struct MaterialNative
	{
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe ushort NxMaterial_getMaterialIndex(void* material);
	}
}
