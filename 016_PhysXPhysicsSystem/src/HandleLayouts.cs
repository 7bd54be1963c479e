// Layouts and handles of the PhysX wrapper that the tree names but did not hold.
namespace JointNativeTypes
{
	/// <summary>
	/// Native joint (pointer target only).
	/// </summary>
	struct JointHandle
	{
	}
}

namespace GeometryHandles
{
	/// <summary>
	/// Native mesh geometry (pointer target only).
	/// </summary>
	struct MeshGeometryHandle
	{
	}
}

namespace NativeJointInterop
{
	/// <summary>
	/// Native joint of a scene (pointer target only).
	/// </summary>
	struct NativeJoint
	{
	}
}

namespace MotorLayouts
{
	struct MotorData
	{
		public float VelocityTarget;
		public float MaxForce;
		public uint FreeSpin;

		public void Reset()
		{
			VelocityTarget = 0f;
			MaxForce = 0f;
			FreeSpin = 0u;
		}
	}
}

namespace JointEnums
{
	internal enum JointAxisFlag
	{
		Locked,
		Limited,
		Free
	}
}

namespace Physics.Capsules
{
	internal enum CapsuleFrame
	{
		AlongY,
		AlongZ
	}
}

namespace Physics.Contacts
{
	internal enum ContactEventType
	{
		None,
		Touch,
		Untouch
	}
}

namespace SdkAllocatorLayouts
{
	struct SdkAllocator
	{
		public System.IntPtr Native;
	}
}

namespace SdkOutputLayouts
{
	struct SdkOutputStream
	{
		public System.IntPtr Native;
	}
}

namespace PlaneShapeInterop
{
	struct PlaneShapeDescriptor
	{
		public ShapeInterop.ShapeDescriptor ShapeBase;
		public Engine.MathEx.Vec3 Normal;
		public float Distance;
	}
}

namespace MeshShapeInterop
{
	struct MeshShapeDescriptor
	{
		public ShapeInterop.ShapeDescriptor ShapeBase;
		public unsafe void* MeshData;
	}
}

namespace ContactPairLayouts
{
	struct ContactPairData
	{
		public unsafe void* Actor0;
		public unsafe void* Actor1;
		public uint Events;
	}
}

namespace RaycastLayouts
{
	struct RaycastHitData
	{
		public unsafe void* Shape;
		public Engine.MathEx.Vec3 WorldImpact;
		public Engine.MathEx.Vec3 WorldNormal;
		public float Distance;
	}
}

namespace BoundsLayouts
{
	struct BoundsData
	{
		public Engine.MathEx.Vec3 Minimum;
		public Engine.MathEx.Vec3 Maximum;
	}
}

namespace SphericalJointLayouts
{
	using System.Runtime.InteropServices;

	struct SphericalJointDescriptor
	{
		public JointLayouts.JointDescriptor JointBase;

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxSphericalJointDesc_New();
	}
}

namespace D6JointLayouts
{
	using System.Runtime.InteropServices;

	struct D6JointDescriptor
	{
		public JointLayouts.JointDescriptor JointBase;
		public Physics.Bodies.ConstraintData Swing;
		public Physics.Bodies.ConstraintData Twist;

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxD6JointDesc_New();
	}
}

namespace JointDriveLayouts
{
	struct JointDriveData
	{
		public uint DriveType;
		public float Spring;
		public float Damping;
		public float ForceLimit;
	}
}

namespace MaterialLayouts
{
	struct MaterialData
	{
		public float DynamicFriction;
		public float StaticFriction;
		public float Restitution;
	}
}

namespace SceneLayouts
{
	struct SceneDescriptor
	{
		public Engine.MathEx.Vec3 Gravity;
		public uint MaxTimestepCount;
		public float MaxTimestep;
	}
}

namespace ConvexMeshLayouts
{
	struct ConvexMeshData
	{
		public uint PointCount;
		public unsafe void* Points;
	}
}

namespace TriangleMeshLayouts
{
	struct TriangleMeshData
	{
		public uint VertexCount;
		public uint TriangleCount;
		public unsafe void* Vertices;
		public unsafe void* Triangles;
	}
}

namespace HeightFieldLayouts
{
	struct HeightFieldData
	{
		public uint RowCount;
		public uint ColumnCount;
		public unsafe void* Samples;
	}
}
