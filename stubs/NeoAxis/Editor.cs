// Plain stand-in for the NeoAxis engine: the heightmap terrain and the map editor's side of an add-on.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Engine.EntitySystem;

namespace Engine.EntitySystem
{
	/// <summary>An entity as the map editor's property grid sees it: the entity's properties, owned by this descriptor.</summary>
	public class EntityCustomTypeDescriptor : CustomTypeDescriptor
	{
		class EntityProperty : PropertyDescriptor
		{
			PropertyDescriptor inner;
			public EntityProperty( PropertyDescriptor inner ) : base( inner ) { this.inner = inner; }
			static object Owner( object component ) { return ( (EntityCustomTypeDescriptor)component ).Entity; }
			public override Type ComponentType { get { return typeof( EntityCustomTypeDescriptor ); } }
			public override bool IsReadOnly { get { return inner.IsReadOnly; } }
			public override Type PropertyType { get { return inner.PropertyType; } }
			public override bool CanResetValue( object component ) { return inner.CanResetValue( Owner( component ) ); }
			public override object GetValue( object component ) { return inner.GetValue( Owner( component ) ); }
			public override void ResetValue( object component ) { inner.ResetValue( Owner( component ) ); }
			public override void SetValue( object component, object value ) { inner.SetValue( Owner( component ), value ); }
			public override bool ShouldSerializeValue( object component ) { return inner.ShouldSerializeValue( Owner( component ) ); }
		}

		public EntityCustomTypeDescriptor( Entity entity ) : base( TypeDescriptor.GetProvider( entity ).GetTypeDescriptor( entity ) ) { Entity = entity; }

		public Entity Entity { get; private set; }

		public override PropertyDescriptorCollection GetProperties( Attribute[] attributes )
		{
			return new PropertyDescriptorCollection( base.GetProperties( attributes ).Cast<PropertyDescriptor>().Select( p => new EntityProperty( p ) ).ToArray() );
		}

		public override PropertyDescriptorCollection GetProperties() { return GetProperties( null ); }
		public override object GetPropertyOwner( PropertyDescriptor pd ) { return this; }
	}
}

namespace Engine.MapSystem
{
	public class HeightmapTerrain : MapGeneralObject
	{
		public class Layer
		{
			public Layer( HeightmapTerrain owner ) { }
			public string Name { get; set; }
			public string BaseMap { get; set; }
			public float BaseScale { get; set; }
			public void _CopyFieldsFrom( Layer source ) { Name = source.Name; BaseMap = source.BaseMap; BaseScale = source.BaseScale; }
			public override string ToString() { return Name; }
		}

		public class LayerList : List<Layer>
		{
			public LayerList( HeightmapTerrain owner ) { }
		}

		public HeightmapTerrain() { Layers = new LayerList( this ); }

		[Editor( "Engine.MapSystem.Editor.HeightmapTerrainLayerCollectionEditor, HeightmapTerrain.Editor", "System.Drawing.Design.UITypeEditor, System.Drawing" )]
		public LayerList Layers { get; private set; }
		[Browsable( false )]
		public bool LayerCollectionEditorShown { get; private set; }
		/// <summary>What the last layer update was told: whether the layers changed.</summary>
		[Browsable( false )]
		public bool? LastLayersUpdateModified { get; private set; }

		public void _SetLayerCollectionEditorShow( bool show ) { LayerCollectionEditorShown = show; }
		public void _AfterLayerCollectionEditorUpdate( bool modified ) { LastLayersUpdateModified = modified; }
	}
}

namespace Engine.MapEditor
{
	/// <summary>The map editor, as an add-on sees it: custom messages and "map modified" are kept.</summary>
	public class MapEditorInterface
	{
		static readonly MapEditorInterface instance = new MapEditorInterface();
		public static MapEditorInterface Instance { get { return instance; } }
		public readonly List<KeyValuePair<Entity, string>> CustomMessages = new List<KeyValuePair<Entity, string>>();
		public bool MapModified { get; set; }
		public void SendCustomMessage( Entity entity, string message ) { CustomMessages.Add( new KeyValuePair<Entity, string>( entity, message ) ); }
		public void SetMapModified() { MapModified = true; }
	}
}

namespace Engine.Utils
{
	public class UndoSystem
	{
		static readonly UndoSystem instance = new UndoSystem();
		public static UndoSystem Instance { get { return instance; } }
		public readonly List<object> Actions = new List<object>();
		public void Clear() { Actions.Clear(); }
	}
}
