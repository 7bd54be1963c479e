/*
 * Declares managed entry points into PhysXNativeWrapper.dll as cdecl externs. They are grouped on
 * structs that carry no data: calls on a shape, on a scene's actors, on a scene's joints and on a
 * created joint. Every import takes raw pointers, so callers need an unsafe context.
 * UpdateNativeJoint uses the scene joint pair to create and release native joints.
 */
namespace NativeShapeInterop
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Native shape of an actor, and the imported functions on it from PhysXNativeWrapper.dll.
	/// </summary>
	struct NativeShape
	{
		/// <summary>
		/// The material comes back as a 16-bit index rather than an object.
		/// </summary>
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe ushort NxShape_getMaterial(NativeShape* shape);

		/// <summary>
		/// User data comes back as an untyped pointer, so the caller must know what was stored
		/// there.
		/// </summary>
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxShape_getUserData(NativeShape* shape);

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxShape_setGroup(NativeShape* shape, ushort group);

		/// <summary>
		/// Mesh data goes in and comes out as a typed MeshGeometryHandle pointer, so only pointers
		/// of that type fit.
		/// </summary>
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxShape_setMeshData(NativeShape* shape, GeometryHandles.MeshGeometryHandle* meshData);

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe GeometryHandles.MeshGeometryHandle* NxShape_getMeshData(NativeShape* shape);
	}
}

namespace SceneBindings
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Imported functions from PhysXNativeWrapper.dll: actors of a scene.
	/// </summary>
	struct NativeSceneBodies
	{
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe NativeInterop.ActorNative* NxScene_createActor(void* scene, void* actorDescriptor);

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxScene_releaseActor(void* scene, NativeInterop.ActorNative* actor);
	}
}

namespace NativeSceneInterop
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Imported functions from PhysXNativeWrapper.dll: joints of a scene.
	/// </summary>
	struct NativeSceneJoints
	{
		/// <summary>
		/// Creation takes the scene and the descriptor as untyped pointers and returns a typed
		/// joint pointer. UpdateNativeJoint keeps that pointer and later passes it back to
		/// NxScene_releaseJoint with the same scene.
		/// </summary>
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe NativeJointInterop.NativeJoint* NxScene_createJoint(void* scene, void* jointDescriptor);

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxScene_releaseJoint(void* scene, NativeJointInterop.NativeJoint* joint);
	}
}

namespace NativeFunctions
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Imported functions from PhysXNativeWrapper.dll: a created joint.
	/// </summary>
	struct JointNative
	{
		/// <summary>
		/// The anchor is written through an out Vec3, so Vec3's managed layout has to match the
		/// native vector.
		/// </summary>
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxJoint_getGlobalAnchor(void* joint, out Engine.MathEx.Vec3 anchor);

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe App.Enums.Direction.DirectionKind NxJoint_getState(void* joint);

		/// <summary>
		/// Sets the force and torque break limits in one call. Here the joint is an untyped
		/// pointer, unlike the typed joint pointers of the scene calls.
		/// </summary>
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxJoint_setBreakable(void* joint, float maxForce, float maxTorque);
	}
}
