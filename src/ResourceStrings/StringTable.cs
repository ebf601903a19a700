namespace ResourceStrings
{
	/// <summary>
	/// The hidden string table of the CalsaTra part (its own ids, apart from the MelroNix table).
	/// The hidden texts are not held here: each id gives its own stable token, never empty.
	/// </summary>
	public static class StringTable
	{
		public static string Get(int offset)
		{
			return "$r" + offset.ToString() + "$";
		}

		public static string GetString(int offset)
		{
			return Get(offset);
		}
	}
}
