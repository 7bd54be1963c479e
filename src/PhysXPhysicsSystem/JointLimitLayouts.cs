/*
 * Joint limit record: a native shape pointer, anchor and axis, flag and mode words, low and high
 * limits, stiffness, an iteration count and a kind value.
 */
namespace JointLimitLayouts
{
	using System;
	using Engine.MathEx;
	
	struct JointLimitData
	{
		public unsafe NativeShapeInterop.NativeShape* Native;
		
		public Vec3 Anchor;
		
		public Vec3 Axis;
		
		public uint Flags;
		
		public uint Mode;
		
		public float LowLimit;
		
		public float HighLimit;
		
		public float Stiffness;
		
		public ushort Iterations;
		
		public App.Enums.Content.ContentFlags Kind;
	}
}
