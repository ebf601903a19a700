/*
 * Stores four integer edges in the same order as Win32 RECT.
 */
namespace WindowLayout
{
	internal struct WindowRect
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}
}
