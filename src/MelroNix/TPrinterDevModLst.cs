using System.Collections.Generic;

namespace MelroNix
{
	/// <summary>
	/// Parallel lists: DevModLst[i] holds the settings of the printer named PrinterLst[i].
	/// </summary>
	public struct TPrinterDevModLst
	{
		public List<string> PrinterLst;
		public List<TPrinterDevMod> DevModLst;
	}
}
