/*
 * Declares render bits without the Flags attribute, where Shaded is 7, the value of Wireframe,
 * Solid and Textured OR'd together.
 */
namespace App.Enums.Render
{
	internal enum RenderFlags
	{
		Wireframe = 1,
		Solid = 2,
		Textured = 4,
		Shaded = 7,
		Lit = 8,
		Shadows = 16,
		Reflections = 32,
		Fog = 64,
		Bloom = 128,
		Particles = 256,
		Outlines = 1024,
		Grid = 2048,
		Labels = 4096,
		Wireframe2 = 8192,
		Sky = 16384,
		Water = 32768,
		Terrain = 65536,
		Decals = 131072,
		Clouds = 262144,
		Hud = 524288,
		Debug = 1048576
	}
}
