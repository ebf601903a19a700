/*
 * Groups a flags word, a label marshalled as a wide-string pointer, an index pair and bounds.
 */
using Coordinates;
using WindowLayout;

namespace Descriptors
{
	internal struct TaggedRecord
	{
		public uint Flags;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
		public string Label;
		public IndexPair Position;
		public WindowRect Bounds;
	}
}
