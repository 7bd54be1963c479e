/*
 * Adds map-editor UI for a heightmap terrain: an "Edit" button that sends an "Edit" custom message
 * for the terrain, and a collection editor for its layer list. When the layer dialog opens, it
 * copies each layer's fields into a clone list and records the original layer objects. On close,
 * an OK whose list differs from the clone clears undo history, marks the map modified and reports
 * whether the layer objects changed; otherwise each layer's fields are copied back from the clone.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Engine;
using Engine.Utils;
using Engine.EntitySystem;
using Engine.MapSystem;
using Engine.Renderer;

using Engine.MathEx;
using Engine.FileSystem;
using Engine.SoundSystem;
using Engine.UISystem;

using Engine.MapEditor;
using Engine.UIEditor;

#endregion

namespace Engine.MapSystem.Editor
{
	public class HeightmapTerrainExtendedFunctionalityDescriptor
		: MapGeneralObjectExtendedFunctionalityDescriptor
	{
		public HeightmapTerrainExtendedFunctionalityDescriptor( Control parentControl, object owner )
			: base( parentControl, owner )
		{
			Button button = new Button();
			parentControl.Controls.Add( button );
			button.Location = new Point( 8, 8 );
			button.Size = new Size( 75, 23 );
			button.Text = "Edit";
			button.UseVisualStyleBackColor = true;
			button.Click += new EventHandler( OnButton_Click );
		}

		void OnButton_Click( object sender, EventArgs e )
		{
			MapEditorInterface.Instance.SendCustomMessage( (HeightmapTerrain)Owner, "Edit" );
		}
	}

	public class HeightmapTerrainLayerCollectionEditor
		: CollectionEditor
	{
		HeightmapTerrain.LayerList listClone;
		List<HeightmapTerrain.Layer> layerChecksum;

		public HeightmapTerrainLayerCollectionEditor()
			: base( typeof( HeightmapTerrain.LayerList ) )
		{
		}

		new HeightmapTerrain Owner
		{
			// The context instance must be an EntityCustomTypeDescriptor wrapping a
			// HeightmapTerrain, or the casts throw.
			get { return (HeightmapTerrain)( (EntityCustomTypeDescriptor)Context.Instance ).Entity; }
		}

		protected override CollectionForm CreateCollectionForm()
		{
			// The flag stays true while the dialog is open and is reset after close, whatever the
			// result.
			Owner._SetLayerCollectionEditorShow( true );

			listClone = new HeightmapTerrain.LayerList( Owner );
			foreach( HeightmapTerrain.Layer layer in Owner.Layers )
			{
				HeightmapTerrain.Layer layer2 = new HeightmapTerrain.Layer( Owner );
				// Field copies, not references, so edits made in the dialog leave the clone
				// untouched for rollback.
				layer2._CopyFieldsFrom( layer );
				listClone.Add( layer2 );
			}

			layerChecksum = new List<HeightmapTerrain.Layer>();
			foreach( HeightmapTerrain.Layer layer in Owner.Layers )
				layerChecksum.Add( layer );

			CollectionForm form = base.CreateCollectionForm();
			// Makes the accept button close the form with OK, which the FormClosed handler checks.
			form.AcceptButton.DialogResult = DialogResult.OK;
			form.FormClosed += new FormClosedEventHandler( OnCollectionForm_FormClosed );
			return form;
		}

		protected override object CreateInstance( Type itemType )
		{
			HeightmapTerrain owner = (HeightmapTerrain)( (EntityCustomTypeDescriptor)Context.Instance ).Entity;

			HeightmapTerrain.Layer layer = new HeightmapTerrain.Layer( owner );
			// Picks the smallest positive integer not already used as a name in the terrain's
			// layers, e.g. with layers "1" and "3" the new one is "2".
			int index = 1;
			while( true )
			{
				//Set unique name
				string name = index.ToString();

				bool sameNameExists = owner.Layers.Exists( delegate( HeightmapTerrain.Layer l )
					{
						return l.Name == name;
					} );
				if( sameNameExists )
				{
					index++;
					continue;
				}
				layer.Name = name;

				return layer;
			}
		}

		void OnCollectionForm_FormClosed( object sender, FormClosedEventArgs e )
		{
			if( ( (Form)sender ).DialogResult == DialogResult.OK && !Owner.Layers.Equals( listClone ) )
			{
				UndoSystem.Instance.Clear();
				MapEditorInterface.Instance.SetMapModified();
				Owner._AfterLayerCollectionEditorUpdate( IsModified() );
			}
			else
			{
				//rollback changes

				System.Diagnostics.Trace.Assert( Owner.Layers.Count == listClone.Count );
				// Restores by index, relying on the same count as asserted above.
				for( int n = 0; n < Owner.Layers.Count; n++ )
					Owner.Layers[ n ]._CopyFieldsFrom( listClone[ n ] );
			}

			Owner._SetLayerCollectionEditorShow( false );
		}

		bool IsModified()
		{
			if( Owner.Layers.Count != layerChecksum.Count )
				return true;

			for( int n = 0; n < Owner.Layers.Count; n++ )
			{
				// Compares object references, so this catches added, removed or reordered layers
				// but not field edits.
				if( Owner.Layers[ n ] != layerChecksum[ n ] )
					return true;
			}

			return false;
		}
	}
}
