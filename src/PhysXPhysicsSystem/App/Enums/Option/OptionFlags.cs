/*
 * Declares option bits where Mask14 is Flag2|Flag3|Flag4, Mask112 is Flag5 through Flag7, and
 * Mask126 is both masks together.
 */
namespace App.Enums.Option
{
	internal enum OptionFlags
	{
		Flag1 = 1,
		Flag2,
		Flag3 = 4,
		Flag4 = 8,
		Flag5 = 16,
		Flag6 = 32,
		Flag7 = 64,
		Mask14 = 14,
		Mask112 = 112,
		Mask126 = 126,
		Flag128 = 128,
		Flag256 = 256,
		Flag512 = 512,
		Flag1024 = 1024,
		Flag2048 = 2048
	}
}
