namespace MelroNix
{
	/// <summary>
	/// One printer's settings as its driver dialog left them, with the byte size of the whole
	/// DEVMODE buffer.
	/// </summary>
	public class TPrinterDevMod
	{
		public int DevModeSize;
		public TDeviceModeW DevModData;
	}
}
