/*
 * Plain stand-in for PhysXNativeWrapper.dll, NVIDIA PhysX behind the engine maker's wrapper, which cannot be
 * had. It implements only the functions the PhysX plug-in (016) calls. Descriptors are zeroed blocks laid
 * out like the plug-in's managed structures; actors keep their pose, velocities, damping, sleep state and
 * their shapes' group, material, user data and mesh data; forces and torques change the velocities at the
 * next step (unit mass); a step moves the awake dynamic actors by their velocities; joints keep anchor,
 * axes and break limits, and break when a force or torque on one of their actors exceeds the limit.
 */
#include <math.h>
#include <stdlib.h>
#include <string.h>

#define MAX_SHAPES 64
#define DESCRIPTOR_SIZE 512
#define JOINT_SIMULATING 1
#define JOINT_BROKEN 2

typedef struct { float x, y, z; } Vec3;
typedef struct { float x, y, z, w; } Quat;
typedef struct { float m[ 9 ]; } Mat3; /* column-major, as the plug-in hands it */
typedef struct { Mat3 rotation; Vec3 position; } Transform;

/* managed layouts: ShapeInterop.ShapeDescriptor, BoxShapeInterop.BoxShapeDescriptor, Physics.Descriptors.BodyDescriptor, JointLayouts.JointDescriptor */
typedef struct
{
	void *vtable; int kind; Transform localPose; int material;
	unsigned short group, flags; void *skinData; float density, restOffset, margin;
	void *userData, *name; unsigned int collisionFlags[ 4 ];
} ShapeDesc;
typedef struct { ShapeDesc base; Vec3 dimensions; } BoxShapeDesc;
typedef struct
{
	Transform bodyFlags; Vec3 linearVelocity; float sleepAngularVelocity; Vec3 angularVelocity, centerOfMassOffset;
	float sleepEnergyThreshold, linearDamping, skinWidth, contactReportThreshold, angularDamping;
} BodyDesc;
typedef struct
{
	void *vtable; unsigned int kind; void *body0, *body1;
	Vec3 anchor, axis, normal, secondAxis, localAnchor, localAxis;
} JointDesc;

typedef struct { int hasBody; BodyDesc body; float density; Transform pose; int shapeCount; ShapeDesc *shapes[ MAX_SHAPES ]; } ActorDesc;

typedef struct Actor Actor;
typedef struct { Actor *actor; unsigned short group, material; void *userData, *meshData; Vec3 dimensions; } Shape;
struct Actor
{
	int dynamic, sleeping, shapeCount;
	Vec3 position, linearVelocity, angularVelocity, force, torque;
	Quat orientation;
	float linearDamping, angularDamping, sleepLinearVelocity, sleepAngularVelocity, sleepEnergyThreshold;
	Shape *shapes[ MAX_SHAPES ];
	Actor *next;
};
typedef struct Joint { Actor *actor0, *actor1; Vec3 localAnchor, axis, normal; float maxForce, maxTorque; int state; struct Joint *next; } Joint;
typedef struct { unsigned short index; float restitution, staticFriction, dynamicFriction; } Material;
typedef struct { Actor *actors; Joint *joints; unsigned short lastMaterial; } Scene;
typedef struct { int sceneCount; } Sdk;

static Vec3 add( Vec3 a, Vec3 b ) { Vec3 r = { a.x + b.x, a.y + b.y, a.z + b.z }; return r; }
static Vec3 sub( Vec3 a, Vec3 b ) { Vec3 r = { a.x - b.x, a.y - b.y, a.z - b.z }; return r; }
static Vec3 scale( Vec3 a, float s ) { Vec3 r = { a.x * s, a.y * s, a.z * s }; return r; }
static Vec3 cross( Vec3 a, Vec3 b ) { Vec3 r = { a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x }; return r; }
static float length( Vec3 a ) { return sqrtf( a.x * a.x + a.y * a.y + a.z * a.z ); }

