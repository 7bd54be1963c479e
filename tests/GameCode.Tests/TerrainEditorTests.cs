/*
 * Exercises the map editor's terrain add-on: the Edit button of the extended-functionality
 * descriptor and the layer collection editor. The collection editor is driven the way the property
 * grid drives it, through GridContext. GridContext serves as both the type descriptor context and
 * the dialog service, and it passes each modal form to a test callback instead of showing it. Each
 * callback presses the form's buttons by their text and returns the form's DialogResult. The tests
 * then check the terrain's layers, the undo list and the modified flags.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Engine.EntitySystem;
using Engine.MapEditor;
using Engine.MapSystem;
using Engine.MapSystem.Editor;
using Engine.Utils;
using Xunit;

namespace GameCode.Tests
{
	/// <summary>The map editor's terrain add-on, under Xvfb (DISPLAY).</summary>
	public class TerrainEditorTests
	{
		/// <summary>
		/// xUnit builds a new class instance for each fact, so each test gets a fresh terrain. The
		/// asserts rely on it starting with the layers Grass and Rock, with Grass at BaseScale 10.
		/// </summary>
		readonly HeightmapTerrain terrain = HeightmapTerrainEditor.Program.CreateTerrain();

		/// <summary>What the property grid gives a collection editor: the entity's descriptor, and a dialog service.</summary>
		class GridContext : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			/// <summary>
			/// Receives each form the editor asks to show; ShowDialog returns whatever this
			/// callback returns, so the test chooses OK or Cancel.
			/// </summary>
			public Func<Form, DialogResult> Dialog;
			public object Instance { get; set; }
			public IContainer Container { get { return null; } }
			/// <summary>
			/// The descriptor is looked up on Instance at each read, so Instance must be set before
			/// the editor runs; EditLayers sets it together with Dialog.
			/// </summary>
			public PropertyDescriptor PropertyDescriptor { get { return TypeDescriptor.GetProperties( Instance )[ "Layers" ]; } }
			/// <summary>
			/// Returning true lets every change go ahead.
			/// </summary>
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			/// <summary>
			/// Only the dialog service is offered; a request for any other service gets null.
			/// </summary>
			public object GetService( Type serviceType ) { return serviceType == typeof( IWindowsFormsEditorService ) ? this : null; }
			public DialogResult ShowDialog( Form dialog ) { return Dialog( dialog ); }
			public void CloseDropDown() { }
			public void DropDownControl( Control control ) { }
		}

		/// <summary>
		/// Wraps the terrain in EntityCustomTypeDescriptor, as the grid would, and runs the editor
		/// on the live Layers list, so whatever the callback does lands on the terrain itself.
		/// </summary>
		void EditLayers( Func<Form, DialogResult> dialog )
		{
			GridContext context = new GridContext { Instance = new EntityCustomTypeDescriptor( terrain ), Dialog = dialog };
			new HeightmapTerrainLayerCollectionEditor().EditValue( context, context, terrain.Layers );
		}

		/// <summary>Presses the collection form's own buttons, in order.</summary>
		static DialogResult Press( Form form, params string[] buttons )
		{
			// Shown non-modally so its buttons can be clicked; the form's DialogResult after the
			// last click is what the editor gets from ShowDialog. Single throws if no button, or
			// more than one, has the text.
			form.Show();
			foreach( string text in buttons )
				form.Controls.OfType<Button>().Single( b => b.Text == text ).PerformClick();
			return form.DialogResult;
		}

		[Fact]
		public void N9_EditButtonSendsEditForItsTerrain()
		{
			using( Form form = new Form() )
			{
				// The form starts empty, so the Edit button clicked below is one the descriptor
				// put there.
				new HeightmapTerrainExtendedFunctionalityDescriptor( form, terrain );
				form.Show();
				form.Controls.OfType<Button>().Single( b => b.Text == "Edit" ).PerformClick();
			}

			// The last custom message must carry this terrain as key and "Edit" as value.
			Assert.Same( terrain, MapEditorInterface.Instance.CustomMessages.Last().Key );
			Assert.Equal( "Edit", MapEditorInterface.Instance.CustomMessages.Last().Value );
		}

		[Fact]
		public void NewLayersAreNamedWithTheNextFreeNumber()
		{
			// Each session adds one layer; the second one is named 2 because 1 is already taken by
			// then.
			EditLayers( form => Press( form, "Add", "OK" ) );
			EditLayers( form => Press( form, "Add", "OK" ) );

			Assert.Equal( new[] { "Grass", "Rock", "1", "2" }, terrain.Layers.Select( l => l.Name ) );
		}

		[Fact]
		public void OkAppliesTheLayers()
		{
			// Seeded so that the test can check that OK empties the undo list.
			UndoSystem.Instance.Actions.Add( "an earlier edit" );
			MapEditorInterface.Instance.MapModified = false;
			EditLayers( form =>
			{
				// Checked while the dialog is open; it must be false again once OK has been
				// pressed.
				Assert.True( terrain.LayerCollectionEditorShown );
				return Press( form, "Add", "OK" );
			} );

			Assert.Equal( new[] { "Grass", "Rock", "1" }, terrain.Layers.Select( l => l.Name ) );
			Assert.Empty( UndoSystem.Instance.Actions );
			Assert.True( MapEditorInterface.Instance.MapModified );
			Assert.True( terrain.LastLayersUpdateModified );
			Assert.False( terrain.LayerCollectionEditorShown );
		}

		[Fact]
		public void CancelRestoresTheLayersFields()
		{
			EditLayers( form =>
			{
				// The first layer is edited directly during the session; Cancel must restore both
				// fields, Grass and 10, and also drop the added layer.
				terrain.Layers[ 0 ].Name = "Sand";
				terrain.Layers[ 0 ].BaseScale = 3;
				return Press( form, "Add", "Cancel" );
			} );

			Assert.Equal( new[] { "Grass", "Rock" }, terrain.Layers.Select( l => l.Name ) );
			Assert.Equal( 10, terrain.Layers[ 0 ].BaseScale );
			// Null after Cancel, where OK leaves it true.
			Assert.Null( terrain.LastLayersUpdateModified );
		}
	}
}
