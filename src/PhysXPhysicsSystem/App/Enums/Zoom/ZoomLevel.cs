/*
 * Declares zoom levels ZoomNone, ZoomIn and ZoomOut, numbered 0 to 2.
 */
namespace App.Enums.Zoom
{
	internal enum ZoomLevel
	{
		ZoomNone,
		ZoomIn,
		ZoomOut
	}
}