static Vec3 rotate( Quat q, Vec3 v )
{
	Vec3 u = { q.x, q.y, q.z };
	Vec3 t = scale( cross( u, v ), 2 );
	return add( add( v, scale( t, q.w ) ), cross( u, t ) );
}

static Quat conjugate( Quat q ) { Quat r = { -q.x, -q.y, -q.z, q.w }; return r; }

static Quat fromMatrix( const Mat3 *r )
{
#define R( i, j ) r->m[ ( j ) * 3 + ( i ) ]
	Quat q;
	float trace = R( 0, 0 ) + R( 1, 1 ) + R( 2, 2 );
	if( trace > 0 )
	{
		float s = sqrtf( trace + 1 ) * 2;
		q.w = s / 4; q.x = ( R( 2, 1 ) - R( 1, 2 ) ) / s; q.y = ( R( 0, 2 ) - R( 2, 0 ) ) / s; q.z = ( R( 1, 0 ) - R( 0, 1 ) ) / s;
	}
	else if( R( 0, 0 ) > R( 1, 1 ) && R( 0, 0 ) > R( 2, 2 ) )
	{
		float s = sqrtf( 1 + R( 0, 0 ) - R( 1, 1 ) - R( 2, 2 ) ) * 2;
		q.w = ( R( 2, 1 ) - R( 1, 2 ) ) / s; q.x = s / 4; q.y = ( R( 0, 1 ) + R( 1, 0 ) ) / s; q.z = ( R( 0, 2 ) + R( 2, 0 ) ) / s;
	}
	else if( R( 1, 1 ) > R( 2, 2 ) )
	{
		float s = sqrtf( 1 + R( 1, 1 ) - R( 0, 0 ) - R( 2, 2 ) ) * 2;
		q.w = ( R( 0, 2 ) - R( 2, 0 ) ) / s; q.x = ( R( 0, 1 ) + R( 1, 0 ) ) / s; q.y = s / 4; q.z = ( R( 1, 2 ) + R( 2, 1 ) ) / s;
	}
	else
	{
		float s = sqrtf( 1 + R( 2, 2 ) - R( 0, 0 ) - R( 1, 1 ) ) * 2;
		q.w = ( R( 1, 0 ) - R( 0, 1 ) ) / s; q.x = ( R( 0, 2 ) + R( 2, 0 ) ) / s; q.y = ( R( 1, 2 ) + R( 2, 1 ) ) / s; q.z = s / 4;
	}
#undef R
	return q;
}

/* SDK, scene, materials */

void *Nx_CreatePhysicsSDK( void *allocator, void *outputStream, void *descriptor, int *error )
{
	*error = 0;
	return calloc( 1, sizeof( Sdk ) );
}

void *NxPhysicsSDK_createScene( Sdk *sdk ) { sdk->sceneCount++; return calloc( 1, sizeof( Scene ) ); }

void *NxScene_createMaterial( Scene *scene, float restitution, float staticFriction, float dynamicFriction )
{
	Material *material = calloc( 1, sizeof( Material ) );
	material->index = ++scene->lastMaterial;
	material->restitution = restitution;
	material->staticFriction = staticFriction;
	material->dynamicFriction = dynamicFriction;
	return material;
}

void NxScene_releaseMaterial( Scene *scene, Material *material ) { free( material ); }
unsigned short NxMaterial_getMaterialIndex( Material *material ) { return material->index; }

/* descriptors */

