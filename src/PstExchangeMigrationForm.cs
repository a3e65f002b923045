/*
 * Copies items from a PST PersonalStorage into an Exchange mailbox through IEWSClient on one
 * worker thread, while this dialog shows progress and offers Cancel and Hide. Load starts the
 * thread, and StartProgress picks a route from Importtype and the folder options, then walks the
 * TreeView calling one of five recursive writers per node. Each writer first sets
 * selectedFolderName and selectedFolderEntryId. AppendSubFolders then finds the matching PST
 * folder and stores it in subfolder, which the item loop and the progress bar both read, so that
 * order must hold. Worker-side UI changes go through Invoke, and ImportDone closes the dialog with
 * OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Net.NetworkInformation;
using System.IO;

using Aspose.Email;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Calendar;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using Aspose.Email.Clients.Exchange.WebService;


public sealed partial class PstExchangeMigrationForm : Form
{
    #region Member

    /// <summary>
    /// When true, each folder stops once imported plus duplicate items reach 20, and the progress
    /// bar maximum is fixed at 20 to match. Failed items don't count toward the cap.
    /// </summary>
    private bool chkIsFilter = false;

    /// <summary>
    /// Target folder name typed by the user. An empty string selects the routes that map into the
    /// root or the well-known mailbox folders instead of one named folder.
    /// </summary>
    private string newFolderName;
    /// <summary>
    /// Enables the StartProgress block that resolves Strings.RootFolderUri. It is tested separately
    /// from isnewFolderName, so when both are true both blocks run, one after the other.
    /// </summary>
    private bool isAllFolder;
    private bool isnewFolderName;
    /// <summary>
    /// Turns on the inclusive whole-day filter between fromDate and toDate. Each writer tests a
    /// different date on the item: calendar end, task start, delivery time or message date.
    /// </summary>
    private bool isSeletedDateRange;
    private DateTime fromDate;
    private DateTime toDate;
    /// <summary>
    /// Holds the folder passed to the constructor until chkLogFile turns it into the full path of a
    /// timestamped text file. Every log write reopens this path in append mode.
    /// </summary>
    private string logFilePath;
    private bool chkLogFile;
    private bool chkDontMigrateDuplicateItem;
    /// <summary>
    /// Shared by the worker for every Exchange call. The constructor sets it to treat "/" as the
    /// folder separator before any folder is created.
    /// </summary>
    private IEWSClient ewsclient;
    private PersonalStorage pst;
    /// <summary>
    /// Root node Nodes[0] is never migrated itself; only its children and their descendants are
    /// walked. Each node's Name is compared with the PST folder's display name and its Tag with the
    /// entry id string.
    /// </summary>
    private TreeView treeViewFolder;
    /// <summary>
    /// Worker thread, created in Load. Cancel, Hide, the network handler and FormClosed all
    /// suspend, resume or abort it.
    /// </summary>
    Thread th;
    /// <summary>
    /// Dialog shown when StartProgress cannot set up the target folder; the import then ends
    /// without calling ImportDone.
    /// </summary>
    private frmMigrationInvalidNewFolderName frm = new frmMigrationInvalidNewFolderName();


    /// <summary>
    /// Input to AppendSubFolders, together with selectedFolderEntryId. Both are written by the
    /// writer for the current node, so they always describe the folder being processed.
    /// </summary>
    private string selectedFolderName;
    private string selectedFolderEntryId;
    /// <summary>
    /// Set by AppendSubFolders. If no folder matches, it keeps what the previous search left, or
    /// null before the first match, and the following item loop then fails with an exception.
    /// </summary>
    private FolderInfo subfolder;
    /// <summary>
    /// Compared with Strings.i46ED and Strings.i46E8 to choose the route; any other value falls
    /// through to the folder options.
    /// </summary>
    private string Importtype;


    #endregion Member

    #region .Ctors

    /// <summary>
    /// Only stores the options and prepares the log file here; no migration work starts until the
    /// Load handler creates the thread.
    /// </summary>
    public PstExchangeMigrationForm(IEWSClient ewsclient,
                   PersonalStorage pst,
                   TreeView treeViewFolder,
                   string Importtype,
                   bool chkIsFilter,
                   bool isnewFolderName,
                   string newFolderName,
                   bool isSeletedDateRange,
                   DateTime fromDate,
                   DateTime toDate,
                   bool chkLogFile,
                   string LogFile,
                   bool isAllFolder,
                   bool chkDontMigrateDuplicateItem)
    {
        InitializeComponent();
        this.ewsclient = ewsclient;
        this.pst = pst;
        this.treeViewFolder = treeViewFolder;
        this.Importtype = Importtype;
        this.chkIsFilter = chkIsFilter;
        this.isSeletedDateRange = isSeletedDateRange;
        this.newFolderName = newFolderName;
        this.isnewFolderName = isnewFolderName;
        this.fromDate = fromDate;
        this.toDate = toDate;

        this.chkLogFile = chkLogFile;
        // Log path starts as the folder string passed in and is replaced below with a file name
        // when logging is on.
        SetLogFilePath(LogFile);
        this.isAllFolder = isAllFolder;

        this.chkDontMigrateDuplicateItem = chkDontMigrateDuplicateItem;

        this.ewsclient.UseSlashAsFolderSeparator = true;

        if (chkLogFile)
        {
            // Creates the log directory; CreateDirectory does nothing if it already exists.
            Directory.CreateDirectory(GetLogFilePath() + Strings.i56());
            // File name is built from local long time with colons and spaces removed, so a time of
            // "2:05:09 PM" becomes "20509PM" and then "20509PM.txt" after the Strings.i5DD7
            // prefix.
            SetLogFilePath(GetLogFilePath() + Strings.i5DD7 + DateTime.Now.ToLongTimeString().Replace(":", string.Empty).Replace(" ", string.Empty) + ".txt");
        }
        // Unsubscribed in Dispose, so the static NetworkChange event doesn't keep calling into a
        // disposed form.
        NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);

    }

    /// <summary>
    /// After a constructor call with chkLogFile true this returns the full file path; otherwise it
    /// is the LogFile string exactly as passed in.
    /// </summary>
    public string GetLogFilePath()
    {
        return logFilePath;
    }

    public void SetLogFilePath(string logFilePath)
    {
        this.logFilePath = logFilePath;
    }

    /// <summary>
    /// This event is raised off the UI thread, hence the Invoke calls. Losing the network suspends
    /// a running worker, and regaining it resumes a paused one, whether Hide or the network paused
    /// it. The button text is kept in step, so btnHide_Click toggles the right way.
    /// </summary>
    private void NetworkChange_NetworkAvailabilityChanged(object sender,
                      NetworkAvailabilityEventArgs e)
    {
        // Network came back. The text check restores a pause no matter whether Hide or an earlier
        // network loss caused it.
        if (e.IsAvailable)
        {
            if (btnHide.Text == "Show")
            {
                // Button text is switched back on the UI thread before resuming, so the next Hide
                // click suspends again instead of resuming.
                this.Invoke(new MethodInvoker(btnHide_Text));
                th.Resume();
            }
            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i5707); } }
        }
        else
        {
            // Only a live worker that is not already paused is suspended, so a second loss event
            // doesn't suspend it twice.
            if (btnHide.Text == "Hide" && th.IsAlive)
            {
                this.Invoke(new MethodInvoker(btnShow_Text));
                th.Suspend();
            }
            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i529B); } }
            // The message box runs on the thread that raised the network event and blocks it until
            // the user dismisses it.
            MessageBox.Show(Strings.i5610, Strings.i5611, MessageBoxButtons.OK, MessageBoxIcon.Information);

        }
    }

    #endregion .Ctors


    #region Function

    /// <summary>
    /// Threading
    /// </summary>
    private void WorkerThread()
    {
        // Thread body. Brackets StartProgress with start and end log lines; the end line is
        // written even when StartProgress returns early after a setup error.
        if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i4756); } }
        StartProgress();
        if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i46C1); } }

    }

    /// <summary>
    /// Depth-first search below the given folder for a subfolder matching both display name and
    /// entry id. The folder passed in is never tested itself, a match is not searched further down,
    /// and the search goes on with later siblings.
    /// </summary>
    private void AppendSubFolders(FolderInfo folderInformation)
    {
        if (folderInformation.HasSubFolders)
        {
            foreach (FolderInfo subFolder in folderInformation.GetSubFolders())
            {
                if (subFolder.DisplayName == this.selectedFolderName && subFolder.EntryIdString == this.selectedFolderEntryId)
                {
                    this.subfolder = subFolder;
                    // The matched folder's own children are skipped, since the item loop only
                    // reads the matched folder itself.
                    continue;
                }
                AppendSubFolders(subFolder);
            }
        }
    }

    /// <summary>
    /// Start progress
    /// </summary>
    private void StartProgress()
    {
        // Two Importtype values create a fresh top-level folder named by the UTC time, with ':'
        // and '/' replaced by '-', so "14:05:09" becomes "14-05-09" between Strings.i4797 or
        // Strings.i47BE and Strings.i5D80.
        bool isImportToPersonalFiles = this.Importtype == Strings.i46ED;
        ExchangeFolderInfo parentFolder ;

        if (isImportToPersonalFiles)
        {
            try
            {
                parentFolder = ewsclient.CreateFolder(ewsclient.MailboxInfo.RootUri, Strings.i4797 + DateTime.UtcNow.ToLongTimeString().Replace(':', '-').Replace('/', '-') + Strings.i5D80);
            }
            catch (Exception ex)
            {
                // A ThreadAbortException comes from Cancel, so the error dialog is shown only for
                // other failures. Returning here skips ImportDone.
                if (!(ex is ThreadAbortException)) { frm.ShowDialog(); }
                return;
            }
            // Each top-level node is copied into the one new folder; WriteDataToChildFolder
            // flattens descendants into it as well.
            foreach (TreeNode folserNode in treeViewFolder.Nodes[0].Nodes)
            {
                WriteDataToChildFolder(folserNode, parentFolder);
            }
        }
        else if (this.Importtype == Strings.i46E8) 
        {
            try
            {
                parentFolder = ewsclient.CreateFolder(ewsclient.MailboxInfo.RootUri, Strings.i47BE + DateTime.UtcNow.ToLongTimeString().Replace(':', '-').Replace('/', '-') + Strings.i5D80);
            }
            catch (Exception ex)
            {
                if (!(ex is ThreadAbortException)) { frm.ShowDialog(); }
                return;
            }
            foreach (TreeNode folserNode in treeViewFolder.Nodes[0].Nodes)
            {
                // Same new-folder setup, but each node's items are treated as calendar entries by
                // WriteDataToSingleFolder.
                WriteDataToSingleFolder(folserNode, parentFolder);
            }
        }
        else
        {
            // With no new folder name, checked folders are mapped by SelectSingleFolderBrowse onto
            // the root or well-known mailbox folders. With a name, that folder is found or created
            // at the root and SelectFolderBrowse rebuilds the checked hierarchy inside it.
            if (this.isnewFolderName)
            {
                if (this.newFolderName == string.Empty)
                {
                    try
                    {
                        foreach (TreeNode folderNode in treeViewFolder.Nodes[0].Nodes)
                        {
                            SelectSingleFolderBrowse(folderNode, ewsclient.GetFolderInfo(ewsclient.MailboxInfo.RootUri));
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!(ex is ThreadAbortException)) { frm.ShowDialog(); }
                        return;
                    }
                }
                else
                {

                    try
                    {
                        ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();
                        // FolderExists fills folderInfo when the folder is found, so the create
                        // call runs only when it is missing.
                        if (!ewsclient.FolderExists(ewsclient.MailboxInfo.RootUri, newFolderName, out folderInfo))
                        {
                            folderInfo = ewsclient.CreateFolder(ewsclient.MailboxInfo.RootUri, newFolderName);
                        }
                        foreach (TreeNode folderNode in treeViewFolder.Nodes[0].Nodes)
                        {
                            SelectFolderBrowse(folderNode, folderInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!(ex is ThreadAbortException)) { frm.ShowDialog(); }
                        return;
                    }
                }
            }
            if (this.isAllFolder)
            {
                if (this.newFolderName == string.Empty)
                {
                    try
                    {
                        // A null result is treated like a failure: the dialog is shown and the
                        // import ends without ImportDone.
                        ExchangeFolderInfo folderInfo = ewsclient.GetFolderInfo(Strings.RootFolderUri);
                        if (folderInfo != null)
                        {
                            foreach (TreeNode folderNode in treeViewFolder.Nodes[0].Nodes)
                            {
                                SelectFolderBrowse(folderNode, folderInfo);
                            }
                        }
                        else
                        {
                            frm.ShowDialog();
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception whose message equals Strings.i4EE6 ends the import
                        // silently; any other message shows the dialog first.
                        if (ex.Message != Strings.i4EE6) { frm.ShowDialog(); }

                        return;

                    }
                 }
                else
                {
                    try
                    {
                        ExchangeFolderInfo folderInfo = ewsclient.GetFolderInfo(Strings.RootFolderUri);
                        ExchangeFolderInfo subfolder = new ExchangeFolderInfo();
                        if (folderInfo != null)
                        {
                            // The named folder is looked up under the resolved root folder's Uri
                            // rather than MailboxInfo.RootUri, and is created there when missing.
                            if (!ewsclient.FolderExists(folderInfo.Uri, newFolderName, out subfolder))
                            {
                                subfolder = ewsclient.CreateFolder(folderInfo.Uri, newFolderName);
                            }
                            foreach (TreeNode folserNode in treeViewFolder.Nodes[0].Nodes)
                            {
                                SelectFolderBrowse(folserNode, subfolder);
                            }
                        }
                        else
                        {
                            frm.ShowDialog();
                            return;
                        }

                    }
                    catch (Exception ex)
                    {
                        if (ex.Message != Strings.i4EE6) { frm.ShowDialog(); }

                        return;
                    }
                }
            }
        }

        // Reached only when every route finished without an early return. Any exception from
        // Invoke, such as when the form has already closed, is ignored.
        try
        {
            this.Invoke(new MethodInvoker(ImportDone));
        }
        catch (Exception ee)
        {

        }


    }

    /// <summary>
    /// Copies a node's items, then its children's, into one flat target folder, keeping separate
    /// imported, duplicate and failed counts per folder. Nodes whose Text lacks Strings.i4F4A are
    /// skipped together with all their descendants, since the recursion sits inside the check.
    /// </summary>
    private void WriteDataToChildFolder(TreeNode folderNode, ExchangeFolderInfo parentFolderInfo)
    {
        int importedCount = 0;
        int duplicateCount = 0;
        int failedCount = 0;

        this.selectedFolderName = folderNode.Name;
        // Runs before any try, so a node with a null Tag throws out of this method and out of the
        // StartProgress loop.
        this.selectedFolderEntryId = folderNode.Tag.ToString();

        if (folderNode.Text.Contains(Strings.i4F4A))
        {
            try
            {
                this.Invoke(new MethodInvoker(ResetProgressBar));
                // Sets subfolder for this node; SetProgressBarMax is invoked after it because the
                // maximum reads subfolder.ContentCount.
                AppendSubFolders(pst.RootFolder);
                this.Invoke(new MethodInvoker(SetProgressBarMax));

                foreach (MapiMessage message in subfolder.EnumerateMapiMessages())
                {
                    MailItemContext context = new MailItemContext();
                    context.Form = this;
                    context.Message = message;
                    this.Invoke(new MethodInvoker(context.UpdateStatusText));

                    // Tested before each item, so with the filter on the 21st countable item
                    // breaks the loop, after its status text was already shown.
                    if (chkIsFilter && (importedCount + duplicateCount) >= 20)
                    {
                        break;
                    }
                    try
                    {
                        MailMessage mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });

                        if (chkDontMigrateDuplicateItem)
                        {
                            ExchangeQueryBuilder exchangeQueryBuilder = new ExchangeQueryBuilder();
                            // A null subject is replaced by Strings.DefaultSubject for the query;
                            // any existing message with an equal subject in the target counts as a
                            // duplicate.
                            exchangeQueryBuilder.Subject.Equals(mailMessage.Subject ?? Strings.DefaultSubject);
                            ExchangeMessageInfoCollection coll = ewsclient.ListMessages(parentFolderInfo.Uri, exchangeQueryBuilder.GetQuery(), false);
                            if (coll.Count <= 0)
                            {
                                ewsclient.AppendMessage(parentFolderInfo.Uri, mailMessage);
                                importedCount++;
                            }
                            else
                            {
                                duplicateCount++;
                            }
                        }
                        else
                        {
                            ewsclient.AppendMessage(parentFolderInfo.Uri, mailMessage);
                            importedCount++;
                        }
                        // Advanced only for imported or duplicate items; failures leave the bar
                        // where it is.
                        this.Invoke(new MethodInvoker(UpdateStatusBarValue));
                    }
                    catch (Exception Ex)
                    {
                        // A single item's failure is counted and logged and the loop moves on to
                        // the next message.
                        failedCount++;
                        if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i36C4 + message.Subject + Strings.i46F2 + importedCount + Strings.i4504 + Ex.Message); } }
                    }
                }

                if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4917 + importedCount + Strings.i5A54 + duplicateCount + Strings.i54EA + failedCount); } }

                if (folderNode.Nodes.Count > 0)
                {
                    foreach (TreeNode childNode in folderNode.Nodes)
                    {
                        // Children reuse parentFolderInfo, so the whole subtree lands in the same
                        // Exchange folder.
                        WriteDataToChildFolder(childNode, parentFolderInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the per-item try, including no matching PST folder, abandons
                // this node and its children.
                if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4504 + ex.Message); } }
            }

        }
    }

    /// <summary>
    /// Calendar version of the flat copy. Every message is cast to MapiCalendar outside the
    /// per-item try, so one item of another type ends the whole node through the outer catch.
    /// </summary>
    private void WriteDataToSingleFolder(TreeNode folderNode, ExchangeFolderInfo parentFolderInfo)
    {
        int importedCount = 0;
        int duplicateCount = 0;
        int failedCount = 0;

        this.selectedFolderName = folderNode.Name;
        this.selectedFolderEntryId = folderNode.Tag.ToString();

        try
        {
            this.Invoke(new MethodInvoker(ResetProgressBar));
            AppendSubFolders(pst.RootFolder);
            this.Invoke(new MethodInvoker(SetProgressBarMax));

            foreach (MapiMessage message in subfolder.EnumerateMapiMessages())
            {
                CalendarItemContext context = new CalendarItemContext();
                context.Form = this;
                context.Message = message;
                this.Invoke(new MethodInvoker(context.UpdateStatusText));
                MapiCalendar calendarItem = (MapiCalendar)message.ToMapiMessageItem();

                // Inclusive whole-day range on the end date: with a range of 1 to 31 March, an end
                // at 23:00 on 31 March has Date 31 March and is kept. Skipped items count toward
                // neither the cap nor the bar.
                if (isSeletedDateRange && (!(calendarItem.EndDate.Date >= fromDate.Date && calendarItem.EndDate.Date <= toDate.Date))) { continue; }
                if (chkIsFilter && (importedCount + duplicateCount) >= 20)
                {
                    break;
                }
                try
                {
                    MailMessage mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                    if (chkDontMigrateDuplicateItem)
                    {
                        ExchangeQueryBuilder exchangeQueryBuilder = new ExchangeQueryBuilder();
                        // Duplicate match needs the same start, end and all-day flag, plus
                        // location only when the item has one.
                        exchangeQueryBuilder.Appointment.Start.On(calendarItem.StartDate);
                        exchangeQueryBuilder.Appointment.End.On(calendarItem.EndDate);
                        if (calendarItem.Location!=null && calendarItem.Location!=string.Empty)
                        {
                            exchangeQueryBuilder.Appointment.Location.Equals(calendarItem.Location);
                        }
                        exchangeQueryBuilder.Appointment.IsAllDayEvent.Equals(calendarItem.IsAllDay);
                        Appointment[] collection = ewsclient.ListAppointments(parentFolderInfo.Uri, exchangeQueryBuilder.GetQuery(), false);
                        // Any appointment returned by the query marks the item as a duplicate and
                        // nothing is appended.
                        if (collection.Length == 0)
                        {
                            ewsclient.AppendMessage(parentFolderInfo.Uri, mailMessage);
                            importedCount++;
                        }
                        else
                        {
                            duplicateCount++;
                        }
                    }
                    else
                    {
                        ewsclient.AppendMessage(parentFolderInfo.Uri, mailMessage);
                        importedCount++;
                    }

                    this.Invoke(new MethodInvoker(UpdateStatusBarValue));
                }
                catch (Exception Ex)
                {
                    failedCount++;
                    if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i36C4 + message.Subject + Strings.i46F2 + importedCount + Strings.i4504 + Ex.Message); } }
                }
            }

            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4917 + importedCount + Strings.i5A54 + duplicateCount + Strings.i54EA + failedCount); } }

            if (folderNode.Nodes.Count > 0)
            {
                foreach (TreeNode childNode in folderNode.Nodes)
                {
                    // Children recurse with the same target folder, as in WriteDataToChildFolder,
                    // but without the Text check.
                    WriteDataToSingleFolder(childNode, parentFolderInfo);
                }
            }
        }
        catch (Exception Ex)
        {
            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4504 + Ex.Message); } }
        }
    }

    /// <summary>
    /// Task version of the flat copy, reached in the shown code only from SelectSingleFolderBrowse
    /// with the mailbox Tasks folder. Each message is cast to MapiTask outside the per-item try.
    /// </summary>
    private void WriteDataToFolder(TreeNode folderNode, ExchangeFolderInfo parentFolderInfo)
    {
        int importedCount = 0;
        int duplicateCount = 0;
        int failedCount = 0;

        this.selectedFolderName = folderNode.Name;
        this.selectedFolderEntryId = folderNode.Tag.ToString();
        try
        {
            this.Invoke(new MethodInvoker(ResetProgressBar));
            AppendSubFolders(pst.RootFolder);
            this.Invoke(new MethodInvoker(SetProgressBarMax));

            foreach (MapiMessage message in subfolder.EnumerateMapiMessages())
            {
                TaskItemContext context = new TaskItemContext();
                context.Form = this;
                context.Message = message;
                this.Invoke(new MethodInvoker(context.UpdateStatusText));
                MapiTask taskItem = (MapiTask)message.ToMapiMessageItem();
                // Range test uses the task's start date, whole days inclusive.
                if (isSeletedDateRange && (!(taskItem.StartDate.Date >= fromDate.Date && taskItem.StartDate.Date <= toDate.Date))) { continue; }
                if (chkIsFilter && (importedCount + duplicateCount) >= 20)
                {
                    break;
                }
                try
                {
                    MailMessage mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                    if (chkDontMigrateDuplicateItem)
                    {
                        ExchangeQueryBuilder exchangeQueryBuilder = new ExchangeQueryBuilder();
                        // Duplicate test by subject only, with no substitute for a null subject
                        // here.
                        exchangeQueryBuilder.Subject.Equals(mailMessage.Subject);
                        ExchangeMessageInfoCollection coll = ewsclient.ListMessages(parentFolderInfo.Uri, exchangeQueryBuilder.GetQuery(), false);
                        if (coll.Count <= 0)
                        {
                            ewsclient.AppendMessage(parentFolderInfo.Uri, mailMessage);
                            importedCount++;
                        }
                        else
                        {
                            duplicateCount++;
                        }
                    }
                    else
                    {
                        ewsclient.AppendMessage(parentFolderInfo.Uri, mailMessage);
                        importedCount++;
                    }

                    this.Invoke(new MethodInvoker(UpdateStatusBarValue));
                }
                catch (Exception Ex)
                {
                    failedCount++;
                    if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i36C4 + message.Subject + Strings.i46F2 + importedCount + Strings.i4504 + Ex.Message); } }
                }
            }

            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4917 + importedCount + Strings.i5A54 + duplicateCount + Strings.i54EA + failedCount); } }

            if (folderNode.Nodes.Count > 0)
            {
                foreach (TreeNode childNode in folderNode.Nodes)
                {
                    WriteDataToFolder(childNode, parentFolderInfo);
                }
            }
        }
        catch (Exception ex)
        {
            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4504 + ex.Message); } }
        }
    }

    /// <summary>
    /// Rebuilds the checked hierarchy under parentFolderInfo: a checked node gets an Exchange
    /// folder of the same name, created if missing, and its children go inside it. Unchecked nodes
    /// add no folder; their children are placed directly under the same parent.
    /// </summary>
    private void SelectFolderBrowse(TreeNode folderNode, ExchangeFolderInfo parentFolderInfo)
    {

        int importedCount = 0;
        int duplicateCount = 0;
        int failedCount = 0;
        // Replaced by the found or created folder for checked nodes; the recursion at the end uses
        // it as the children's parent.
        ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();
        this.selectedFolderName = folderNode.Name;

        if (folderNode.Checked)
        {
            try
            {
                this.selectedFolderEntryId = folderNode.Tag.ToString();
                this.Invoke(new MethodInvoker(ResetProgressBar));

                // Folder is resolved before AppendSubFolders and the progress setup, so a failure
                // here skips the node's items and its children.
                if (!ewsclient.FolderExists(parentFolderInfo.Uri, selectedFolderName, out folderInfo))
                {
                    folderInfo = ewsclient.CreateFolder(parentFolderInfo.Uri, selectedFolderName);
                }

                AppendSubFolders(pst.RootFolder);
                this.Invoke(new MethodInvoker(SetProgressBarMax));


                // Declared outside the loop. Each item's conversion below replaces it.
                MailMessage mailMessage = new MailMessage();
                foreach (MapiMessage message in subfolder.EnumerateMapiMessages())
                {
                    CheckedMailItemContext context = new CheckedMailItemContext();
                    context.Form = this;
                    context.Message = message;
                    this.Invoke(new MethodInvoker(context.UpdateStatusText));

                    // Cap check runs before the item is converted, so at most 20 items per folder
                    // when the filter is on.
                    if (chkIsFilter && (importedCount + duplicateCount) >= 20)
                    {
                        break;
                    }

                    try
                    {
                        // Placeholder that is replaced only in the Strings.i46F1 branch; in every
                        // other branch it stays an empty MapiCalendar.
                        MapiCalendar calendarItem = new MapiCalendar();

                        // Conversion depends on the PST folder's ContainerClass: some item types
                        // are saved to a stream in their own format and reloaded as a MailMessage,
                        // the rest convert directly.
                        if (subfolder.ContainerClass == Strings.i46F1)
                        {
                            calendarItem = (MapiCalendar)message.ToMapiMessageItem();
                            MemoryStream stream = new MemoryStream();
                            calendarItem.Save(stream, AppointmentSaveFormat.Msg);

                            mailMessage = MailMessage.Load(stream);
                        }
                        else if (subfolder.ContainerClass == Strings.i46FD)
                        {
                            MapiContact contact = (MapiContact)message.ToMapiMessageItem();
                            MemoryStream memoryStream = new MemoryStream();
                            contact.Save(memoryStream, ContactSaveFormat.MHtml);
                            mailMessage = MailMessage.Load(memoryStream);
                        }
                        else if (subfolder.ContainerClass == Strings.i4709)
                        {
                            MapiJournal journalMessage = (MapiJournal)message.ToMapiMessageItem();
                            MemoryStream memoryStream = new MemoryStream();
                            journalMessage.Save(memoryStream);
                            mailMessage = MailMessage.Load(memoryStream);
                        }
                        else if (subfolder.ContainerClass == Strings.i4715)
                        {
                            MapiNote note = (MapiNote)message.ToMapiMessageItem();
                            MemoryStream memoryStream = new MemoryStream();
                            note.Save(memoryStream, NoteSaveFormat.Msg);
                            mailMessage = MailMessage.Load(memoryStream);
                        }
                        else if (subfolder.ContainerClass == Strings.i4734)
                        {
                            mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }
                        else
                        {
                            mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        }


                        // For ContainerClass equal to Strings.i4751 the range test reads
                        // calendarItem's EndDate; for every other class it reads the converted
                        // message's Date. Both compare whole days inclusive.
                        if (subfolder.ContainerClass == Strings.i4751)
                        {
                            // continue inside the try skips the item without counting it or moving
                            // the progress bar.
                            if (isSeletedDateRange && (!(calendarItem.EndDate.Date >= fromDate.Date && calendarItem.EndDate.Date <= toDate.Date))) { continue; }
                        }
                        else
                        {
                            if (isSeletedDateRange && (!(mailMessage.Date.Date >= fromDate.Date && mailMessage.Date.Date <= toDate.Date))) { continue; }
                        }

                        if (subfolder.ContainerClass == Strings.i4751)
                        {
                            // This routine appends without any duplicate query, whatever
                            // chkDontMigrateDuplicateItem says, so duplicateCount stays 0 in its
                            // log line.
                            ewsclient.AppendMessage(folderInfo.Uri, mailMessage);
                            importedCount++;
                        }
                        else
                        {
                            // AppendMessage returns the new item's id, which SetReadFlag needs to
                            // copy the PST read state.
                            string guid = ewsclient.AppendMessage(folderInfo.Uri, mailMessage);
                            if ((message.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                            {
                                ewsclient.SetReadFlag(guid, true);
                            }
                            importedCount++;
                        }

                        this.Invoke(new MethodInvoker(UpdateStatusBarValue));
                    }
                    catch (Exception Ex)
                    {
                        failedCount++;
                        if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i36C4 + message.Subject + Strings.i46F2 + importedCount + Strings.i4504 + Ex.Message); } }
                    }
                }

                if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4917 + importedCount + Strings.i5A54 + duplicateCount + Strings.i54EA + failedCount); } }

                if (folderNode.Nodes.Count > 0)
                {
                    foreach (TreeNode childNode in folderNode.Nodes)
                    {
                        // Children go inside this node's own Exchange folder, which keeps the PST
                        // nesting.
                        SelectFolderBrowse(childNode, folderInfo);

                    }
                }
            }
            catch (Exception Ex)
            {
                if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4504 + Ex.Message); } }
            }

        }
        else
        {
            if (folderNode.Nodes.Count > 0)
            {
                foreach (TreeNode childNode in folderNode.Nodes)
                {
                    // An unchecked node passes its parent through, so checked descendants attach
                    // one level higher.
                    SelectFolderBrowse(childNode, parentFolderInfo);
                }
            }
        }
    }

    /// <summary>
    /// Maps each checked PST folder to an Exchange target and copies its items with read state and
    /// optional duplicate checks. Contacts, calendar and task folders are handed to the flat
    /// writers with the mailbox's default folder and return at once; mail folders map by name to
    /// well-known folders or to a found or created folder under the parent.
    /// </summary>
    private void SelectSingleFolderBrowse(TreeNode folderNode, ExchangeFolderInfo parentFolderInfo)
    {
        int importedCount = 0;
        int duplicateCount = 0;
        int failedCount = 0;
        ExchangeFolderInfo folderInfo = new ExchangeFolderInfo();

        if (folderNode.Checked)
        {
            try
            {
                this.selectedFolderName = folderNode.Name;
                this.selectedFolderEntryId = folderNode.Tag.ToString();
                this.Invoke(new MethodInvoker(ResetProgressBar));

                AppendSubFolders(pst.RootFolder);
                if (subfolder.ContainerClass == Strings.i46FD)
                {
                    WriteDataToChildFolder(folderNode, ewsclient.GetFolderInfo(ewsclient.MailboxInfo.ContactsUri));
                    // Returning here skips this method's own loop and recursion;
                    // WriteDataToChildFolder walks the children itself, and only for nodes whose
                    // Text contains Strings.i4F4A.
                    return;
                }
                else if (subfolder.ContainerClass == Strings.i46F1)
                {
                    WriteDataToSingleFolder(folderNode, ewsclient.GetFolderInfo(ewsclient.MailboxInfo.CalendarUri));
                    return;
                }
                else if (subfolder.ContainerClass == Strings.i4734)
                {
                    WriteDataToFolder(folderNode, ewsclient.GetFolderInfo(ewsclient.MailboxInfo.TasksUri));
                    return;
                }
                else
                {
                    if (selectedFolderName == Strings.i46A1)
                    {
                        // An Inbox-named folder at the top level maps to the mailbox Inbox; deeper
                        // down it becomes an ordinary found or created subfolder.
                        if (parentFolderInfo.Uri == ewsclient.MailboxInfo.RootUri)
                        {
                            folderInfo = ewsclient.GetFolderInfo(ewsclient.MailboxInfo.InboxUri);
                        }
                        else
                        {
                            if (!ewsclient.FolderExists(parentFolderInfo.Uri, selectedFolderName, out folderInfo))
                            {
                                folderInfo = ewsclient.CreateFolder(parentFolderInfo.Uri, selectedFolderName);
                            }
                        }
                    }
                    else if (selectedFolderName == Strings.i499D)
                    {
                        folderInfo = ewsclient.GetFolderInfo(ewsclient.MailboxInfo.DraftsUri);
                    }
                    else if (selectedFolderName == Strings.i46BC)
                    {
                        folderInfo = ewsclient.GetFolderInfo(ewsclient.MailboxInfo.OutboxUri);
                    }
                    else if (selectedFolderName == Strings.i46E1)
                    {
                        folderInfo = ewsclient.GetFolderInfo(ewsclient.MailboxInfo.SentItemsUri);
                    }
                    else if (selectedFolderName.Contains(Strings.i5E24))
                    {
                        folderInfo = ewsclient.GetFolderInfo(ewsclient.MailboxInfo.JunkeMailsUri);
                    }
                    else if (selectedFolderName == Strings.i46AC)
                    {
                        folderInfo = ewsclient.GetFolderInfo(ewsclient.MailboxInfo.DeletedItemsUri);
                    }
                    else if (subfolder.ContainerClass == Strings.i4715)
                    {
                        folderInfo = ewsclient.GetFolderInfo(ewsclient.MailboxInfo.NotesUri);
                    }
                    else if (subfolder.ContainerClass == Strings.i4734)
                    {
                        folderInfo = ewsclient.GetFolderInfo(ewsclient.MailboxInfo.TasksUri);
                    }
                    else if (subfolder.ContainerClass == Strings.i4709)
                    {
                        folderInfo = ewsclient.GetFolderInfo(ewsclient.MailboxInfo.JournalUri);
                    }
                    else
                    {
                        // A parent without a Uri is treated as the mailbox root.
                        if (parentFolderInfo.Uri == null)
                        {
                            // First FolderExists call only tests; the out overload then fetches
                            // the folder, otherwise it is created.
                            if (ewsclient.FolderExists(ewsclient.MailboxInfo.RootUri,selectedFolderName))
                                ewsclient.FolderExists(ewsclient.MailboxInfo.RootUri, selectedFolderName, out folderInfo);
                            else
                               folderInfo = ewsclient.CreateFolder(ewsclient.MailboxInfo.RootUri, selectedFolderName);
                        }
                        else
                        {
                            if (ewsclient.FolderExists(parentFolderInfo.Uri, selectedFolderName))
                                ewsclient.FolderExists(parentFolderInfo.Uri, selectedFolderName, out folderInfo);
                            else
                                folderInfo = ewsclient.CreateFolder(parentFolderInfo.Uri, selectedFolderName);
                        }
                    }

                }
                // Progress maximum is set only on the general path; the early-return routes set it
                // inside their own writers.
                this.Invoke(new MethodInvoker(SetProgressBarMaxAndShowLoading));
                MailMessage mailMessage = new MailMessage();
                foreach (MapiMessage message in subfolder.EnumerateMapiMessages())
                {
                    DeliveredMailContext context = new DeliveredMailContext();
                    context.Form = this;
                    context.Message = message;
                    this.Invoke(new MethodInvoker(context.UpdateStatusText));
                    // Range test uses the PST delivery time, whole days inclusive.
                    if (isSeletedDateRange && (!(message.DeliveryTime.Date >= fromDate.Date && message.DeliveryTime.Date <= toDate.Date))) { continue; }
                    if (chkIsFilter && (importedCount + duplicateCount) >= 20)
                    {
                        break;
                    }

                    try
                    {
                        mailMessage = message.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true });
                        if (chkDontMigrateDuplicateItem)
                        {
                            ExchangeQueryBuilder exchangeQueryBuilder = new ExchangeQueryBuilder();
                            // Items whose folder class equals Strings.i4715 are matched on
                            // subject, plus body when it isn't empty. All others are matched on
                            // MessageId in two forms, bare or between Strings.i5E48 and
                            // Strings.i4624, so either stored form is found.
                            if (subfolder.ContainerClass == Strings.i4715)
                            {
                                exchangeQueryBuilder.Subject.Equals(mailMessage.Subject);
                                if (mailMessage.Body != null && mailMessage.Body != string.Empty)
                                {
                                    exchangeQueryBuilder.Body.Equals(mailMessage.Body);
                                }
                            }
                            else
                            {
                                exchangeQueryBuilder.Or(exchangeQueryBuilder.MessageId.Equals(mailMessage.MessageId), exchangeQueryBuilder.MessageId.Equals(Strings.i5E48 + mailMessage.MessageId + Strings.i4624));
                            }

                            ExchangeMessageInfoCollection collection = ewsclient.ListMessages(folderInfo.Uri, exchangeQueryBuilder.GetQuery(), false);

                            // Any match in the target folder counts the item as a duplicate and
                            // skips it.
                            if (collection.Count <= 0)
                            {
                                string guid = ewsclient.AppendMessage(folderInfo.Uri, mailMessage);
                                if ((message.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                                {
                                    ewsclient.SetReadFlag(guid, true);
                                }
                                importedCount++;
                            }
                            else
                            {
                                duplicateCount++;
                            }
                        }
                        else
                        {
                            string guid = ewsclient.AppendMessage(folderInfo.Uri, mailMessage);
                            if ((message.Flags & MapiMessageFlags.MSGFLAG_READ) == MapiMessageFlags.MSGFLAG_READ)
                            {
                                ewsclient.SetReadFlag(guid, true);
                            }
                            importedCount++;
                        }

                        this.Invoke(new MethodInvoker(UpdateStatusBarValue));
                    }
                    catch (Exception Ex)
                    {
                        // An exception with the message Strings.i4640 is neither counted as failed
                        // nor logged.
                        if (Ex.Message != Strings.i4640)
                        {
                            failedCount++;
                            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i36C4 + message.Subject + Strings.i46F2 + importedCount + Strings.i4504 + Ex.Message); } }
                        }
                    }
                }

                if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4917 + importedCount + Strings.i5A54 + duplicateCount + Strings.i54EA + failedCount); } }

                if (folderNode.Nodes.Count > 0)
                {
                    foreach (TreeNode childNode in folderNode.Nodes)
                    {
                        // Children use this node's resolved folder as their parent, so subfolders
                        // of a well-known folder are created inside it.
                        SelectSingleFolderBrowse(childNode, folderInfo);
                    }
                }

            }
            catch (Exception Ex)
            {
                if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i397F + selectedFolderName + Strings.i4504 + Ex.Message); } }
            }

        }
        else
        {
            if (folderNode.Nodes.Count > 0)
            {
                foreach (TreeNode childNode in folderNode.Nodes)
                {
                    SelectSingleFolderBrowse(childNode, parentFolderInfo);
                }
            }
        }
    }

    #endregion Function

    #region Event Handling Region

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // Cancel acts when ThreadState equals Running exactly, or when the worker has stopped
        // without closing the dialog. A worker paused by Hide or by network loss is Suspended,
        // and one blocked in a call is WaitSleepJoin, so in those states the click does nothing.
        if (th != null && (th.ThreadState == System.Threading.ThreadState.Running || !th.IsAlive))
        {
            // The abort surfaces in the worker as ThreadAbortException; the catch blocks in
            // StartProgress test for that type so they skip the error dialog.
            th.Abort();
            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + " - Main Thread Aborted"); } }
            // Tells the caller of ShowDialog that the import was cancelled rather than finished.
            DialogResult = DialogResult.Abort;
            Close();
        }
    }

    private void btnHide_Click(object sender, EventArgs e)
    {
        // The button text doubles as the pause state. "Hide" means the worker is running and
        // "Show" means it is suspended. A worker that has stopped can't be paused.
        if (!th.IsAlive)
        {
            return;
        }
        if (btnHide.Text == "Hide")
        {
            // Pause and resume are logged before the thread state changes.
            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i5497); } }
            btnHide.Text = "Show";
            th.Suspend();
        }
        else
        {
            if (chkLogFile) { using (StreamWriter w = new StreamWriter(GetLogFilePath(), true)) { w.WriteLine(DateTime.Now + Strings.i5423); } }
            btnHide.Text = "Hide";
            th.Resume();
        }
    }
    private void PstExchangeMigrationForm_Load(object sender, EventArgs e)
    {
        // Started in Load, when the form's handle already exists, because the worker calls Invoke
        // from its first folder on.
        th= new Thread(new ThreadStart(WorkerThread));
        th.Start();
    }

    /// <summary>
    /// A worker still paused when the dialog closes is resumed only to be aborted, so that it ends
    /// and does not keep the process alive.
    /// </summary>
    private void PstExchangeMigrationForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        if (btnHide.Text == "Show")
        {
            th.Resume();
            th.Abort();
        }
    }

    /// <summary>
    /// Runs through Invoke at the start of each folder, resetting the bar and naming the folder
    /// being checked.
    /// </summary>
    private void ResetProgressBar()
    {
        progressBar.Value = 0;
        lblMessage.Text = "Verifying Folder - " + this.selectedFolderName + " ...";
    }
    private void SetProgressBarMax()
    {
        if (chkIsFilter)
        {
            progressBar.Maximum = 20;
        }
        else
        {
            // Uses the PST folder's item count; a folder with 0 items leaves the bar at 0 for its
            // whole run.
            progressBar.Maximum = this.subfolder.ContentCount;
        }
    }

    private void UpdateStatusBarValue()
    {
        // Clamped so extra calls never push Value past Maximum, which would throw.
        if (progressBar.Value < progressBar.Maximum)
        {
            progressBar.Value++;
        }
    }

    private void ImportDone()
    {
        // Setting DialogResult before Close is what lets the caller of ShowDialog see OK.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Same maximum rule as SetProgressBarMax, plus a loading label; used only by
    /// SelectSingleFolderBrowse once the target folder is resolved.
    /// </summary>
    private void SetProgressBarMaxAndShowLoading()
    {
        if (chkIsFilter)
        {
            progressBar.Maximum = 20;
        }
        else
        {
            progressBar.Maximum = this.subfolder.ContentCount;
        }
        lblMessage.Text = "Loading from " + this.selectedFolderName + " ...";
    }

    #endregion Event Handling Region

    #region Contexts

    private sealed partial class MailItemContext
    {
        /// <summary>
        /// Carries one message and its form into a parameterless delegate, so UpdateStatusText can
        /// run on the UI thread through Invoke.
        /// </summary>
        public MapiMessage Message;
        public PstExchangeMigrationForm Form;
    }

    private sealed partial class CalendarItemContext
    {
        /// <summary>
        /// Same pair for the calendar loop in WriteDataToSingleFolder; a new instance is made for
        /// every message.
        /// </summary>
        public MapiMessage Message;
        public PstExchangeMigrationForm Form;
    }

    private sealed partial class TaskItemContext
    {
        /// <summary>
        /// Same pair for the task loop in WriteDataToFolder.
        /// </summary>
        public MapiMessage Message;
        public PstExchangeMigrationForm Form;
    }

    private sealed partial class CheckedMailItemContext
    {
        /// <summary>
        /// Same pair for the hierarchy copy in SelectFolderBrowse.
        /// </summary>
        public MapiMessage Message;
        public PstExchangeMigrationForm Form;
    }

    private sealed partial class DeliveredMailContext
    {
        /// <summary>
        /// Same pair for the mail loop in SelectSingleFolderBrowse.
        /// </summary>
        public MapiMessage Message;
        public PstExchangeMigrationForm Form;
    }

    #endregion Contexts
}
