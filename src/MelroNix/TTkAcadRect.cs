using Autodesk.AutoCAD.Geometry;

namespace MelroNix
{
	/// <summary>
	/// A viewport's box on a layout: the layout's tab order and name, and two opposite corners.
	/// </summary>
	public struct TTkAcadRect
	{
		public int TabOrder;
		public string LayoutName;
		public Point2d MinPoint;
		public Point2d MaxPoint;
	}
}
