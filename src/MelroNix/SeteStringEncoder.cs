namespace MelroNix
{
	/// <summary>
	/// The literals passed to DecodeMy are hidden texts; they are not decoded here, so DecodeMy
	/// hands back what it is given.
	/// </summary>
	public static class SeteStringEncoder
	{
		public static string DecodeMy(string text)
		{
			return text;
		}
	}
}
