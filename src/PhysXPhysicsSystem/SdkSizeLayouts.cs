/*
 * Table of enum and structure sizes in a fixed field order, used to match managed layouts against
 * the native wrapper. Nx_GetEnumAndStructureSizes fills one from the native side, and Reset fills
 * one from the managed side with four bytes per enum slot and a sizeof for each struct. Comparing
 * the two field by field shows any struct whose managed and native layouts differ. Field order is
 * the contract: inserting, removing or reordering a field shifts every later entry.
 */
namespace SdkSizeLayouts
{
	struct SdkSizeTable
	{
		/// <summary>
		/// Thirty-two unnamed enum size slots; only their position ties each one to a native enum.
		/// </summary>
		private int EnumSize01;
		
		private int EnumSize02;
		
		private int EnumSize03;
		
		private int EnumSize04;
		
		private int EnumSize05;
		
		private int EnumSize06;
		
		private int EnumSize07;
		
		private int EnumSize08;
		
		private int EnumSize09;
		
		private int EnumSize10;
		
		private int EnumSize11;
		
		private int EnumSize12;
		
		private int EnumSize13;
		
		private int EnumSize14;
		
		private int EnumSize15;
		
		private int EnumSize16;
		
		private int EnumSize17;
		
		private int EnumSize18;
		
		private int EnumSize19;
		
		private int EnumSize20;
		
		private int EnumSize21;
		
		private int EnumSize22;
		
		private int EnumSize23;
		
		private int EnumSize24;
		
		private int EnumSize25;
		
		private int EnumSize26;
		
		private int EnumSize27;
		
		private int EnumSize28;
		
		private int EnumSize29;
		
		private int EnumSize30;
		
		private int EnumSize31;
		
		private int EnumSize32;
		
		/// <summary>
		/// From here each field holds the byte size of one struct, in the order the native table
		/// uses.
		/// </summary>
		private int TransformSize;
		
		private int ShapeDescDefaultsSize;
		
		private int JointDescriptorSize;
		
		private int FixedJointDescriptorSize;
		
		private int ShapeDescriptorSize;
		
		private int BoxShapeDescriptorSize;
		
		private int SphereShapeDescriptorSize;
		
		private int CapsuleShapeDescriptorSize;
		
		private int PlaneShapeDescriptorSize;
		
		private int MeshShapeDescriptorSize;
		
		private int JointLimitDataSize;
		
		private int ContactReportDataSize;
		
		private int ContactPairDataSize;
		
		private int ActorDescriptorSize;
		
		private int RaycastHitDataSize;
		
		private int FloatVector3Size;
		
		private int BoundsDataSize;
		
		private int BodyFlagsSize;
		
		private int BodyDescriptorSize;
		
		private int JointAxisFlagSize;
		
		private int ConstraintDataSize;
		
		private int MotorDataSize;
		
		private int RevoluteJointDescriptorSize;
		
		private int SphericalJointDescriptorSize;
		
		private int Vector4DataSize;
		
		private int D6JointDescriptorSize;
		
		private int JointDriveDataSize;
		
		private int MaterialDataSize;
		
		private int SceneDescriptorSize;
		
		private int ConvexMeshDataSize;
		
		private int TriangleMeshDataSize;
		
		private int HeightFieldDataSize;
		
