/*
 * Holds the PhysX world: the constructor creates the SDK and one scene, which also serves as the
 * joint scene. It stores itself in a static field that bodies and joints read through GetInstance.
 * Bodies register each shape to get a number used as native user data. They also request materials
 * keyed by hardness, frictions and bounciness, which are shared and reference counted. Simulate
 * steps the scene and then copies native state back into the PhysX bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Engine;
using Engine.MathEx;
using Engine.PhysicsSystem;
using PhysXSdkInterop;

namespace PhysicsRuntime
{
	/// <summary>
	/// Struct which hold imported functions from PhysXNativeWrapper.dll: the scene and its materials.
	/// </summary>
	struct SceneNative
	{
		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxPhysicsSDK_createScene(void* sdk);

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxScene_simulate(void* scene, float elapsedTime);

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* NxScene_createMaterial(void* scene, float restitution, float staticFriction, float dynamicFriction);

		[DllImport("PhysXNativeWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void NxScene_releaseMaterial(void* scene, void* material);
	}

	/// <summary>
	/// The PhysX physics world: creates the PhysX bodies and joints, the SDK and its scene, keeps the
	/// materials, mesh geometries and shape numbers of the bodies, and simulates through the scene.
	/// </summary>
	public class PhysicsContext : PhysicsWorld
	{
		/// <summary>
		/// Mesh geometry of a shape with a native handle; ReleaseMeshGeometry drops the entry only
		/// once referenceCount is zero or below.
		/// </summary>
		public class MeshGeometry
		{
			public int referenceCount;
			internal IntPtr handle;
		}

		/// <summary>
		/// A shared native material; index is what callers keep, and UnregisterMaterial finds the
		/// material by it.
		/// </summary>
		class Material
		{
			public IntPtr native;
			public ushort index;
			public int referenceCount;
		}

		/// <summary>
		/// Set by the constructor, so the last PhysicsContext created is the one GetInstance
		/// returns.
		/// </summary>
		static PhysicsContext instance;

		internal IntPtr nativeSdk;
		internal IntPtr nativeScene;
		internal IntPtr nativeJointScene;
		internal bool needPhysicsSimulation;
		internal float sleepAfterTimeMinimalDifference = .0001f;
		internal Radian sleepAfterTimeMinimalAngleDifference = .0001f;

		//shapes pushed to the world by number (the number is the native shape's user data)
		internal Dictionary<int, Shape> shapePushedToWorldNumber = new Dictionary<int, Shape>();
		/// <summary>
		/// Starts at 0 and is incremented before use, so the first shape gets 1 and numbers are not
		/// reused, which keeps the Dictionary.Add in RegisterShape from meeting a duplicate key.
		/// </summary>
		int lastShapeNumber;

		//one native material for equal hardness and frictions
		Dictionary<Tuple<float, float, float, float>, Material> materials = new Dictionary<Tuple<float, float, float, float>, Material>();

		//mesh geometries of the mesh shapes
		Dictionary<Shape, MeshGeometry> meshGeometries = new Dictionary<Shape, MeshGeometry>();

		public unsafe PhysicsContext()
		{
			// Set before the SDK is created, so GetInstance returns this context even when
			// creation fails below.
			instance = this;

			Physics.Settings.ShapeDescDefaults descriptor = new Physics.Settings.ShapeDescDefaults();
			descriptor.SetDefaults();
			PhysXNativeWrapper.NxSDKCreateError error;
			nativeSdk = (IntPtr)PhysXSdk.Nx_CreatePhysicsSDK( new SdkAllocatorLayouts.SdkAllocator(),
				new SdkOutputLayouts.SdkOutputStream(), ref descriptor, out error );
			// On failure the fatal error is logged and construction ends with nativeScene still
			// IntPtr.Zero.
			if( nativeSdk == IntPtr.Zero )
			{
				Log.Fatal( "PhysicsContext: Nx_CreatePhysicsSDK failed: " + error );
				return;
			}

			nativeScene = (IntPtr)SceneNative.NxPhysicsSDK_createScene( (void*)nativeSdk );
			// Joints use the same native scene as bodies.
			nativeJointScene = nativeScene;
		}

		internal static PhysicsContext GetInstance()
		{
			return instance;
		}

		public override Body CreateBody()
		{
			return new PhysXBridge.PhysXBody();
		}

		public BallJoint CreateBallJoint( Body body1, Body body2 )
		{
			return new BallJointBindings.PhysXBallJoint( body1, body2 );
		}

		public UniversalJoint CreateUniversalJoint( Body body1, Body body2 )
		{
			return new Physics.Joints.PhysXUniversalJoint( body1, body2 );
		}

		public override unsafe void Simulate( float delta )
		{
			// The scene is stepped first and bodies are synced after it; bodies that are not
			// PhysXBody are skipped by OfType.
			SceneNative.NxScene_simulate( (void*)nativeScene, delta );

			foreach( PhysXBridge.PhysXBody body in Bodies.OfType<PhysXBridge.PhysXBody>() )
				body.SyncFromNative();

			needPhysicsSimulation = false;
		}

		internal int RegisterShape( Shape shape )
		{
			lastShapeNumber++;
			shapePushedToWorldNumber.Add( lastShapeNumber, shape );
			return lastShapeNumber;
		}

		internal unsafe ushort GetMaterialByHardness( float hardness, float staticFriction, float dynamicFriction, float bounciness )
		{
			// The key compares the four floats exactly, so 0.5 and 0.50001 give two native
			// materials; hardness is part of the key only and is not passed to the native
			// material.
			var key = Tuple.Create( hardness, staticFriction, dynamicFriction, bounciness );
			Material material;
			if( !materials.TryGetValue( key, out material ) )
			{
				material = new Material();
				material.native = (IntPtr)SceneNative.NxScene_createMaterial( (void*)nativeScene, bounciness, staticFriction, dynamicFriction );
				material.index = MaterialInterop.MaterialNative.NxMaterial_getMaterialIndex( (void*)material.native );
				materials.Add( key, material );
			}
			// Counted on every call, the first included, so the count equals the number of callers
			// holding the index.
			material.referenceCount++;
			return material.index;
		}

		internal unsafe void UnregisterMaterial( ushort materialIndex )
		{
			// Linear search by index; for an unknown index FirstOrDefault gives a pair with a null
			// Value and the call does nothing.
			var pair = materials.FirstOrDefault( p => p.Value.index == materialIndex );
			if( pair.Value == null )
				return;

			pair.Value.referenceCount--;
			// Example: two bodies with equal values raise the count to 2; the first unregister
			// leaves 1, and the second reaches 0, releases the native material and drops the key.
			if( pair.Value.referenceCount == 0 )
			{
				SceneNative.NxScene_releaseMaterial( (void*)nativeScene, (void*)pair.Value.native );
				materials.Remove( pair.Key );
			}
		}

		internal unsafe GeometryHandles.MeshGeometryHandle* GetMeshGeometryBy( Shape shape )
		{
			MeshGeometry meshGeometry;
			// A shape with no stored geometry gives a null pointer.
			if( !meshGeometries.TryGetValue( shape, out meshGeometry ) )
				return null;
			return (GeometryHandles.MeshGeometryHandle*)meshGeometry.handle;
		}

		internal void ReleaseMeshGeometry( Shape shape )
		{
			MeshGeometry meshGeometry;
			// Only the dictionary entry is removed here; the handle is not passed to any native
			// release call.
			if( meshGeometries.TryGetValue( shape, out meshGeometry ) && meshGeometry.referenceCount <= 0 )
				meshGeometries.Remove( shape );
		}
	}
}
