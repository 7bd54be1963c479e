/*
 * Contact report record used for native interop. Reset zeroes every index and flag, nulls both
 * pointers and sets EventKind to its default, so a reused record carries nothing from its last
 * use.
 */
namespace ContactLayouts
{
	struct ContactReportData
	{
		public uint ActorIndex;
		
		public uint ShapeIndex;
		
		public uint PairFlags;
		
		public uint Reserved;
		
		public unsafe void* ActorPointer;
		
		public unsafe void* ShapePointer;
		
		public Physics.Contacts.ContactEventType EventKind;
		
		public unsafe void Reset()
		{
			ActorIndex = default(uint);
			ShapeIndex = default(uint);
			PairFlags = default(uint);
			Reserved = default(uint);
			ActorPointer = null;
			ShapePointer = null;
			EventKind = default(Physics.Contacts.ContactEventType);
		}
	}
}
