namespace CalsaTra
{
	/// <summary>
	/// One attribute tag of a title block whose value is read for sorting.
	/// </summary>
	public struct TSetName
	{
		public string Name;
	}
}
