using System.Windows.Forms;

namespace OWIPlguin.Forms
{
    /// <summary>
    /// Shows the product name and the version of the add-in assembly.
    /// </summary>
    internal partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
            lblVersion.Text = "Version " + typeof(AboutForm).Assembly.GetName().Version;
        }
    }
}
