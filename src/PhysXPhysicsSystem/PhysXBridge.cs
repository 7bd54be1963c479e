/*
 * Binds an engine physics body to a native PhysX actor. The native actor exists only while the
 * body is pushed to the world: it is created when PushedToWorld turns true and destroyed when it
 * turns false. While the actor exists, each property setter (position, rotation, velocities,
 * damping, sleep state, contact group) forwards its new value to the native actor. SyncFromNative
 * copies the simulated state back into the body. Position and rotation setters also raise the
 * shared context's needPhysicsSimulation flag when the body has moved noticeably.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.PhysicsSystem;
using Engine.MathEx;
using NativeInterop;
using PhysXSdkInterop;
using ShapeInterop;
using ActorDescInterop;
using TransformLayouts;
using App.Enums.Token;

namespace PhysXBridge
{
	internal partial class PhysXBody : Body
	{
		/// <summary>
		/// Null whenever the body is not in the world; every native call below checks it first.
		/// </summary>
		internal unsafe ActorNative* nativeBody;

		/// <summary>
		/// Native shape pointers, indexed like Shapes and by Shape.BodyIndex; individual entries
		/// may be null and are skipped.
		/// </summary>
		internal IntPtr[] nativeShapes;

		/// <summary>
		/// Mesh geometries whose reference counts this body holds; DestroyNativeBody decrements
		/// each one.
		/// </summary>
		PhysicsRuntime.PhysicsContext.MeshGeometry[] shapesMeshGeometries;

		//joints attached to the body
		List<IntPtr>		jointBodies;

		internal Vec3 lastPosition;
		internal Quat lastRotation;

		static List<int> shapeIndexBuffer = new List<int>();
		static bool sharedFlag;

		// Sleepiness

		public override float Sleepiness
		{
			get { return base.Sleepiness; }
			set
			{
				// The base value is always stored, but it reaches the native actor only for a
				// non-static body already in the world.
				base.Sleepiness = value;
				
				if( PushedToWorld && !Static )
					ApplySleepinessToNative();
			}
		}

		/// <summary>
		/// Derives the native sleep thresholds from Sleepiness: with 0.5 the linear threshold is
		/// 0.2, the angular threshold is 0.1, and the energy threshold is 0.5^8 * 2 = 0.0078125.
		/// </summary>
		public unsafe void ApplySleepinessToNative()
		{
			if( nativeBody == null )
				return;

			float linearScale = .4f;
			ActorNative.NxActor_setSleepLinearVelocity( nativeBody, Sleepiness * linearScale );

			float angularScale = .2f;
			ActorNative.NxActor_setSleepAngularVelocity( nativeBody, Sleepiness * angularScale );
			ActorNative.NxActor_setSleepEnergyThreshold( nativeBody, MathFunctions.Pow( Sleepiness, 8.0f ) * 2f ) ;
		}

		public PhysXBody()
		{
		}

		public override bool PushedToWorld
		{
			get { return base.PushedToWorld; }
			set
			{
				// Returning on an unchanged value means the native body is created or destroyed
				// only on a real transition.
				if( PushedToWorld == value )
					return;
				base.PushedToWorld = value;

				if( value )
					CreateNativeBody();
				else
					DestroyNativeBody();
			}
		}

		/// <summary>
		/// Copies pose and velocities from the actor, but skips the work when both the native actor
		/// and the managed body are asleep.
		/// </summary>
		public unsafe void SyncFromNative()
		{
			if( nativeBody == null )
				return;

			bool sleeping = ActorNative.NxActor_isSleeping( nativeBody );

			if( !sleeping || !Sleeping )
			{
				Vec3 pos; ActorNative.NxActor_getGlobalPosition( nativeBody, out pos );
				Quat rot; ActorNative.NxActor_getGlobalOrientationQuat( nativeBody, out rot );
				Vec3 lvel; ActorNative.NxActor_getLinearVelocity( nativeBody, out lvel );
				Vec3 avel; ActorNative.NxActor_getAngularVelocity( nativeBody, out avel );

				SetDataFromLibrary( ref pos, ref rot, ref lvel, ref avel, sleeping );
			}
		}

		public override unsafe Mat3 GetInertiaTensor()
		{
			// Static bodies report identity, and dynamic bodies without a native actor report
			// zero.
			if( Static )
				return Mat3.Identity;

			if( nativeBody == null )
				return Mat3.Zero;

			Mat3 tensor;
			ActorNative.NxActor_getGlobalInertiaTensor( nativeBody, out tensor );

			// The native matrix is transposed only when the SDK reports ready, matching the same
			// conditional transpose in SetupGeomData.
			if( PhysXSdk.IsReady )
				tensor.Transpose();
			
			return tensor;
		}

		public override void ClearForces()
		{
			base.ClearForces();
		}

		protected unsafe override void OnSetLinearDamping()
		{
			if( nativeBody != null )
				ActorNative.NxActor_setLinearDamping( nativeBody, LinearDamping );
		}

		protected unsafe override void OnSetAngularDamping()
		{
			if( nativeBody != null )
				ActorNative.NxActor_setAngularDamping( nativeBody, AngularDamping );
		}

		protected unsafe override void OnSetPosition()
		{
			base.OnSetPosition();

			if( nativeBody != null )
			{
				Vec3 pos = Position;
				ActorNative.NxActor_setGlobalPosition( nativeBody, ref pos );

				// Checked only while no simulation is pending: a move from lastPosition larger
				// than the context's epsilon requests one.
				if( !PhysicsRuntime.PhysicsContext.GetInstance().needPhysicsSimulation )
				{
					float epsilon = PhysicsRuntime.PhysicsContext.GetInstance().sleepAfterTimeMinimalDifference;
					if( !pos.Equals( lastPosition, epsilon ) )
						PhysicsRuntime.PhysicsContext.GetInstance().needPhysicsSimulation = true;
				}
			}
		}

		protected unsafe override void OnSetRotation()
		{
			base.OnSetRotation();
			if( nativeBody != null )
			{
				Quat rot = Rotation;
				ActorNative.NxActor_setGlobalOrientationQuat( nativeBody, ref rot );

				if( !PhysicsRuntime.PhysicsContext.GetInstance().needPhysicsSimulation )
				{
					// Same rule as for position, but measured as the angle between the new
					// rotation and lastRotation.
					Radian angle = Quat.GetAngle( rot, lastRotation );
					Radian minimalDifference = PhysicsRuntime.PhysicsContext.GetInstance().sleepAfterTimeMinimalAngleDifference;
					if( angle > minimalDifference )
						PhysicsRuntime.PhysicsContext.GetInstance().needPhysicsSimulation = true;
				}
			}
		}

		protected unsafe override void OnSetLinearVelocity()
		{
			// Static bodies never receive velocities.
			if( !Static && nativeBody != null )
			{
				Vec3 v = LinearVelocity;
				ActorNative.NxActor_setLinearVelocity( nativeBody, ref v );
			}
		}

		protected unsafe override void OnSetAngularVelocity()
		{
			if( !Static && nativeBody != null )
			{
				Vec3 v = AngularVelocity;
				ActorNative.NxActor_setAngularVelocity( nativeBody, ref v );
			}
		}

		protected unsafe override void OnSetSleeping()
		{
			if( Static || nativeBody == null )
				return;

			// Going to sleep clears accumulated forces and zeroes both velocities after the native
			// putToSleep call; waking only calls the native wakeUp.
			if( Sleeping )
			{
				ClearForces();

				if( !Static )
					ActorNative.NxActor_putToSleep( nativeBody );

				LinearVelocity = Vec3.Zero;
				AngularVelocity = Vec3.Zero;
			}
			else
			{
				ActorNative.NxActor_wakeUp( nativeBody, PhysXSdk.DefaultSkinWidth );
			}
		}

		/// <summary>
		/// Fills a native shape descriptor from an engine shape: a local pose built from the
		/// shape's rotation matrix and position, the contact group as a ushort, and a material
		/// looked up by hardness, frictions and bounciness.
		/// </summary>
		static unsafe void SetupGeomData( Shape shape, ShapeDescriptor* geomData )
		{
			Transform transform = new Transform();
			shape.Rotation.ToMat3( out transform.Rotation );
			if( PhysXSdk.IsReady )
				transform.Rotation.Transpose();
			transform.Position = shape.Position;

			geomData->LocalPose			= transform;
			geomData->GroupId			= (ushort)shape.ContactGroup;
			geomData->Density			= 0;
			geomData->RestOffset		= shape.Volume * shape.Density;
			geomData->Flags				= PhysicsRuntime.PhysicsContext.GetInstance().GetMaterialByHardness(
				shape.Hardness, shape.StaticFriction, shape.DynamicFriction, shape.Bounciness );
		}

		/// <summary>
		/// Deletes every shape descriptor held by the actor descriptor first, then the actor
		/// descriptor that holds them.
		/// </summary>
		unsafe void DestroyGeomDatas( ActorDescNative* geomDatas )
		{
			int count = (int)ActorDescNative.NxActorDesc_shapes_size( geomDatas );
			for( int n = 0; n < count; n++ )
				ShapeDescriptor.NxShapeDesc_Delete( ActorDescNative.NxActorDesc_shapes_getItem( geomDatas, n ) );
			ActorDescNative.NxActorDesc_Delete( geomDatas );
		}

		/// <summary>
		/// Teardown order: unregister materials, detach and release mesh geometries, drop geometry
		/// reference counts, remove shape numbers, release the actor, then release attached joints.
		/// </summary>
		protected internal unsafe void DestroyNativeBody()
		{
			if( nativeBody != null )
			{
				PhysicsRuntime.PhysicsContext physicsSystem = PhysicsRuntime.PhysicsContext.GetInstance();

				foreach( IntPtr ptr in nativeShapes )
				{
					NativeShapeInterop.NativeShape* shape = (NativeShapeInterop.NativeShape*)ptr.ToPointer();
					if( shape != null )
					{
						ushort materialIndex = NativeShapeInterop.NativeShape.NxShape_getMaterial( shape );
						// Material index 0 is never unregistered.
						if( materialIndex != 0 )
							physicsSystem.UnregisterMaterial( materialIndex );
					}
				}

				UnsetShapeMeshGeometries();

				if( shapesMeshGeometries != null )
				{
					for( int n = 0; n < shapesMeshGeometries.Length; n++ )
					{
						PhysicsRuntime.PhysicsContext.MeshGeometry meshGeometry = shapesMeshGeometries[ n ];
						if( meshGeometry != null )
						{
							meshGeometry.referenceCount--;
							// A count below zero means a release without a matching acquire and is
							// logged as fatal.
							if( meshGeometry.referenceCount < 0 )
								Log.Fatal( "PhysXBody: DestroyGeomDatas: Mesh geometry counter < 0" );
						}
					}
					shapesMeshGeometries = null;
				}

				foreach( IntPtr ptr in nativeShapes )
				{
					NativeShapeInterop.NativeShape* shape = (NativeShapeInterop.NativeShape*)ptr.ToPointer();
					if( shape != null )
					{
						// Each native shape's user data holds its shape number, which is removed
						// from the context's shapePushedToWorldNumber.
						int shapeNumber = (int)(IntPtr)NativeShapeInterop.NativeShape.NxShape_getUserData( shape );
						physicsSystem.shapePushedToWorldNumber.Remove( shapeNumber );
					}
				}

				nativeShapes = null;

				SceneBindings.NativeSceneBodies.NxScene_releaseActor( (void*)physicsSystem.nativeScene, nativeBody );
				nativeBody = null;

				if( jointBodies != null )
				{
					foreach( var ptr in jointBodies )
					{
						NativeJointInterop.NativeJoint* joint = (NativeJointInterop.NativeJoint*)ptr.ToPointer();
						// Joints are released from the joint scene, after the actor has been
						// released from the main scene.
						NativeSceneInterop.NativeSceneJoints.NxScene_releaseJoint( (void*)physicsSystem.nativeJointScene, joint );
					}
					jointBodies = null;
				}
			}
		}

		/// <summary>
		/// Wakes the actor before every force so the force is not applied to a sleeping body; the
		/// point argument is used only by the four positional variants.
		/// </summary>
		protected override unsafe void ApplyForce( ForceType type, ref Vec3 force, ref Vec3 point )
		{
			if( nativeBody == null )
				return;

			//force: wakeUp
			ActorNative.NxActor_wakeUp( nativeBody, PhysXSdk.DefaultSkinWidth );

			switch( type )
			{
			case ForceType.Local:
				ActorNative.NxActor_addLocalForce( nativeBody, ref force, TokenKind.EndOfFile, true );
				break;
			case ForceType.Global:
				ActorNative.NxActor_addForce( nativeBody, ref force, TokenKind.EndOfFile, true );
				break;
			case ForceType.LocalTorque:
				ActorNative.NxActor_addLocalTorque( nativeBody, ref force, TokenKind.EndOfFile, true );
				break;
			case ForceType.GlobalTorque:
				ActorNative.NxActor_addTorque( nativeBody, ref force, TokenKind.EndOfFile, true );
				break;
			case ForceType.LocalAtLocalPos:
				ActorNative.NxActor_addLocalForceAtLocalPos( nativeBody, ref force, ref point,
					TokenKind.EndOfFile, true );
				break;
			case ForceType.LocalAtGlobalPos:
				ActorNative.NxActor_addLocalForceAtPos( nativeBody, ref force, ref point,
					TokenKind.EndOfFile, true );
				break;
			case ForceType.GlobalAtLocalPos:
				ActorNative.NxActor_addForceAtLocalPos( nativeBody, ref force, ref point,
					TokenKind.EndOfFile, true );
				break;
			case ForceType.GlobalAtGlobalPos:
				ActorNative.NxActor_addForceAtPos( nativeBody, ref force, ref point,
					TokenKind.EndOfFile, true );
				break;
			}
		}

		protected override unsafe void OnShapeSetContactGroup( Shape shape)
		{
			base.OnShapeSetContactGroup( shape );

			if( nativeBody != null )
			{
				// The native shape is found through the shape's BodyIndex, so that index must be
				// valid in nativeShapes.
				NativeShapeInterop.NativeShape* nativeShape = (NativeShapeInterop.NativeShape*)( nativeShapes[ shape.BodyIndex ].ToPointer() );
				if( nativeShape != null )
					NativeShapeInterop.NativeShape.NxShape_setGroup( nativeShape, (ushort)shape.ContactGroup );
			}
		}

		/// <summary>
		/// Attaches a mesh geometry handle to each existing native shape for which the context
		/// returns one; nativeShapes must be at least as long as Shapes.
		/// </summary>
		unsafe void SetShapeMeshGeometries()
		{
			for( int shapeN = 0; shapeN < Shapes.Length; shapeN++ )
			{
				NativeShapeInterop.NativeShape* shape = (NativeShapeInterop.NativeShape*)nativeShapes[ shapeN ].ToPointer();
				if( shape == null )
					continue;

				Shape nShape = Shapes[ shapeN ];
				GeometryHandles.MeshGeometryHandle* meshGeometry = PhysicsRuntime.PhysicsContext.GetInstance().GetMeshGeometryBy( nShape );
				if( meshGeometry != null )
				{
					NativeShapeInterop.NativeShape.NxShape_setMeshData( shape, meshGeometry );
				}
			}
		}

		/// <summary>
		/// Detaches mesh data only where a shape has some, and releases the matching geometry in
		/// the context for that shape.
		/// </summary>
		unsafe void UnsetShapeMeshGeometries()
		{
			for( int shapeN = 0; shapeN < Shapes.Length; shapeN++ )
			{
				NativeShapeInterop.NativeShape* shape = (NativeShapeInterop.NativeShape*)nativeShapes[shapeN].ToPointer();
				if( shape == null )
					continue;

				if( NativeShapeInterop.NativeShape.NxShape_getMeshData( shape ) != null )
				{
					Shape lshape = Shapes[ shapeN ];
					NativeShapeInterop.NativeShape.NxShape_setMeshData( shape, null );
					PhysicsRuntime.PhysicsContext.GetInstance().ReleaseMeshGeometry( lshape );
				}
			}
		}
	}
}