		/// <summary>
		/// unsafe is needed because sizeof on user-defined structs is allowed only there. Each
		/// sizeof includes padding, so adding a field to any listed struct changes its entry.
		/// </summary>
		public unsafe void Reset()
		{
			// Every enum slot is set to four bytes rather than measured.
			EnumSize01 = 4;
			EnumSize02 = 4;
			EnumSize03 = 4;
			EnumSize04 = 4;
			EnumSize05 = 4;
			EnumSize06 = 4;
			EnumSize07 = 4;
			EnumSize08 = 4;
			EnumSize09 = 4;
			EnumSize10 = 4;
			EnumSize11 = 4;
			EnumSize12 = 4;
			EnumSize13 = 4;
			EnumSize14 = 4;
			EnumSize15 = 4;
			EnumSize16 = 4;
			EnumSize17 = 4;
			EnumSize18 = 4;
			EnumSize19 = 4;
			EnumSize20 = 4;
			EnumSize21 = 4;
			EnumSize22 = 4;
			EnumSize23 = 4;
			EnumSize24 = 4;
			EnumSize25 = 4;
			EnumSize26 = 4;
			EnumSize27 = 4;
			EnumSize28 = 4;
			EnumSize29 = 4;
			EnumSize30 = 4;
			EnumSize31 = 4;
			EnumSize32 = 4;
			// Structs with pointer fields, such as ShapeDescriptor, JointDescriptor and
			// ActorDescriptor, get different sizes in 32-bit and 64-bit processes.
			TransformSize = sizeof(TransformLayouts.Transform);
			ShapeDescDefaultsSize = sizeof(Physics.Settings.ShapeDescDefaults);
			JointDescriptorSize = sizeof(JointLayouts.JointDescriptor);
			FixedJointDescriptorSize = sizeof(Physics.FixedJoints.FixedJointDescriptor);
			ShapeDescriptorSize = sizeof(ShapeInterop.ShapeDescriptor);
			// The box and capsule descriptors embed ShapeDescriptor, so their sizes grow with it.
			BoxShapeDescriptorSize = sizeof(BoxShapeInterop.BoxShapeDescriptor);
			SphereShapeDescriptorSize = sizeof(Physics.SphereShapes.SphereShapeDescriptor);
			CapsuleShapeDescriptorSize = sizeof(CapsuleInterop.CapsuleShapeDescriptor);
			PlaneShapeDescriptorSize = sizeof(PlaneShapeInterop.PlaneShapeDescriptor);
			MeshShapeDescriptorSize = sizeof(MeshShapeInterop.MeshShapeDescriptor);
			JointLimitDataSize = sizeof(JointLimitLayouts.JointLimitData);
			ContactReportDataSize = sizeof(ContactLayouts.ContactReportData);
			ContactPairDataSize = sizeof(ContactPairLayouts.ContactPairData);
			// ActorDescriptor embeds ContactReportData, so this entry includes that record's size.
			ActorDescriptorSize = sizeof(ActorLayouts.ActorDescriptor);
			RaycastHitDataSize = sizeof(RaycastLayouts.RaycastHitData);
			FloatVector3Size = sizeof(VectorLayouts.FloatVector3);
			BoundsDataSize = sizeof(BoundsLayouts.BoundsData);
			BodyFlagsSize = sizeof(BodyFlagLayouts.BodyFlags);
			BodyDescriptorSize = sizeof(Physics.Descriptors.BodyDescriptor);
			// JointAxisFlag is measured with sizeof like the structs, so its underlying type
			// decides this entry.
			JointAxisFlagSize = sizeof(JointEnums.JointAxisFlag);
			ConstraintDataSize = sizeof(Physics.Bodies.ConstraintData);
			MotorDataSize = sizeof(MotorLayouts.MotorData);
			// RevoluteJointDescriptor embeds JointDescriptor, so any change to the base also
			// changes this entry.
			RevoluteJointDescriptorSize = sizeof(RevoluteJointLayouts.RevoluteJointDescriptor);
			SphericalJointDescriptorSize = sizeof(SphericalJointLayouts.SphericalJointDescriptor);
			Vector4DataSize = sizeof(Vector4Layouts.Vector4Data);
			D6JointDescriptorSize = sizeof(D6JointLayouts.D6JointDescriptor);
			JointDriveDataSize = sizeof(JointDriveLayouts.JointDriveData);
			MaterialDataSize = sizeof(MaterialLayouts.MaterialData);
			SceneDescriptorSize = sizeof(SceneLayouts.SceneDescriptor);
			ConvexMeshDataSize = sizeof(ConvexMeshLayouts.ConvexMeshData);
			TriangleMeshDataSize = sizeof(TriangleMeshLayouts.TriangleMeshData);
			HeightFieldDataSize = sizeof(HeightFieldLayouts.HeightFieldData);
		}
	}
}