void *NxActorDesc_New( void ) { return calloc( 1, sizeof( ActorDesc ) ); }
void NxActorDesc_Delete( ActorDesc *desc ) { free( desc ); }
void NxActorDesc_setBody( ActorDesc *desc, BodyDesc *body ) { desc->hasBody = 1; desc->body = *body; }
void NxActorDesc_setDensity( ActorDesc *desc, float density ) { desc->density = density; }
void NxActorDesc_shapes_pushBack( ActorDesc *desc, ShapeDesc *shape ) { if( desc->shapeCount < MAX_SHAPES ) desc->shapes[ desc->shapeCount++ ] = shape; }
unsigned int NxActorDesc_shapes_size( ActorDesc *desc ) { return desc->shapeCount; }
void *NxActorDesc_shapes_getItem( ActorDesc *desc, int index ) { return desc->shapes[ index ]; }
void NxActorDesc_setGlobalPose( ActorDesc *desc, Transform *pose ) { desc->pose = *pose; }
void *NxBoxShapeDesc_New( void ) { return calloc( 1, DESCRIPTOR_SIZE ); }
void NxShapeDesc_Delete( void *desc ) { free( desc ); }
void *NxSphericalJointDesc_New( void ) { return calloc( 1, DESCRIPTOR_SIZE ); }
void *NxD6JointDesc_New( void ) { return calloc( 1, DESCRIPTOR_SIZE ); }
void NxJointDesc_Delete( void *desc ) { free( desc ); }
void NxJointDesc_setGlobalAnchor( JointDesc *desc, Vec3 *anchor ) { desc->anchor = *anchor; }
void NxJointDesc_setGlobalAxis( JointDesc *desc, Vec3 *axis ) { desc->axis = *axis; }

/* actors */

Actor *NxScene_createActor( Scene *scene, ActorDesc *desc )
{
	Actor *actor = calloc( 1, sizeof( Actor ) );
	int n;
	actor->position = desc->pose.position;
	actor->orientation = fromMatrix( &desc->pose.rotation );
	if( desc->hasBody )
	{
		actor->dynamic = 1;
		actor->linearVelocity = desc->body.linearVelocity;
		actor->angularVelocity = desc->body.angularVelocity;
		actor->linearDamping = desc->body.linearDamping;
		actor->angularDamping = desc->body.angularDamping;
	}
	for( n = 0; n < desc->shapeCount; n++ )
	{
		Shape *shape = calloc( 1, sizeof( Shape ) );
		shape->actor = actor;
		shape->group = desc->shapes[ n ]->group;
		shape->material = desc->shapes[ n ]->flags;
		shape->userData = desc->shapes[ n ]->userData;
		shape->dimensions = ( (BoxShapeDesc *)desc->shapes[ n ] )->dimensions;
		actor->shapes[ actor->shapeCount++ ] = shape;
	}
	actor->next = scene->actors;
	scene->actors = actor;
	return actor;
}

void NxScene_releaseActor( Scene *scene, Actor *actor )
{
	Actor **link;
	int n;
	for( link = &scene->actors; *link != NULL; link = &( *link )->next )
		if( *link == actor )
		{
			*link = actor->next;
			break;
		}
	for( n = 0; n < actor->shapeCount; n++ )
		free( actor->shapes[ n ] );
	free( actor );
}

unsigned int NxActor_getNbShapes( Actor *actor ) { return actor->shapeCount; }
void **NxActor_getShapes( Actor *actor ) { return (void **)actor->shapes; }
void NxActor_setSleepLinearVelocity( Actor *actor, float value ) { actor->sleepLinearVelocity = value; }
void NxActor_setSleepAngularVelocity( Actor *actor, float value ) { actor->sleepAngularVelocity = value; }
void NxActor_setSleepEnergyThreshold( Actor *actor, float value ) { actor->sleepEnergyThreshold = value; }
unsigned char NxActor_isSleeping( Actor *actor ) { return (unsigned char)actor->sleeping; }
void NxActor_getGlobalPosition( Actor *actor, Vec3 *result ) { *result = actor->position; }
void NxActor_getGlobalOrientationQuat( Actor *actor, Quat *result ) { *result = actor->orientation; }
void NxActor_getLinearVelocity( Actor *actor, Vec3 *result ) { *result = actor->linearVelocity; }
void NxActor_getAngularVelocity( Actor *actor, Vec3 *result ) { *result = actor->angularVelocity; }
void NxActor_setLinearDamping( Actor *actor, float value ) { actor->linearDamping = value; }
void NxActor_setAngularDamping( Actor *actor, float value ) { actor->angularDamping = value; }
void NxActor_setGlobalPosition( Actor *actor, Vec3 *value ) { actor->position = *value; }
void NxActor_setGlobalOrientationQuat( Actor *actor, Quat *value ) { actor->orientation = *value; }
void NxActor_setLinearVelocity( Actor *actor, Vec3 *value ) { actor->linearVelocity = *value; }
void NxActor_setAngularVelocity( Actor *actor, Vec3 *value ) { actor->angularVelocity = *value; }
void NxActor_wakeUp( Actor *actor, float wakeCounter ) { actor->sleeping = 0; }

