namespace BulkADManager
{
	/// <summary>
	/// Passed to ADImportManager.ImportADObjects and held by BaseApplicationForm; no member is called.
	/// </summary>
	public class ADManager
	{
	}
}
