/*
 * Holds an actor descriptor whose field order is its memory layout, and Reset restores the
 * defaults before the record is reused.
 */
namespace ActorLayouts
{
	struct ActorDescriptor
	{
		public ContactLayouts.ContactReportData ContactReport;
		
		public uint BodyFlags;
		
		public unsafe void* NativeActor;
		
		public App.Enums.Priority.PriorityLevel ActorKind;
		
		public float AngularDamping;
		
		public unsafe void* Callback;
		
		public float SleepThreshold;
		
		public unsafe void Reset()
		{
			ContactReport.Reset();
			BodyFlags = 0u;
			NativeActor = null;
			ActorKind = App.Enums.Priority.PriorityLevel.Highest;
			AngularDamping = 0f;
			// SleepThreshold is the only nonzero numeric default, and ActorKind starts at Highest.
			SleepThreshold = 0.001f;
			Callback = null;
		}
	}
}
