// Plain stand-in for the NeoAxis engine: the application, input and log.
using System;
using System.Collections.Generic;
using Engine.MapSystem;
using Engine.MathEx;
using Engine.Renderer;
using Engine.SoundSystem;
using Engine.UISystem;

namespace Engine
{
	public enum EKeys { Shift, Escape, Space, W, A, S, D }

	public enum EMouseButtons { Left, Right, Middle }

	public class KeyEvent
	{
		public KeyEvent( EKeys key ) { Key = key; }
		public EKeys Key { get; private set; }
	}

	/// <summary>The log: messages are kept (and written to the error output).</summary>
	public static class Log
	{
		public static readonly List<string> Messages = new List<string>();
		static void Add( string kind, string text ) { Messages.Add( kind + ": " + text ); Console.Error.WriteLine( kind + ": " + text ); }
		public static void Fatal( string text ) { Add( "Fatal", text ); }
		public static void Error( string text ) { Add( "Error", text ); }
		public static void Warning( string text ) { Add( "Warning", text ); }
	}

	/// <summary>The application the engine runs. The host drives it: Create, DoTick, RenderScene, DoKeyDown/Up.</summary>
	public class EngineApp
	{
		public class VideoModeInfo
		{
			public Vec2i Size { get; set; }
		}

		static EngineApp instance;
		HashSet<EKeys> pressedKeys = new HashSet<EKeys>();

		/// <summary>Folder of the engine's data (views, entity types): the application's folder.</summary>
		internal static string DataDirectory { get { return AppDomain.CurrentDomain.BaseDirectory; } }

		public EngineApp()
		{
			instance = this;
			DefaultSoundChannelGroup = new ChannelGroup();
			VideoMode = new VideoModeInfo { Size = new Vec2i( 800, 600 ) };
			ScreenGuiRenderer = new GuiRenderer();
		}

		public static EngineApp Instance { get { return instance ?? new EngineApp(); } }
		public ChannelGroup DefaultSoundChannelGroup { get; private set; }
		public VideoModeInfo VideoMode { get; private set; }
		public GuiRenderer ScreenGuiRenderer { get; private set; }
		public bool IsKeyPressed( EKeys key ) { return pressedKeys.Contains( key ); }

		protected virtual bool OnCreate() { return true; }

		// Host: start, frame tick, frame render, keys
		public bool Create() { return OnCreate(); }

		public void DoTick( float delta ) { ScreenControlManager.Instance.Root.DoTick( delta ); }

		public void RenderScene()
		{
			ScreenGuiRenderer.Clear();
			RendererWorld.Instance.DefaultCamera.DebugGeometry.Clear();
			ScreenControlManager.Instance.Root.DoRender();
			if( Map.Instance != null )
				Map.Instance.DoRender( RendererWorld.Instance.DefaultCamera );
			ScreenControlManager.Instance.Root.DoRenderUI( ScreenGuiRenderer );
		}

		public bool DoKeyDown( KeyEvent e ) { pressedKeys.Add( e.Key ); return ScreenControlManager.Instance.Root.DoKeyDown( e ); }
		public bool DoKeyUp( KeyEvent e ) { pressedKeys.Remove( e.Key ); return ScreenControlManager.Instance.Root.DoKeyUp( e ); }
	}
}

namespace Engine.FileSystem
{
	static class VirtualFileSystem { }
}

namespace Engine.UIEditor
{
	static class UIEditorNamespaceAnchor { }
}
