// Plain stand-in for the NeoAxis engine: the engine side of physics. Bodies with box shapes and casts against
// the axis-aligned bounds of those shapes; nothing is simulated (a physics plug-in derives PhysicsWorld for that).
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.MathEx;

namespace Engine.PhysicsSystem
{
	public enum ContactGroup { Collision = 0, CastOnlyStaticGeometry = 4, NoContactWithNoCastObstacleDynamicObject = 3 }

	public enum ForceType { Local, Global, LocalTorque, GlobalTorque, LocalAtLocalPos, LocalAtGlobalPos, GlobalAtLocalPos, GlobalAtGlobalPos }

	public class Shape
	{
		int contactGroup;

		internal Shape( Body body, int bodyIndex )
		{
			Body = body;
			BodyIndex = bodyIndex;
			Rotation = Quat.Identity;
			Density = 1;
			Hardness = .5f;
			StaticFriction = 1;
			DynamicFriction = 1;
		}

		internal Body Body { get; private set; }
		public int BodyIndex { get; private set; }
		/// <summary>Position and rotation relative to the body.</summary>
		public Vec3 Position { get; set; }
		public Quat Rotation { get; set; }
		public float Density { get; set; }
		public float Hardness { get; set; }
		public float StaticFriction { get; set; }
		public float DynamicFriction { get; set; }
		public float Bounciness { get; set; }
		public virtual float Volume { get { return 0; } }

		public int ContactGroup
		{
			get { return contactGroup; }
			set { contactGroup = value; Body.ShapeSetContactGroup( this ); }
		}

		internal virtual Bounds GetLocalBounds() { return new Bounds( Vec3.Zero ); }

		public Bounds GetGlobalBounds()
		{
			Bounds local = GetLocalBounds();
			Vec3[] points = new Vec3[ 8 ];
			local.ToPoints( ref points );
			Bounds bounds = new Bounds( Body.Position + Body.Rotation * ( Position + Rotation * points[ 0 ] ) );
			foreach( Vec3 p in points )
				bounds.Add( Body.Position + Body.Rotation * ( Position + Rotation * p ) );
			return bounds;
		}
	}

	public class BoxShape : Shape
	{
		internal BoxShape( Body body, int bodyIndex ) : base( body, bodyIndex ) { Dimensions = new Vec3( 1, 1, 1 ); }
		public Vec3 Dimensions { get; set; }
		public override float Volume { get { return Dimensions.X * Dimensions.Y * Dimensions.Z; } }
		internal override Bounds GetLocalBounds() { return new Bounds( Dimensions * -.5f, Dimensions * .5f ); }
	}

	public class PhysicsModel
	{
		internal PhysicsModel( params Body[] bodies ) { Bodies = bodies; }
		public Body[] Bodies { get; private set; }
	}

	public struct RayCastResult
	{
		public Shape Shape { get; internal set; }
		public Vec3 Position { get; internal set; }
		internal float Distance;
	}

	public class Body
	{
		Vec3 position, linearVelocity, angularVelocity;
		Quat rotation = Quat.Identity;
		float linearDamping, angularDamping;
		bool sleeping, pushedToWorld;
		Shape[] shapes = new Shape[ 0 ];

		protected internal Body() { }

		public Shape[] Shapes { get { return shapes; } }
		public bool Static { get; set; }
		public Vec3 Position { get { return position; } set { position = value; OnSetPosition(); } }
		public Quat Rotation { get { return rotation; } set { rotation = value; OnSetRotation(); } }
		public Vec3 LinearVelocity { get { return linearVelocity; } set { linearVelocity = value; OnSetLinearVelocity(); } }
		public Vec3 AngularVelocity { get { return angularVelocity; } set { angularVelocity = value; OnSetAngularVelocity(); } }
		public float LinearDamping { get { return linearDamping; } set { linearDamping = value; OnSetLinearDamping(); } }
		public float AngularDamping { get { return angularDamping; } set { angularDamping = value; OnSetAngularDamping(); } }
		public bool Sleeping { get { return sleeping; } set { sleeping = value; OnSetSleeping(); } }
		public virtual float Sleepiness { get; set; }

		public virtual bool PushedToWorld
		{
			get { return pushedToWorld; }
			set
			{
				if( pushedToWorld == value )
					return;
				pushedToWorld = value;
				if( value )
					PhysicsWorld.Instance.bodies.Add( this );
				else
					PhysicsWorld.Instance.bodies.Remove( this );
			}
		}

		/// <summary>Host: creates a box shape on the body.</summary>
		public BoxShape CreateBoxShape()
		{
			BoxShape shape = new BoxShape( this, shapes.Length );
			shapes = shapes.Concat( new Shape[] { shape } ).ToArray();
			return shape;
		}

		/// <summary>Host: a force on the body.</summary>
		public void AddForce( ForceType type, Vec3 force, Vec3 point ) { ApplyForce( type, ref force, ref point ); }

		public virtual Mat3 GetInertiaTensor() { return Mat3.Identity; }
		public virtual void ClearForces() { }
		protected virtual void ApplyForce( ForceType type, ref Vec3 force, ref Vec3 point ) { }

		/// <summary>The physics library gives back its simulation result.</summary>
		protected void SetDataFromLibrary( ref Vec3 position, ref Quat rotation, ref Vec3 linearVelocity, ref Vec3 angularVelocity, bool sleeping )
		{
			this.position = position;
			this.rotation = rotation;
			this.linearVelocity = linearVelocity;
			this.angularVelocity = angularVelocity;
			this.sleeping = sleeping;
		}

