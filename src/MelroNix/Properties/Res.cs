using System.Globalization;
using System.Resources;

namespace MelroNix.Properties
{
	/// <summary>
	/// The messages of the pick-frames print (AcadPrintIn.PickFrames.cs), read from Res.resx. They are the
	/// program's own hidden texts: the resource file holds a placeholder per key, not the text.
	/// </summary>
	internal class Res
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("MelroNix.Properties.Res", typeof(Res).Assembly);
				}
				return resourceMan;
			}
		}

		internal static CultureInfo Culture { get; set; }

		internal static string A20170210_2 => ResourceManager.GetString("A20170210_2", Culture);

		internal static string A20170210_3 => ResourceManager.GetString("A20170210_3", Culture);

		internal static string A20170210_4 => ResourceManager.GetString("A20170210_4", Culture);

		internal static string A20170210_16 => ResourceManager.GetString("A20170210_16", Culture);

		internal static string Ok => ResourceManager.GetString("Ok", Culture);

		internal static string A20161204_5 => ResourceManager.GetString("A20161204_5", Culture);

		internal static string A20161204_6 => ResourceManager.GetString("A20161204_6", Culture);

		internal static string A20161204_7 => ResourceManager.GetString("A20161204_7", Culture);

		internal static string A20161204_10 => ResourceManager.GetString("A20161204_10", Culture);

		internal static string A20161204_11 => ResourceManager.GetString("A20161204_11", Culture);
	}
}
