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

		/// <summary>
		/// Zeroes all three fields, the same state as default(MotorData).
		/// </summary>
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
	/// <summary>
	/// With no explicit values, Locked is 0, Limited 1 and Free 2, so an unset value reads as
	/// Locked.
	/// </summary>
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
	/// <summary>
	/// None is 0, so an unset field of this type reads as None.
	/// </summary>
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
		/// <summary>
		/// Wraps a native pointer as an IntPtr; a default instance holds IntPtr.Zero.
		/// </summary>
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
	/// <summary>
	/// Has no fields, so it can only name a pointer target; managed code reads nothing through it.
	/// </summary>
	struct PlaneShapeDescriptor
	{
	}
}

namespace MeshShapeInterop
{
	struct MeshShapeDescriptor
	{
	}
}

namespace ContactPairLayouts
{
	struct ContactPairData
	{
	}
}

namespace RaycastLayouts
{
	struct RaycastHitData
	{
	}
}

namespace BoundsLayouts
{
	struct BoundsData
	{
	}
}

namespace SphericalJointLayouts
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// JointBase is the first field, so a pointer to this struct can also be read as a pointer to
	/// the common joint descriptor. UpdateNativeJoint does this with the pointer that
	/// NxSphericalJointDesc_New returns.
	/// </summary>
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

	/// <summary>
	/// Same layout as the spherical descriptor: the common joint descriptor first, with its own
	/// native constructor.
	/// </summary>
	struct D6JointDescriptor
	{
		public JointLayouts.JointDescriptor JointBase;

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxD6JointDesc_New();
	}
}

namespace JointDriveLayouts
{
	struct JointDriveData
	{
	}
}

namespace MaterialLayouts
{
	struct MaterialData
	{
	}
}

namespace SceneLayouts
{
	struct SceneDescriptor
	{
	}
}

namespace ConvexMeshLayouts
{
	struct ConvexMeshData
	{
	}
}

namespace TriangleMeshLayouts
{
	struct TriangleMeshData
	{
	}
}

namespace HeightFieldLayouts
{
	struct HeightFieldData
	{
	}
}
