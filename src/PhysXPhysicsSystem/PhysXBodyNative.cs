/*
 * Builds the native PhysX actor for a body from its managed state. It fills an actor descriptor
 * with one box shape descriptor per shape, each tagged with a number registered in the shared
 * PhysicsContext. Non-static bodies also get velocities and damping. The scene then creates the
 * actor from the descriptor and the shape descriptors are freed. The actor's shape handles are
 * cached, a mesh geometry slot is allocated for each of them, and the sleep state and last synced
 * pose are set.
 */
using System;
using Engine.PhysicsSystem;
using Engine.MathEx;
using NativeInterop;
using PhysXSdkInterop;
using ShapeInterop;
using ActorDescInterop;
using TransformLayouts;

namespace PhysXBridge
{
	internal partial class PhysXBody
	{
		/// <summary>
		/// Creates the native actor of the body in the scene: its shapes, pose, damping, velocities,
		/// sleep state, shape numbers and mesh data.
		/// </summary>
		unsafe void CreateNativeBody()
		{
			PhysicsRuntime.PhysicsContext physicsSystem = PhysicsRuntime.PhysicsContext.GetInstance();

			void* actorDesc = ActorDescNative.NxActorDesc_New();

			foreach( Shape shape in Shapes )
			{
				BoxShapeInterop.BoxShapeDescriptor* geomData = (BoxShapeInterop.BoxShapeDescriptor*)BoxShapeInterop.BoxShapeDescriptor.NxBoxShapeDesc_New();
				SetupGeomData( shape, &geomData->ShapeBase );
				// Every shape is treated as a box; the cast throws InvalidCastException for a
				// shape that is not a BoxShape.
				geomData->Dimensions = ( (BoxShape)shape ).Dimensions;
				// The registered number becomes the native shape's user data, which is the key of
				// PhysicsContext.shapePushedToWorldNumber, so a native shape can be mapped back to
				// its Shape.
				geomData->ShapeBase.UserData = (void*)physicsSystem.RegisterShape( shape );
				ActorDescNative.NxActorDesc_shapes_pushBack( actorDesc, geomData );
			}

			// A static body gets no body descriptor or density, so only its shapes and pose go to
			// the scene.
			if( !Static )
			{
				Physics.Descriptors.BodyDescriptor bodyDesc;
				Physics.Descriptors.BodyDescriptor.SetDefaults( &bodyDesc );
				bodyDesc.LinearVelocity = LinearVelocity;
				bodyDesc.AngularVelocity = AngularVelocity;
				bodyDesc.LinearDamping = LinearDamping;
				bodyDesc.AngularDamping = AngularDamping;
				ActorDescNative.NxActorDesc_setBody( actorDesc, &bodyDesc );
				ActorDescNative.NxActorDesc_setDensity( actorDesc, 1 );
			}

			Transform pose = new Transform();
			Rotation.ToMat3( out pose.Rotation );
			// The rotation matrix is transposed only while PhysXSdk.IsReady; otherwise it is
			// passed as ToMat3 produced it.
			if( PhysXSdk.IsReady )
				pose.Rotation.Transpose();
			pose.Position = Position;
			ActorDescNative.NxActorDesc_setGlobalPose( actorDesc, ref pose );

			nativeBody = SceneBindings.NativeSceneBodies.NxScene_createActor( (void*)physicsSystem.nativeScene, actorDesc );
			// The shape descriptors are freed right after creation; nothing below reads actorDesc
			// again.
			DestroyGeomDatas( (ActorDescNative*)actorDesc );

			void** shapes = ActorNative.NxActor_getShapes( nativeBody );
			// The array is sized from the count the actor reports, so nativeShapes[n] follows the
			// actor's own shape order.
			nativeShapes = new IntPtr[ ActorNative.NxActor_getNbShapes( nativeBody ) ];
			for( int n = 0; n < nativeShapes.Length; n++ )
				nativeShapes[ n ] = (IntPtr)shapes[ n ];

			// One mesh geometry slot per native shape, so this must come after nativeShapes is
			// filled and before SetShapeMeshGeometries.
			shapesMeshGeometries = new PhysicsRuntime.PhysicsContext.MeshGeometry[ nativeShapes.Length ];
			SetShapeMeshGeometries();

			if( !Static )
			{
				// Sleep settings and putToSleep need the created actor, so they come after
				// createActor, and only for dynamic bodies.
				ApplySleepinessToNative();
				if( Sleeping )
					ActorNative.NxActor_putToSleep( nativeBody );
			}

			// The pose just sent to the scene is recorded as the last known one.
			lastPosition = Position;
			lastRotation = Rotation;
		}
	}
}
