// Plain stand-in for the NeoAxis engine: the renderer. Cameras do real projection math; viewports, compositors,
// textures and render targets are records; debug geometry and GUI renderers record what is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.MathEx;
using GameCommon;

namespace Engine.Renderer
{
	public enum PixelFormat { R8G8B8 }
	public enum HorizontalAlign { Center }
	public enum VerticalAlign { Center }

	public class Camera
	{
		Vec3 direction = new Vec3( 1, 0, 0 );

		internal Camera()
		{
			FixedUp = Vec3.ZAxis;
			Fov = new Degree( 90 );
			NearClipDistance = .1f;
			FarClipDistance = 1000;
			AspectRatio = 4f / 3;
			DebugGeometry = new DebugGeometry();
		}

		public Vec3 Position { get; set; }
		public Vec3 Direction { get { return direction; } set { direction = value.GetNormalize(); } }
		public Vec3 FixedUp { get; set; }
		public Degree Fov { get; set; }
		public float NearClipDistance { get; set; }
		public float FarClipDistance { get; set; }
		public float AspectRatio { get; set; }
		public DebugGeometry DebugGeometry { get; private set; }

		public void LookAt( Vec3 target ) { Direction = target - Position; }
		/// <summary>
		/// Releases nothing here; in the engine Dispose frees the camera.
		/// </summary>
		public void Dispose() { }

		Vec3 Right { get { return Vec3.Cross( direction, FixedUp ).GetNormalize(); } }
		Vec3 Up { get { return Vec3.Cross( Right, direction ); } }
		float TanHalfFov { get { return (float)Math.Tan( Fov.InRadians().Value / 2 ); } }

		/// <summary>The ray from the camera through a point of the viewport (0..1), as long as the far distance.</summary>
		public Ray GetCameraToViewportRay( Vec2 screenPosition )
		{
			Vec3 dir = direction + Right * ( ( screenPosition.X - .5f ) * 2 * TanHalfFov * AspectRatio ) +
				Up * ( ( .5f - screenPosition.Y ) * 2 * TanHalfFov );
			return new Ray( Position, dir.GetNormalize() * FarClipDistance );
		}

		/// <summary>Viewport coordinates (0..1) of a point; zero when the point is behind the camera.</summary>
		public Vec2 ProjectToScreenCoordinates( Vec3 position )
		{
			Vec3 d = position - Position;
			float z = Vec3.Dot( d, direction );
			if( z <= NearClipDistance )
				return Vec2.Zero;
			return new Vec2( .5f + .5f * Vec3.Dot( d, Right ) / ( z * TanHalfFov * AspectRatio ),
				.5f - .5f * Vec3.Dot( d, Up ) / ( z * TanHalfFov ) );
		}

		/// <summary>Whether the bounds may touch the view frustum (no frustum plane has all its corners outside).</summary>
		public bool IsIntersectsFast( Bounds bounds )
		{
			Vec3[] corners = new Vec3[ 8 ];
			bounds.ToPoints( ref corners );
			float tx = TanHalfFov * AspectRatio, ty = TanHalfFov;
			var planes = new[] {
				new { n = direction, p = Position + direction * NearClipDistance },
				new { n = direction * -1, p = Position + direction * FarClipDistance },
				new { n = direction * tx - Right, p = Position }, new { n = direction * tx + Right, p = Position },
				new { n = direction * ty - Up, p = Position }, new { n = direction * ty + Up, p = Position } };
			return planes.All( plane => corners.Any( c => Vec3.Dot( plane.n, c - plane.p ) >= 0 ) );
		}
	}

	public class DebugGeometry
	{
		public readonly List<Vec3[]> Lines = new List<Vec3[]>();
		public readonly List<int> VertexIndexBufferSizes = new List<int>();
		public ColorValue Color { get; set; }

		public void AddLine( Vec3 start, Vec3 end ) { Lines.Add( new[] { start, end } ); }
		/// <summary>
		/// Records nothing in this stub, so arrows never appear in Lines, while the engine draws
		/// the arrow.
		/// </summary>
		public void AddArrow( Vec3 from, Vec3 to ) { }
		public void AddVertexIndexBuffer( IList<Vec3> vertices, IList<int> indices, Mat4 transform, bool wireframe, bool depthTest, bool depthWrite )
		{
			VertexIndexBufferSizes.Add( indices.Count );
		}
		internal void Clear() { Lines.Clear(); VertexIndexBufferSizes.Clear(); }
	}

