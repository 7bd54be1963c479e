/*
 * Revolute joint descriptor that begins with the base JointDescriptor, followed by limit, motor
 * and spring sub-records and scalar settings.
 */
namespace RevoluteJointLayouts
{
	using System.Runtime.InteropServices;
	
	struct RevoluteJointDescriptor
	{
		public JointLayouts.JointDescriptor JointBase;
		
		public Physics.Bodies.ConstraintData Limit;
		
		public MotorLayouts.MotorData Motor;
		
		public VectorLayouts.FloatVector3 Spring;
		
		public float Scale;
		
		public float AngleLimit;
		
		public App.Enums.Anchor.AnchorFlags Mode;
		
		public App.Enums.Sort.SortOrder Kind;
		
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxRevoluteJointDesc_New();
		
		/// <summary>
		/// With keepSubDescriptors true, only the base joint and the scalar fields reset while the
		/// limit, motor and spring values are kept; Scale defaults to 1 and AngleLimit to 0.0872.
		/// </summary>
		public void Reset(bool keepSubDescriptors)
		{
			JointBase.Reset();
			Scale = 1f;
			AngleLimit = 0.0872f;
			if (!keepSubDescriptors)
			{
				Limit.Reset();
				Motor.Reset();
				Spring.Reset();
			}
			Mode = default(App.Enums.Anchor.AnchorFlags);
			Kind = App.Enums.Sort.SortOrder.Default;
		}
	}
}
