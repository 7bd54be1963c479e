/*
 * Holds the editable, serialized settings for a grid path find system as a map object type. Each
 * setting pairs a private field, saved under the name given in FieldSerialize, with a public
 * property whose DefaultValue matches the field's initializer.
 */
using System.ComponentModel;
using Engine.EntitySystem;
using Engine.Utils;
using Engine.MapSystem;
using Engine.MathEx;

namespace Engine
{
	/// <summary>
	/// Defines a grid path find system.
	/// </summary>
	public class GridPathFindSystemType : MapGeneralObjectType
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GridPathFindSystemType"/> class.
		/// </summary>
		public GridPathFindSystemType()
		{
			// Sets two flags inherited from the base type: one unique entity instance, and an
			// empty name allowed.
			base.UniqueEntityInstance = true;
			base.AllowEmptyName = true;
		}
		static GridPathFindSystemType()
		{
		}

		[DefaultValue( 1.0f ), FieldSerialize( "fieldSize" )]
		float fieldSize = 1;
		[DefaultValue( 1.0f )]
		public float FieldSize
		{
			get { return fieldSize; }
			set { fieldSize = value; }
		}

		/// <summary>
		/// Hidden from the property grid and kept apart from fieldSize; the FieldSize setter does
		/// not touch it, so it stays 0 until internal code assigns it.
		/// </summary>
		[Browsable( false )]
		internal float InverseFieldSize
		{
			get { return inverseFieldSize; }
			set { inverseFieldSize = value; }
		}
		float inverseFieldSize;

		[DefaultValue( true ), FieldSerialize( "smooth" )]
		bool smooth = true;
		[DefaultValue( true )]
		public bool Smooth
		{
			get { return smooth; }
			set { smooth = value; }
		}

		[DefaultValue( 1000 ), FieldSerialize( "maxFieldsDistance" )]
		int maxFieldsDistance = 1000;
		[DefaultValue( 1000 )]
		public int MaxFieldsDistance
		{
			get { return maxFieldsDistance; }
			set { maxFieldsDistance = value; }
		}

		[DefaultValue( 3.5f ), FieldSerialize( "maxMotionHeight" )]
		float maxMotionHeight = 3.5f;
		[DefaultValue( 3.5f )]
		public float MaxMotionHeight
		{
			get { return maxMotionHeight; }
			set { maxMotionHeight = value; }
		}

		/// <summary>
		/// Degree is not a primitive type, so this default is given as the type plus the string
		/// "30.0f" for conversion.
		/// </summary>
		[DefaultValue( typeof( Degree ), "30.0f" )]
		[FieldSerialize( "maxMotionSlope" )]
		Degree maxMotionSlope = new Degree( 30 );
		[DefaultValue( 30.0f )]
		public Degree MaxMotionSlope
		{
			get { return maxMotionSlope; }
			set { maxMotionSlope = value; }
		}
	}
}
