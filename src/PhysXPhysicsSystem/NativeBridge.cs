/*
 * Asks the utility DLL to check its bridge object, passing in the managed pointer size.
 */
namespace NativeBridge
{
	using System;
	using System.Runtime.InteropServices;
	
	static class NativeUtils
	{
		[DllImport("UtilsNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern BridgeState NativeUtils_CheckNativeBridgeObject(IntPtr sizeInfo);
		
		public static unsafe BridgeState CheckBridgeObject()
		{
			// size is 4 in a 32-bit process and 8 in a 64-bit one, and its stack address is valid
			// only for the duration of the call.
			int size = sizeof(IntPtr);
			int* sizePointer = &size;
			return NativeUtils_CheckNativeBridgeObject(new IntPtr(sizePointer));
		}
		
		public enum BridgeState
		{
			Invalid,
			Valid,
			Pending
		}
	}
}
