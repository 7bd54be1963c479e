/*
 * Base joint descriptor embedded as the first field of specific joint descriptors, as
 * RevoluteJointDescriptor shows. The two private leading fields reserve room for the native vtable
 * pointer and the joint kind, keeping the public fields at the offsets native code expects. Reset
 * restores the default frames and limits, the two setters write a global anchor and axis straight
 * into a native descriptor, and NxJointDesc_Delete frees one.
 */
namespace JointLayouts
{
	using System;
	using System.Runtime.InteropServices;
	using Engine.MathEx;
	
	struct JointDescriptor
	{
		private unsafe void* nativeVtable;
		
		private uint jointKind;
		
		public unsafe NativeInterop.ActorNative* Body0;
		
		public unsafe NativeInterop.ActorNative* Body1;
		
		public Engine.MathEx.Vec3 Anchor;
		
		public Engine.MathEx.Vec3 Axis;
		
		public Engine.MathEx.Vec3 Normal;
		
		public Engine.MathEx.Vec3 SecondAxis;
		
		public Engine.MathEx.Vec3 LocalAnchor;
		
		public Engine.MathEx.Vec3 LocalAxis;
		
		public float LowLimit;
		
		public float HighLimit;
		
		public unsafe void* Callback;
		
		public unsafe void* UserData;
		
		public App.Enums.Search.SearchFlags Type;
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxJointDesc_Delete(void* descriptor);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxJointDesc_setGlobalAnchor(void* descriptor, ref Engine.MathEx.Vec3 anchor);
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxJointDesc_setGlobalAxis(void* descriptor, ref Engine.MathEx.Vec3 axis);
		
		public unsafe void Reset()
		{
			// Reset only clears the body pointers and never frees them, and it leaves nativeVtable
			// and jointKind untouched.
			Body0 = null;
			Body1 = null;
			// Anchor and Axis default to the X axis and Normal and SecondAxis to Z, so axis and
			// normal start out perpendicular.
			Anchor = new Engine.MathEx.Vec3(1f, 0f, 0f);
			Axis = new Engine.MathEx.Vec3(1f, 0f, 0f);
			Normal = new Engine.MathEx.Vec3(0f, 0f, 1f);
			SecondAxis = new Engine.MathEx.Vec3(0f, 0f, 1f);
			LocalAnchor = Engine.MathEx.Vec3.Zero;
			LocalAxis = Engine.MathEx.Vec3.Zero;
			// Both limits start at UnsetValue (float.MaxValue), the same marker used for unset
			// break limits.
			LowLimit = PhysXSdkInterop.PhysXSdk.UnsetValue;
			HighLimit = PhysXSdkInterop.PhysXSdk.UnsetValue;
			Callback = null;
			UserData = null;
			Type = App.Enums.Search.SearchFlags.WholeWord;
		}
	}
}
