// Plain stand-in for the NeoAxis engine: GUI controls, the screen, and the .gui view reader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Engine.MathEx;
using Engine.Renderer;

namespace Engine.UISystem
{
	/// <summary>
	/// Keeps a control tree in memory with no drawing or input of its own: a host calls DoTick,
	/// DoRender, the key and mouse methods and PerformClick by hand. Screen rectangles come from
	/// Size alone, since controls here have no position or alignment, unlike NeoAxis controls.
	/// </summary>
	public class EControl
	{
		public delegate void DefaultEventDelegate( EControl sender );
		public delegate void MouseButtonDelegate( EControl sender, EMouseButtons button );
		public delegate void RenderUIDelegate( EControl sender, GuiRenderer renderer );

		public enum ScaleType { Parent }

		public struct ScaleValue
		{
			public ScaleValue( ScaleType type, Vec2 value ) : this() { Value = value; }
			public Vec2 Value { get; private set; }
		}

		public class ControlCollection : IEnumerable<EControl>
		{
			EControl owner;
			List<EControl> controls = new List<EControl>();
			internal ControlCollection( EControl owner ) { this.owner = owner; }
			public void Add( EControl control ) { control.Parent = owner; controls.Add( control ); }
			public bool Remove( EControl control ) { control.Parent = null; return controls.Remove( control ); }
			public void Clear() { foreach( EControl control in controls.ToArray() ) Remove( control ); }
			public EControl this[ string name ] { get { return controls.Find( c => c.Name == name ); } }
			public IEnumerator<EControl> GetEnumerator() { return ( (IEnumerable<EControl>)controls.ToArray() ).GetEnumerator(); }
			IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		}

		string text;

		public EControl()
		{
			Controls = new ControlCollection( this );
			Visible = true;
			Enable = true;
			Size = new ScaleValue( ScaleType.Parent, new Vec2( 1, 1 ) );
		}

		public string Name { get; set; }
		public EControl Parent { get; private set; }
		public ControlCollection Controls { get; private set; }
		public bool Visible { get; set; }
		public bool Enable { get; set; }
		/// <summary>Size in parts of the parent: a control fills its parent from the parent's left top.</summary>
		public ScaleValue Size { get; set; }
		public Vec2 MousePosition { get; private set; }
		public Texture BackTexture { get; set; }

		public string Text
		{
			get { return text; }
			set
			{
				if( text == value )
					return;
				text = value;
				if( TextChange != null )
					TextChange( this );
			}
		}

		public event DefaultEventDelegate TextChange;
		public event MouseButtonDelegate MouseDown;
		public event MouseButtonDelegate MouseUp;
		public event RenderUIDelegate RenderUI;

		public void SetShouldDetach() { if( Parent != null ) Parent.Controls.Remove( this ); }

		public Rect GetScreenRectangle()
		{
			Rect parent = Parent != null ? Parent.GetScreenRectangle() : new Rect( 0, 0, 1, 1 );
			return new Rect( parent.Minimum, parent.Minimum + new Vec2( parent.Size.X * Size.Value.X, parent.Size.Y * Size.Value.Y ) );
		}

		public Vec2 LocalToScreen( Vec2 v )
		{
			Rect r = GetScreenRectangle();
			return r.Minimum + new Vec2( v.X * r.Size.X, v.Y * r.Size.Y );
		}

		public Rect LocalToScreen( Rect rect ) { return new Rect( LocalToScreen( rect.Minimum ), LocalToScreen( rect.Maximum ) ); }

		protected virtual void OnTick( float delta ) { foreach( EControl c in Controls ) c.OnTick( delta ); }
		protected virtual void OnRender() { foreach( EControl c in Controls ) c.OnRender(); }
		protected virtual bool OnKeyDown( KeyEvent e ) { return Controls.Reverse().Any( c => c.OnKeyDown( e ) ); }
		protected virtual bool OnKeyUp( KeyEvent e ) { return Controls.Reverse().Any( c => c.OnKeyUp( e ) ); }

		internal void DoTick( float delta ) { OnTick( delta ); }
		internal void DoRender() { OnRender(); }
		internal bool DoKeyDown( KeyEvent e ) { return OnKeyDown( e ); }
		internal bool DoKeyUp( KeyEvent e ) { return OnKeyUp( e ); }

		internal void DoRenderUI( GuiRenderer renderer )
		{
			if( RenderUI != null )
				RenderUI( this, renderer );
			foreach( EControl c in Controls )
				c.DoRenderUI( renderer );
		}

		/// <summary>Host: a mouse button pressed or released at a position in the control (0..1).</summary>
		public void DoMouseDown( EMouseButtons button, Vec2 position )
		{
			MousePosition = position;
			if( MouseDown != null )
				MouseDown( this, button );
		}

		public void DoMouseUp( EMouseButtons button, Vec2 position )
		{
			MousePosition = position;
			if( MouseUp != null )
				MouseUp( this, button );
		}
	}

