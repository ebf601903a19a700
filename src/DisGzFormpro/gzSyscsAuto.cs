namespace DisGzFormpro
{
	/// <summary>
	/// Called by AcadPrintInTkText before it builds its controls. The form needs nothing set up
	/// beforehand, so there is nothing to do here.
	/// </summary>
	public static class gzSyscsAuto
	{
		public static void fno_InitializeComponent()
		{
		}
	}
}