		protected virtual void OnSetPosition() { }
		protected virtual void OnSetRotation() { }
		protected virtual void OnSetLinearVelocity() { }
		protected virtual void OnSetAngularVelocity() { }
		protected virtual void OnSetLinearDamping() { }
		protected virtual void OnSetAngularDamping() { }
		protected virtual void OnSetSleeping() { }
		protected virtual void OnShapeSetContactGroup( Shape shape ) { }
		internal void ShapeSetContactGroup( Shape shape ) { OnShapeSetContactGroup( shape ); }
	}

	public abstract class Joint
	{
		public abstract class RotationAxis
		{
			protected RotationAxis() { }
			public abstract void SetDesiredVelocity( Radian velocity, float maxTorque );
			public abstract void SetDesiredAngle( Radian angle, float maxTorque, float tolerance );
			public abstract Radian Angle { get; }
			public abstract Radian Velocity { get; }
		}

		float breakMaxForce, breakMaxTorque;
		bool broken;

		protected Joint( Body body1, Body body2 ) { Body1 = body1; Body2 = body2; }

		public Body Body1 { get; private set; }
		public Body Body2 { get; private set; }
		public virtual bool PushedToWorld { get; set; }
		public float BreakMaxForce { get { return breakMaxForce; } set { breakMaxForce = value; OnSetBreakProperties(); } }
		public float BreakMaxTorque { get { return breakMaxTorque; } set { breakMaxTorque = value; OnSetBreakProperties(); } }
		public bool Broken { get { return broken; } set { broken = value; OnSetBroken(); } }

		/// <summary>Host: asks the library whether the joint broke; a broken joint is set broken.</summary>
		public bool UpdateBreakState()
		{
			if( !broken && OnUpdateBreakState() )
				Broken = true;
			return broken;
		}

		public abstract bool IsStability();
		protected abstract void OnSetBroken();
		protected abstract bool OnUpdateBreakState();
		protected virtual void OnSetBreakProperties() { }
	}

	public abstract class BallJoint : Joint
	{
		protected BallJoint( Body body1, Body body2, RotationAxis axis1, RotationAxis axis2, RotationAxis axis3 )
			: base( body1, body2 )
		{
			Axis1 = axis1;
			Axis2 = axis2;
			Axis3 = axis3;
		}

		public RotationAxis Axis1 { get; private set; }
		public RotationAxis Axis2 { get; private set; }
		public RotationAxis Axis3 { get; private set; }
		public Vec3 Anchor { get; set; }
		public Vec3 Axis { get; set; }
		public Vec3 Normal { get; set; }

		protected void SetDataFromLibrary( ref Vec3 anchor, ref Vec3 axis, ref Vec3 normal ) { Anchor = anchor; Axis = axis; Normal = normal; }
	}

	public abstract class UniversalJoint : Joint
	{
		protected UniversalJoint( Body body1, Body body2, RotationAxis axis1, RotationAxis axis2 )
			: base( body1, body2 )
		{
			Axis1 = axis1;
			Axis2 = axis2;
		}

		public RotationAxis Axis1 { get; private set; }
		public RotationAxis Axis2 { get; private set; }
		public Vec3 Anchor { get; set; }
		public Vec3 Axis1Direction { get; set; }
		public Vec3 Axis2Direction { get; set; }

		protected void SetDataFromLibrary( ref Vec3 anchor, ref Vec3 axis1Direction, ref Vec3 axis2Direction )
		{
			Anchor = anchor;
			Axis1Direction = axis1Direction;
			Axis2Direction = axis2Direction;
		}
	}

	/// <summary>The physics world: bodies pushed to it, and casts against their shapes' bounds.</summary>
	public class PhysicsWorld
	{
		internal List<Body> bodies = new List<Body>();

		public PhysicsWorld() { Instance = this; }

		public static PhysicsWorld Instance { get; private set; }
		public bool EnableCollisionEvents { get; set; }
		/// <summary>The bodies pushed to the world.</summary>
		public Body[] Bodies { get { return bodies.ToArray(); } }

		/// <summary>Creates a body of this world's kind.</summary>
		public virtual Body CreateBody() { return new Body(); }

		public virtual void Simulate( float delta ) { }

		IEnumerable<Shape> CastShapes( int contactGroup )
		{
			return bodies.Where( b => b.Static || contactGroup != (int)ContactGroup.CastOnlyStaticGeometry ).SelectMany( b => b.Shapes );
		}

		public Body[] VolumeCast( Bounds bounds, int contactGroup )
		{
			return CastShapes( contactGroup ).Where( s => s.GetGlobalBounds().Intersects( bounds ) ).Select( s => s.Body ).Distinct().ToArray();
		}

		/// <summary>Every surface of the shapes' bounds that the ray crosses, nearest first.</summary>
		public RayCastResult[] RayCastPiercing( Ray ray, int contactGroup )
		{
			var results = new List<RayCastResult>();
			foreach( Shape shape in CastShapes( contactGroup ) )
			{
				float enter, leave;
				if( !shape.GetGlobalBounds().RayIntersection( ray, out enter, out leave ) )
					continue;
				foreach( float t in enter == leave ? new[] { enter } : new[] { enter, leave } )
					results.Add( new RayCastResult { Shape = shape, Position = ray.Origin + ray.Direction * t, Distance = t } );
			}
			return results.OrderBy( r => r.Distance ).ToArray();
		}

		public RayCastResult RayCast( Ray ray, int contactGroup )
		{
			return RayCastPiercing( ray, contactGroup ).FirstOrDefault();
		}
	}
}
