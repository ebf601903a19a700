/*
 * Holds two integer indices, X and Y, as one value.
 */
namespace Coordinates
{
	internal struct IndexPair
	{
		public int X;
		public int Y;
	}
}
