using System;
using System.Windows.Forms;

namespace Outlook.WorkItems.Extension.Controls
{
    /// <summary>
    /// Shows an exception: its message and its full details.
    /// </summary>
    public partial class ErrorForm : Form
    {
        #region Constructor

        /// <summary>
        /// Shows the message and the ToString text of <paramref name="exception"/>.
        /// </summary>
        public ErrorForm(Exception exception)
        {
            InitializeComponent();
            m_txtMessage.Text = exception.Message;
            m_txtDetails.Text = exception.ToString();
        }

        #endregion
    }
}
