/*
 * Builds an editor-mode world with one map and a heightmap terrain that has two texture layers,
 * then shows the terrain in a form. A property grid over the terrain's entity descriptor fills the
 * window, and the terrain's extended functionality descriptor gets a 40-pixel panel at the top.
 * When the form closes, the custom messages sent to the map editor and the terrain's layers are
 * printed, with a note when the map was marked modified.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Engine.EntitySystem;
using Engine.MapEditor;
using Engine.MapSystem;
using Engine.MapSystem.Editor;

namespace HeightmapTerrainEditor
{
	/// <summary>The map editor's part for the terrain add-on: a terrain, its descriptor panel and a property grid over it.</summary>
	public static class Program
	{
		public static HeightmapTerrain CreateTerrain()
		{
			EntitySystemWorld.Instance.WorldCreate( WorldSimulationType.Editor, (WorldType)EntityTypes.Instance.GetByName( "World" ) );
			Map map = (Map)Entities.Instance.Create( "Map", World.Instance );
			map.PostCreate();
			HeightmapTerrain terrain = (HeightmapTerrain)Entities.Instance.Create( "HeightmapTerrain", map );
			// Each layer takes its base texture from Textures/ under its own name, for example
			// Textures/Rock.dds, with a base scale of 10, and is added before PostCreate.
			foreach( string name in new[] { "Grass", "Rock" } )
				terrain.Layers.Add( new HeightmapTerrain.Layer( terrain ) { Name = name, BaseMap = "Textures/" + name + ".dds", BaseScale = 10 } );
			terrain.PostCreate();
			return terrain;
		}

		[STAThread]
		static void Main()
		{
			HeightmapTerrain terrain = CreateTerrain();
			Form form = new Form { Text = "Heightmap terrain", Size = new Size( 420, 520 ) };
			Panel panel = new Panel { Dock = DockStyle.Top, Height = 40 };
			form.Controls.Add( new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = new EntityCustomTypeDescriptor( terrain ) } );
			// The panel is added after the fill-docked grid, so WinForms docks the panel to the
			// top first and the grid fills only the space left below it.
			form.Controls.Add( panel );
			new HeightmapTerrainExtendedFunctionalityDescriptor( panel, terrain );
			form.FormClosed += delegate
			{
				foreach( var message in MapEditorInterface.Instance.CustomMessages )
					Console.WriteLine( "Custom message to the map editor: {0} for {1}", message.Value, message.Key.Type.Name );
				Console.WriteLine( "Layers: " + string.Join( ", ", terrain.Layers ) + ( MapEditorInterface.Instance.MapModified ? " (map modified)" : "" ) );
			};
			Application.Run( form );
		}
	}
}