void NxActor_putToSleep( Actor *actor )
{
	static const Vec3 zero = { 0, 0, 0 };
	actor->sleeping = 1;
	actor->linearVelocity = actor->angularVelocity = actor->force = actor->torque = zero;
}

/* unit mass: the inertia of a unit-mass box for the first shape, in world axes */
void NxActor_getGlobalInertiaTensor( Actor *actor, Mat3 *result )
{
	Vec3 d = actor->shapeCount != 0 ? actor->shapes[ 0 ]->dimensions : ( Vec3 ){ 1, 1, 1 };
	float local[ 3 ] = { ( d.y * d.y + d.z * d.z ) / 12, ( d.x * d.x + d.z * d.z ) / 12, ( d.x * d.x + d.y * d.y ) / 12 };
	Vec3 axes[ 3 ] = { rotate( actor->orientation, ( Vec3 ){ 1, 0, 0 } ), rotate( actor->orientation, ( Vec3 ){ 0, 1, 0 } ),
		rotate( actor->orientation, ( Vec3 ){ 0, 0, 1 } ) };
	int i, j, k;
	for( i = 0; i < 3; i++ )
		for( j = 0; j < 3; j++ )
		{
			float sum = 0;
			for( k = 0; k < 3; k++ )
				sum += ( &axes[ k ].x )[ i ] * local[ k ] * ( &axes[ k ].x )[ j ];
			result->m[ j * 3 + i ] = sum;
		}
}

static void addForceAt( Actor *actor, Vec3 force, Vec3 position )
{
	actor->force = add( actor->force, force );
	actor->torque = add( actor->torque, cross( sub( position, actor->position ), force ) );
}

void NxActor_addForce( Actor *a, Vec3 *f, int mode, unsigned char wake ) { a->force = add( a->force, *f ); }
void NxActor_addLocalForce( Actor *a, Vec3 *f, int mode, unsigned char wake ) { a->force = add( a->force, rotate( a->orientation, *f ) ); }
void NxActor_addTorque( Actor *a, Vec3 *t, int mode, unsigned char wake ) { a->torque = add( a->torque, *t ); }
void NxActor_addLocalTorque( Actor *a, Vec3 *t, int mode, unsigned char wake ) { a->torque = add( a->torque, rotate( a->orientation, *t ) ); }
void NxActor_addForceAtPos( Actor *a, Vec3 *f, Vec3 *p, int mode, unsigned char wake ) { addForceAt( a, *f, *p ); }
void NxActor_addForceAtLocalPos( Actor *a, Vec3 *f, Vec3 *p, int mode, unsigned char wake )
{
	addForceAt( a, *f, add( a->position, rotate( a->orientation, *p ) ) );
}
void NxActor_addLocalForceAtPos( Actor *a, Vec3 *f, Vec3 *p, int mode, unsigned char wake ) { addForceAt( a, rotate( a->orientation, *f ), *p ); }
void NxActor_addLocalForceAtLocalPos( Actor *a, Vec3 *f, Vec3 *p, int mode, unsigned char wake )
{
	addForceAt( a, rotate( a->orientation, *f ), add( a->position, rotate( a->orientation, *p ) ) );
}