	public class CompositorInstance
	{
		public string Name { get; internal set; }
		public bool Enabled { get; set; }
	}

	public class Viewport
	{
		List<CompositorInstance> compositors = new List<CompositorInstance>();

		internal Viewport() { MaterialScheme = "Default"; ShadowsEnabled = true; }

		public bool ShadowsEnabled { get; set; }
		public string MaterialScheme { get; set; }
		public void Dispose() { }

		public CompositorInstance GetCompositorInstance( string name ) { return compositors.Find( c => c.Name == name ); }

		public CompositorInstance AddCompositor( string name )
		{
			CompositorInstance compositor = GetCompositorInstance( name );
			if( compositor == null )
			{
				compositor = name == "MotionBlur" ? new MotionBlurCompositorInstance() : new CompositorInstance();
				compositor.Name = name;
				compositors.Add( compositor );
			}
			return compositor;
		}

		public void SetCompositorEnabled( string name, bool enabled )
		{
			CompositorInstance compositor = GetCompositorInstance( name );
			if( compositor != null )
				compositor.Enabled = enabled;
		}
	}

	public class GuiRenderer
	{
		public readonly List<Rect> Quads = new List<Rect>();
		public readonly List<string> Texts = new List<string>();

		/// <summary>
		/// The colour is ignored and only the rectangle is recorded; the engine draws a filled quad
		/// in that colour.
		/// </summary>
		public void AddQuad( Rect rectangle, ColorValue color ) { Quads.Add( rectangle ); }
		public void AddQuad( Rect rectangle, ColorValue color, Rect clipRectangle ) { Quads.Add( rectangle ); }
		public void AddText( Font font, string text, Vec2 position, HorizontalAlign horizontalAlign, VerticalAlign verticalAlign, ColorValue color )
		{
			Texts.Add( text );
		}
		internal void Clear() { Quads.Clear(); Texts.Clear(); }
	}

	public class Font
	{
		internal Font() { }
	}

	public class FontManager
	{
		static readonly FontManager instance = new FontManager();
		public static FontManager Instance { get { return instance; } }
		/// <summary>
		/// Name and height are ignored, and each call gives a new Font; the engine loads the named
		/// font at that height.
		/// </summary>
		public Font LoadFont( string name, float height ) { return new Font(); }
	}

	public class RendererWorld
	{
		static readonly RendererWorld instance = new RendererWorld();

		RendererWorld()
		{
			DefaultCamera = new Camera();
			DefaultViewport = new Viewport();
		}

		public static RendererWorld Instance { get { return instance; } }
		public Viewport DefaultViewport { get; private set; }
		public Camera DefaultCamera { get; private set; }
	}

	public class SceneManager
	{
		static readonly SceneManager instance = new SceneManager();
		public static SceneManager Instance { get { return instance; } }
		public Camera CreateCamera() { return new Camera(); }
	}

	public class Texture
	{
		public enum Type { Type2D }
		public enum Usage { RenderTarget }

		internal Texture( Vec2i size ) { Size = size; }

		public Vec2i Size { get; private set; }
		public HardwarePixelBuffer GetBuffer() { return new HardwarePixelBuffer(); }
		public void Dispose() { }
	}

	public class HardwarePixelBuffer
	{
		internal HardwarePixelBuffer() { }
		public RenderTexture GetRenderTarget() { return new RenderTexture(); }
	}

	public class RenderTexture
	{
		internal RenderTexture() { }
		public bool AutoUpdate { get; set; }
		/// <summary>
		/// The camera is ignored and the new viewport is not tied to this render target; in the
		/// engine it shows that camera's view.
		/// </summary>
		public Viewport AddViewport( Camera camera ) { return new Viewport(); }
	}

	public class TextureManager
	{
		static readonly TextureManager instance = new TextureManager();
		int counter;

		public static TextureManager Instance { get { return instance; } }
		public string GetUniqueName( string prefix ) { return prefix + ( counter++ ); }

		public Texture Create( string name, Texture.Type type, Vec2i size, int depth, int numMipmaps, PixelFormat format, Texture.Usage usage )
		{
			// Only the size is kept; name, type, depth, mipmaps, format and usage are ignored, and
			// no memory is allocated, unlike the engine.
			return new Texture( size );
		}
	}
}