	public class EButton : EControl
	{
		public delegate void ClickDelegate( EButton sender );
		public event ClickDelegate Click;

		/// <summary>Host: the button is pressed.</summary>
		public void PerformClick() { if( Enable && Click != null ) Click( this ); }
	}

	public class ECheckBox : EControl
	{
		public delegate void CheckedChangeDelegate( ECheckBox sender );
		bool isChecked;
		public event CheckedChangeDelegate CheckedChange;

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if( isChecked == value )
					return;
				isChecked = value;
				if( CheckedChange != null )
					CheckedChange( this );
			}
		}
	}

	public class EComboBox : EControl
	{
		public delegate void SelectedIndexChangeDelegate( EComboBox sender );

		class ItemCollection : Collection<object>
		{
			internal EComboBox owner;
			protected override void ClearItems() { base.ClearItems(); owner.selectedIndex = -1; }
		}

		int selectedIndex = -1;
		ItemCollection items;

		public EComboBox() { items = new ItemCollection { owner = this }; }

		public Collection<object> Items { get { return items; } }
		public event SelectedIndexChangeDelegate SelectedIndexChange;

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				if( selectedIndex == value )
					return;
				selectedIndex = value;
				if( SelectedIndexChange != null )
					SelectedIndexChange( this );
			}
		}

		public object SelectedItem
		{
			get { return selectedIndex >= 0 ? items[ selectedIndex ] : null; }
			set { SelectedIndex = items.IndexOf( value ); }
		}
	}

	public class EEditBox : EControl { }

	public class EScrollBar : EControl
	{
		public delegate void ValueChangeDelegate( EScrollBar sender );
		float value;
		public event ValueChangeDelegate ValueChange;

		public float Value
		{
			get { return value; }
			set
			{
				if( this.value == value )
					return;
				this.value = value;
				if( ValueChange != null )
					ValueChange( this );
			}
		}
	}

	/// <summary>A video: its time runs while not paused, up to its length (or round again when looping).</summary>
	public class EVideoBox : EControl
	{
		public EVideoBox() { Length = 10; }

		public bool Pause { get; set; }
		public bool Loop { get; set; }
		public float Length { get; set; }
		public float Time { get; private set; }

		public bool IsEndOfFile() { return Time >= Length; }
		public void Reload() { Time = 0; }

		protected override void OnTick( float delta )
		{
			base.OnTick( delta );
			if( !Pause )
				Time = Loop && Time + delta >= Length ? 0 : Math.Min( Length, Time + delta );
		}
	}

	/// <summary>The controls of a GUI object placed in the 3D world.</summary>
	public class In3dControlManager
	{
		internal In3dControlManager() { Renderer = new GuiRenderer(); }
		public Vec3 Position3D { get; internal set; }
		public Vec3 Scale3D { get; internal set; }
		public Quat Rotation3D { get; internal set; }
		public GuiRenderer Renderer { get; private set; }
	}

	public class ScreenControlManager
	{
		static readonly ScreenControlManager instance = new ScreenControlManager();
		internal readonly EControl Root = new EControl();

		public static ScreenControlManager Instance { get { return instance; } }
		public EControl.ControlCollection Controls { get { return Root.Controls; } }
		public readonly List<string> PlayedSounds = new List<string>();
		/// <summary>
		/// Only records the name in PlayedSounds, where the engine's ScreenControlManager plays the
		/// sound.
		/// </summary>
		public void PlaySound( string name ) { PlayedSounds.Add( name ); }
	}

	/// <summary>
	/// Reads a .gui view: one control a line, "Type Name [Text]", two spaces of indent for each child level,
	/// the first line the root. Paths written with '\' are read with '/' under the data folder.
	/// </summary>
	public class ControlDeclarationManager
	{
		static readonly ControlDeclarationManager instance = new ControlDeclarationManager();
		public static ControlDeclarationManager Instance { get { return instance; } }

		public EControl CreateControl( string fileName )
		{
			string path = Path.Combine( EngineApp.DataDirectory, fileName.Replace( '\\', '/' ) );
			if( !File.Exists( path ) )
			{
				Log.Error( "ControlDeclarationManager: file not found: " + fileName );
				return null;
			}
			var parents = new List<EControl>();
			foreach( string line in File.ReadAllLines( path ).Where( l => l.Trim().Length != 0 ) )
			{
				int level = ( line.Length - line.TrimStart( ' ' ).Length ) / 2;
				string[] words = line.Trim().Split( new[] { ' ' }, 3 );
				EControl control = (EControl)Activator.CreateInstance( typeof( EControl ).Assembly.GetType( "Engine.UISystem." + words[ 0 ], true ) );
				control.Name = words[ 1 ];
				control.Text = words.Length > 2 ? words[ 2 ] : null;
				if( level > 0 )
					parents[ level - 1 ].Controls.Add( control );
				parents.RemoveRange( level, parents.Count - level );
				parents.Add( control );
			}
			return parents.Count != 0 ? parents[ 0 ] : null;
		}
	}
}