/* shapes */

unsigned short NxShape_getMaterial( Shape *shape ) { return shape->material; }
void *NxShape_getUserData( Shape *shape ) { return shape->userData; }
void NxShape_setGroup( Shape *shape, unsigned short group ) { shape->group = group; }
void NxShape_setMeshData( Shape *shape, void *meshData ) { shape->meshData = meshData; }
void *NxShape_getMeshData( Shape *shape ) { return shape->meshData; }

/* joints */

Joint *NxScene_createJoint( Scene *scene, JointDesc *desc )
{
	Joint *joint = calloc( 1, sizeof( Joint ) );
	joint->actor0 = desc->body0;
	joint->actor1 = desc->body1;
	joint->localAnchor = rotate( conjugate( joint->actor0->orientation ), sub( desc->anchor, joint->actor0->position ) );
	joint->axis = desc->axis;
	joint->normal = desc->normal;
	joint->maxForce = joint->maxTorque = 3.402823466e+38f;
	joint->state = JOINT_SIMULATING;
	joint->next = scene->joints;
	scene->joints = joint;
	return joint;
}

void NxScene_releaseJoint( Scene *scene, Joint *joint )
{
	Joint **link;
	for( link = &scene->joints; *link != NULL; link = &( *link )->next )
		if( *link == joint )
		{
			*link = joint->next;
			break;
		}
	free( joint );
}

void NxJoint_getGlobalAnchor( Joint *joint, Vec3 *result )
{
	*result = add( joint->actor0->position, rotate( joint->actor0->orientation, joint->localAnchor ) );
}

int NxJoint_getState( Joint *joint ) { return joint->state; }
void NxJoint_setBreakable( Joint *joint, float maxForce, float maxTorque ) { joint->maxForce = maxForce; joint->maxTorque = maxTorque; }

/* a step: joints break under too strong a force or torque, awake dynamic actors move */

void NxScene_simulate( Scene *scene, float dt )
{
	static const Vec3 zero = { 0, 0, 0 };
	Joint *joint;
	Actor *a;
	for( joint = scene->joints; joint != NULL; joint = joint->next )
		if( length( joint->actor0->force ) > joint->maxForce || length( joint->actor1->force ) > joint->maxForce ||
			length( joint->actor0->torque ) > joint->maxTorque || length( joint->actor1->torque ) > joint->maxTorque )
			joint->state = JOINT_BROKEN;

	for( a = scene->actors; a != NULL; a = a->next )
	{
		if( a->dynamic && !a->sleeping )
		{
			Quat q = a->orientation;
			Vec3 w;
			float norm;
			a->linearVelocity = scale( add( a->linearVelocity, scale( a->force, dt ) ), fmaxf( 0, 1 - a->linearDamping * dt ) );
			a->angularVelocity = scale( add( a->angularVelocity, scale( a->torque, dt ) ), fmaxf( 0, 1 - a->angularDamping * dt ) );
			a->position = add( a->position, scale( a->linearVelocity, dt ) );
			w = scale( a->angularVelocity, dt / 2 );
			q.x += w.x * a->orientation.w + w.y * a->orientation.z - w.z * a->orientation.y;
			q.y += w.y * a->orientation.w + w.z * a->orientation.x - w.x * a->orientation.z;
			q.z += w.z * a->orientation.w + w.x * a->orientation.y - w.y * a->orientation.x;
			q.w -= w.x * a->orientation.x + w.y * a->orientation.y + w.z * a->orientation.z;
			norm = sqrtf( q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w );
			a->orientation.x = q.x / norm; a->orientation.y = q.y / norm; a->orientation.z = q.z / norm; a->orientation.w = q.w / norm;
		}
		a->force = a->torque = zero;
	}
}
