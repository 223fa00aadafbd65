using System.Windows.Forms;

namespace BaseApplication
{
    /// <summary>
    /// Held by BaseApplicationForm; no member is called.
    /// </summary>
    public class DomainInfoForm : Form
    {
    }
}
