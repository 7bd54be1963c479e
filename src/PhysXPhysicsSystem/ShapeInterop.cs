/*
 * Common shape descriptor embedded at the start of the box and capsule descriptors. Two private
 * leading fields hold the native vtable pointer and the shape kind, followed by pose, material,
 * grouping, density, offsets and collision flags. NxShapeDesc_Delete frees a native descriptor.
 */
namespace ShapeInterop
{
	using System;
	using System.Runtime.InteropServices;
	
	struct ShapeDescriptor
	{
		private unsafe void* nativeVtable;
		
		private App.Enums.Level.LevelKind shapeKind;
		
		public TransformLayouts.Transform LocalPose;
		
		public App.Enums.Render.RenderFlags Material;
		
		public ushort GroupId;
		
		public ushort Flags;
		
		public unsafe GeometryHandles.MeshGeometryHandle* SkinData;
		
		public float Density;
		
		public float RestOffset;
		
		public float Margin;
		
		public unsafe void* UserData;
		
		public unsafe void* Name;
		
		public BodyFlagLayouts.BodyFlags CollisionFlags;
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxShapeDesc_Delete(void* descriptor);
	}
}
