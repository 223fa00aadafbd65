/*
 * Declares an internal class whose only member is an empty constructor.
 */
using System.Windows.Forms;
using SystemUtilities;

namespace BulkADManager
{
	internal class ADExportManager
	{
		public ADExportManager()
		{
		}
	}
}
