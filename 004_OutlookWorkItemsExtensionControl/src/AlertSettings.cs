/*
 * Shows the alert subscriptions for one team project as a grid with one row per fixed alert type,
 * and saves the user's choices. The constructor fills the format combo, then LoadData builds a
 * case-insensitive server filter for each alert and adds a row whose Tag holds its
 * SubscriptionEntry. Grid events keep the address column in step with the checkbox and set
 * per-cell error text. OK first validates using that error text, then UpdateChangesInBis hands
 * every row's state to its entry. The m_dirty flag, set by cell edits and cleared after loading or
 * a successful save, decides whether anything is sent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Mail;
using System.Windows.Forms;
using Microsoft.TeamFoundation;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Framework.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using AlertManager = Outlook.WorItems.Extension.Managers.AlertManager;

namespace Outlook.WorkItems.Extension.Controls
{
    public partial class AlertSettings : Form
    {
        #region Constructor

        public AlertSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The label and window title hold format templates whose {0} is replaced by the project
        /// name, so both show which project is being edited.
        /// </summary>
        public AlertSettings(string domain, string projectName, WorkItemStore store)
        {
            InitializeComponent();

            // Store the domain, project name and store
            m_domain = domain;
            m_projectName = projectName;
            m_store = store;

            m_lblProj.Text                       = String.Format(System.Globalization.CultureInfo.InvariantCulture, m_lblProj.Text, m_projectName);
            this.Text                   = String.Format(System.Globalization.CultureInfo.InvariantCulture, this.Text, m_projectName);

            // The format items must exist before LoadData, because LoadRow puts one of these
            // strings into each row's format cell. The cached cEmailHtml and cPlainText are read
            // back from the combo so later lookups compare against exactly what the cells hold.
            m_columnFormat.Items.AddRange(EmailHtml, PlainText);
            cEmailHtml = m_columnFormat.Items[0].ToString();
            cPlainText = m_columnFormat.Items[1].ToString();

            LoadData();
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public API

        /// <summary>
        /// Any exception, including one thrown while the constructor talks to the server in
        /// LoadData, is shown in an ErrorForm instead of propagating. The using block disposes the
        /// form after the dialog closes.
        /// </summary>
        public static void ShowDialog(string domain, string projectName, WorkItemStore store)
        {
            try
            {
                using (AlertSettings form = new AlertSettings(domain, projectName, store))
                {
                    form.ShowDialog();
                }
            }
            catch (Exception e)
            {
                using (ErrorForm form = new ErrorForm(e))
                {
                    form.ShowDialog();
                }
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Builds two equal-length strings for an XPath translate() call: each distinct cased
        /// letter of text, uppercased and sorted, plus its lowercase form at the same position. For
        /// "Proj1" the result is "JOPR" and "jopr"; the digit is dropped. A null or empty text
        /// leaves both strings empty.
        /// </summary>
        private static void GetUpperToLowerTranslationStrings(string text, out string upperCase, out string lowerCase)
        {
            upperCase = string.Empty;
            lowerCase = string.Empty;

            if (!string.IsNullOrEmpty(text))
            {
                HashSet<char> charsInText = new HashSet<char>();
                for (int i = 0; i < text.Length; ++i)
                {
                    char upper = char.ToUpperInvariant(text[i]);
                    // upper != lower - to exclude "weird" consonants like %, ß etc.
                    if (char.IsLetter(upper) && upper != char.ToLowerInvariant(upper) && !charsInText.Contains(upper))
                    {
                        charsInText.Add(upper);
                    }
                }

                char[] arrayOfLetters = new char[charsInText.Count];
                int index = 0;
                foreach (char charInText in charsInText)
                {
                    arrayOfLetters[index++] = charInText;
                }

                Array.Sort(arrayOfLetters);

                upperCase = new string(arrayOfLetters);
                // Lowercasing the whole string keeps positions aligned, because each kept letter
                // has a distinct lowercase form.
                lowerCase = upperCase.ToLowerInvariant();
            }
        }

        /// <summary>
        /// Builds the five fixed alert rows in display order, each with a filter that matches the
        /// project name regardless of case. Server-side lookups happen here, so it runs from the
        /// constructor and its failures surface in ShowDialog.
        /// </summary>
        private void LoadData()
        {
            // ====================================================================================================
            // Get the uri and translation strings
            TfsTeamProjectCollection collectionNode = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(TfsTeamProjectCollection.GetFullyQualifiedUriForName(m_domain));

            // Work out what we should translate on the server side - and also if user contains both ' and " - we don't currently support this calse
            string userDisplayName                  = m_store.TeamProjectCollection.AuthorizedIdentity.DisplayName;
            // The current user's display name is embedded as a quoted literal in the work item
            // filter, so the quote character used must not occur inside it.
            bool containsApostrophe                 = userDisplayName.Contains(FilterSeparatorApostrophe.ToString());
            bool containsQuotes                     = userDisplayName.Contains(FilterSeparatorQuotes.ToString());
            string upperCaseProjectName             = null;
            string upperCaseLetters                 = null;
            string lowerCaseLetters                 = null;

            // The name is quoted with an apostrophe unless it contains one, in which case double
            // quotes are used. A name holding both cannot be quoted either way; ValidateInputData
            // later uses this flag to refuse that subscription.
            m_unsupportedDisplayname                = containsApostrophe && containsQuotes;
            // ====================================================================================================

            char filterSeparator            = containsApostrophe ? FilterSeparatorQuotes : FilterSeparatorApostrophe;
            // The filters compare the translated server value against this uppercase name, so an
            // event whose project is "proj" still matches a project named "Proj".
            upperCaseProjectName            = m_projectName.ToUpperInvariant();
            GetUpperToLowerTranslationStrings(m_projectName, out upperCaseLetters, out lowerCaseLetters);

            // Read before the rows are added, as adding a row may already raise CellValueChanged. The
            // empty-string fallback means a missing mail attribute leaves newly checked rows with no
            // address, which then shows the validation error.
            m_defaultEmailAddress       = collectionNode.AuthorizedIdentity.GetAttribute(IdentityAttributeTags.MailAddress, string.Empty);

            // ===============================================================
            // Load hardcoded alert types ... must be in this order
            // ===============================================================
            // (1) My work items are changed by others
            string workItemChangedFilter     = String.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                WorkItemChangedFilter, upperCaseProjectName, m_store.TeamProjectCollection.AuthorizedIdentity.DisplayName, filterSeparator, m_store.TeamProjectCollection.AuthorizedIdentity.DisplayName, lowerCaseLetters, upperCaseLetters, CoreFieldReferenceNames.AssignedTo);

            // Matches changes in this project where the AssignedTo field's old or new value is the
            // user, excluding changes whose AuthorizedAs is the user. Placeholders {1} and {3}
            // both receive the display name.
            AlertManager.SubscriptionEntry subsEntry    = new AlertManager.SubscriptionEntry(
                "My work items are changed by others", WorkItemChangedEvent, workItemChangedFilter, m_projectName, m_domain);
            LoadRow(subsEntry);

            // (2) Anything is checked-in
            string checkinFilter        = String.Format(System.Globalization.CultureInfo.InvariantCulture, CheckinFilter, upperCaseProjectName, lowerCaseLetters, upperCaseLetters);
            subsEntry                   = new AlertManager.SubscriptionEntry("Anything is checked in", CheckinEvent, checkinFilter, m_projectName, m_domain);
            LoadRow(subsEntry);

            // (3) A build quality changes
            string buildStatusChangedFilter
                                        = string.Format(System.Globalization.CultureInfo.InvariantCulture, BuildStatusChangedFilter, upperCaseProjectName, lowerCaseLetters, upperCaseLetters);
            subsEntry                   = new AlertManager.SubscriptionEntry("A build quality changes", BuildStatusChangedEvent, buildStatusChangedFilter, m_projectName, m_domain);
            LoadRow(subsEntry);

            // (4) Any build completes
            string buildCompletedFilter = String.Format(System.Globalization.CultureInfo.InvariantCulture, BuildCompletedFilter, upperCaseProjectName, lowerCaseLetters, upperCaseLetters);
            // This entry is given both completion event names, the first in an array, rather than
            // a single event name.
            subsEntry                   = new AlertManager.SubscriptionEntry(
                "Any build completes", new string[] { BuildCompletedEventV1 }, BuildCompletedEventV2, buildCompletedFilter, m_projectName, m_domain);
            LoadRow(subsEntry);

            // (5) My build Completes
            string accountName          = IdentityHelper.GetDomainUserName(collectionNode.AuthorizedIdentity);
            // Unlike the work item filter, this one matches RequestedFor against the account name
            // from IdentityHelper, not the display name. It is quoted with the same separator
            // chosen from the display name.
            string myBuildCompletedFilter
                                        = String.Format(System.Globalization.CultureInfo.InvariantCulture, MyBuildCompletedFilter, upperCaseProjectName, accountName, filterSeparator, lowerCaseLetters, upperCaseLetters);
            // Uses the MyBuildEventSubscriptionEntry type, and no event name is passed from here.
            subsEntry                   = new AlertManager.MyBuildEventSubscriptionEntry(
                "My build Completes", myBuildCompletedFilter, m_projectName, m_domain);
            LoadRow(subsEntry);

            // Adding rows can raise CellValueChanged and set m_dirty, so it is cleared; otherwise
            // OK would send unchanged subscriptions.
            m_dirty                     = false;
        }

        private void LoadRow(AlertManager.SubscriptionEntry subEntry)
        {
            string deliveryType             = this.GetLocalizedStringForDeliveryType(subEntry.DeliveryType);

            // The value order must follow the column indices cColSubscribe through
            // cColDeliveryType. The entry kept in Tag is what ValidateInputData and
            // UpdateChangesInBis cast back later.
            int rowId                       = m_grid.Rows.Add(new object[] { subEntry.IsSubscribed, subEntry.AlertName, subEntry.Addresses, deliveryType });
            m_grid.Rows[rowId].Tag          = subEntry;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception)
            {
            }
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Moving focus off the grid ends any cell edit still in progress, so its value
                // passes through CellValueChanged and gets its error text before validation reads
                // it.
                m_btnOk.Focus();

                if (ValidateInputData() == false)
                {
                    // something is wrong, bring the focus on the grid
                    m_grid.Focus();
                    return;
                }

                // The form stays open when saving fails, so the user can retry; UpdateChangesInBis
                // has already shown the error.
                if (UpdateChangesInBis())
                {
                    Close();
                }
            }
            catch (Exception exception)
            {
                using (ErrorForm form = new ErrorForm(exception))
                {
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Marks the form dirty on any committed change, then handles only data rows (header events
        /// carry RowIndex -1) in the address or subscribe column.
        /// </summary>
        private void m_grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                m_dirty = true;

                // If Email Address changed, check to see if it's empty and subscribed is check.
                // If so, show warning on what to fill in
                if ((e.RowIndex >= 0) && ((e.ColumnIndex == cColAddresses) || (e.ColumnIndex == cColSubscribe)))
                {
                    DataGridViewRow row             = m_grid.Rows[e.RowIndex];

                    DataGridViewCell addressCell    = row.Cells[cColAddresses];

                    bool isSubscribed               = System.Convert.ToBoolean(row.Cells[cColSubscribe].Value, System.Globalization.CultureInfo.CurrentCulture);
                    string enteredEmailAddress      = HandleNull(addressCell.Value).Trim();
                    // Default address handling applies only to checkbox toggles, so a typed
                    // address is not overwritten. Writing addressCell.Value raises this handler
                    // again for the address column, and that nested pass only recomputes the error
                    // text.
                    if (e.ColumnIndex == cColSubscribe)
                    {
                        // if susbscription turned on and empty email address, use default email address
                        if (isSubscribed && string.IsNullOrEmpty(enteredEmailAddress))
                        {
                            addressCell.Value       = m_defaultEmailAddress;
                            enteredEmailAddress     = m_defaultEmailAddress;
                        }
                        // if unsubscribed and default email address entered, clear email address
                        else if (!isSubscribed && String.Equals(enteredEmailAddress, m_defaultEmailAddress, StringComparison.CurrentCultureIgnoreCase))
                        {
                            addressCell.Value       = String.Empty;
                            enteredEmailAddress     = String.Empty;
                        }
                    }

                    // Unsubscribed rows never carry an error, whatever their address cell holds.
                    if (!isSubscribed || IsValidEmailEntry(enteredEmailAddress))
                    {
                        addressCell.ErrorText =
                            string.Empty;
                    }

                    else
                    {
                        addressCell.ErrorText =
                            "You must enter at least one e-mail address to sign up for an alert. To enter more than one e-mail address, separate each address with a semicolon or comma.";
                    }
                }
            }
            catch (Exception exception)
            {
                using (ErrorForm form = new ErrorForm(exception))
                {
                    form.ShowDialog(this);
                }
            }
        }

        #region Grid events

        private void m_grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // This function will ensure that the cell changes on single click
                // http://support.microsoft.com/kb/813285
                if (m_grid.CurrentCell is DataGridViewCheckBoxCell)
                {
                    // Committing the checkbox at once makes CellValueChanged fire on the click
                    // itself, so the default address and error text appear immediately rather than
                    // when the user leaves the cell.
                    m_grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Update subscriptions
        /// Create new ones if none exists
        /// Delete unsubscribed notification if any
        /// </summary>
        private bool UpdateChangesInBis()
        {
            // Nothing to do if we haven't changed anything
            if (m_dirty == false)
            {
                return true;
            }

            bool        success     = true;

            // (1) Update the subscriptions
            try
            {
                // Each row is sent, not only edited ones, and each call receives that row's
                // subscribe state, address text and format. The first exception stops the loop, so
                // later rows are not sent in that attempt.
                foreach (DataGridViewRow row in m_grid.Rows)
                {
                    AlertManager.SubscriptionEntry subsEntry    = (AlertManager.SubscriptionEntry)row.Tag;

                    bool isSubscribed                           = System.Convert.ToBoolean(row.Cells[cColSubscribe].Value, System.Globalization.CultureInfo.CurrentCulture);
                    DeliveryType deliveryType                   = GetDeliveryTypeForString(row.Cells[cColDeliveryType].Value.ToString());

                    // Update email if it or the subscription has changed
                    subsEntry.UpdateSubscriptionInBis(isSubscribed, HandleNull(row.Cells[cColAddresses].Value), deliveryType);
                }
            }
            catch (Exception exception)
            {
                using (ErrorForm form = new ErrorForm(exception))
                {
                    form.ShowDialog(this);
                }
                success = false;
            }

            // A failure keeps the form dirty, so the next OK sends every row again.
            m_dirty = !success;

            return success;
        }

        /// <summary>
        /// Matches a format cell's text against the cached combo strings, ignoring case. For
        /// example, "text" matches cPlainText "Text" and yields EmailPlaintext.
        /// </summary>
        private DeliveryType GetDeliveryTypeForString(string input)
        {
            if (String.Equals(input, cEmailHtml, StringComparison.CurrentCultureIgnoreCase))
            {
                return DeliveryType.EmailHtml;
            }
            else if (String.Equals(input, cPlainText, StringComparison.CurrentCultureIgnoreCase))
            {
                return DeliveryType.EmailPlaintext;
            }
            else
            {
                // "Email (HTML)" is our default unknown value
                return DeliveryType.EmailHtml;
            }
        }

        /// <summary>
        /// Maps a delivery type to the combo item string used in the grid. Every type other than
        /// EmailPlaintext shows as the HTML entry, so the cell always holds a value the combo
        /// column lists.
        /// </summary>
        private string GetLocalizedStringForDeliveryType(DeliveryType type)
        {
            switch (type)
            {
                case DeliveryType.EmailPlaintext:
                    return cPlainText;
                case DeliveryType.EmailHtml:
                default:
                    return cEmailHtml;
            }
        }

        private bool IsValidEmailEntry(string input)
        {
            string[]        mailAddresses = input.Trim().Split(new char[] { EmailSplitter1, EmailSplitter2 }, StringSplitOptions.RemoveEmptyEntries);

            // empty string is not valid
            // (We cannot auto subscribe unless we know a valid email entry - meaning status 0 will
            // always have empty email address. )
            if (mailAddresses.Length == 0)
            {
                return false;
            }

            try
            {
                foreach(string mailAddress in mailAddresses)
                    new MailAddress(mailAddress);
                
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        private string HandleNull(object input)
        {
            return input != null ? input.ToString() : string.Empty;
        }

        /// <summary>
        /// Relies on the address error text that CellValueChanged keeps current instead of parsing
        /// addresses again. It stops at the first failing row and shows no message of its own.
        /// </summary>
        private bool ValidateInputData()
        {
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                AlertManager.SubscriptionEntry subsEntry    = (AlertManager.SubscriptionEntry)row.Tag;
                bool isSubscribed = System.Convert.ToBoolean(row.Cells[cColSubscribe].Value, System.Globalization.CultureInfo.CurrentCulture);

                // Check that email has been entered 
                if (row.Cells[cColAddresses].ErrorText.Length > 0)
                {
                    return false;
                }

                // The work item filter needs a quoted display name, which cannot be built when it
                // contains both quote kinds.
                if (isSubscribed && subsEntry.EventName == WorkItemChangedEvent && m_unsupportedDisplayname)
                {
                    // 'My work items are changed' is not supported when
                    // the user has both ' and " in his display name
                    return false;
                }
            }
            return true;
        }

        #endregion


        #region Members

        private System.ComponentModel.IContainer components = null;
        private string m_domain;
        private string m_projectName;        
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.DataGridView m_grid;
        private System.Windows.Forms.Label m_lblProj;
        private string m_defaultEmailAddress;

        private WorkItemStore   m_store;

        private const string    WorkItemChangedEvent            = "WorkItemChangedEvent";
        /// <summary>
        /// Placeholders: {0} is the uppercase project, {4} and {5} are the lowercase and uppercase
        /// letter sets, {6} is the AssignedTo reference name, {1} and {3} are the display name, and
        /// {2} is the quote character.
        /// </summary>
        private const string    WorkItemChangedFilter           = "\"PortfolioProject[translate(text(), '{4}', '{5}') = '{0}']\" <> null AND (\"CoreFields/StringFields/Field[ReferenceName='{6}']/OldValue\" = {2}{3}{2} OR \"CoreFields/StringFields/Field[ReferenceName='{6}']/NewValue\" = {2}{3}{2}) AND \"CoreFields/StringFields/Field[ReferenceName='System.AuthorizedAs']/NewValue\" <> {2}{1}{2}";

        private const string    CheckinEvent                    = "CheckinEvent";
        /// <summary>
        /// {0} is the uppercase project name; translate maps {1} (lowercase letters) to {2}
        /// (uppercase letters). For project "Proj" these are "jopr" and "JOPR", so "proj" becomes
        /// "PROJ" before comparison.
        /// </summary>
        private const string    CheckinFilter                   = "\"Artifacts/Artifact[translate(@TeamProject, '{1}', '{2}') = '{0}']\" <> null";

        private const string    BuildStatusChangedEvent         = "BuildStatusChangeEvent";
        private const string    BuildStatusChangedFilter        = "\"TeamProject[translate(text(), '{1}', '{2}') = '{0}']\" <> null";

        private const string    BuildCompletedEventV1           = "BuildCompletionEvent";
        private const string    BuildCompletedEventV2           = "BuildCompletionEvent2";
        private const string    BuildCompletedFilter            = "\"TeamProject[translate(text(), '{1}', '{2}') = '{0}']\" <> null";

        private const string    MyBuildCompletedEventV2         = "MyBuildCompletionEvent2";
        /// <summary>
        /// {0} is the uppercase project, {3} and {4} are the letter sets for translate, {1} is the
        /// account name and {2} is its quote character.
        /// </summary>
        private const string    MyBuildCompletedFilter          = "\"TeamProject[translate(text(), '{3}', '{4}') = '{0}']\" <> null  AND \"RequestedFor\" = {2}{1}{2}";

        private const char      FilterSeparatorApostrophe = '\'';
        private const char      FilterSeparatorQuotes     = '"';

        /// <summary>
        /// These indices must match the column order given to the grid's AddRange in the designer
        /// file.
        /// </summary>
        private const int       cColSubscribe   = 0;
        private const int       cColAlertName   = 1;
        private const int       cColAddresses   = 2;
        private const int       cColDeliveryType = 3;

        private const char      DomainNameSeparator = '\\';

        private const char      EmailSplitter1   = ';';
        private const char      EmailSplitter2   = ',';

        private const char      AtChar          = '@';
        private const char      DotChar         = '.';

        /// <summary>
        /// Set by any committed cell change and cleared after loading or a successful save; it
        /// gates UpdateChangesInBis.
        /// </summary>
        private bool            m_dirty;
        private bool            m_unsupportedDisplayname;
        /// <summary>
        /// Read back from the format combo in the constructor; they are the only strings format
        /// cells hold and the ones delivery types are mapped to and from.
        /// </summary>
        private string          cEmailHtml;
        private string          cPlainText;
        private const string    EmailHtml = "Html";
        private const string    PlainText = "Text";

        private const string    cHelpAlertSettingsDialog                = "vstf.wit.alerts.settings";

        #endregion
        #region Windows Forms fields
        private System.Windows.Forms.TableLayoutPanel okCancelTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel overarchingTableLayoutPanel;
        #endregion
    }
}
