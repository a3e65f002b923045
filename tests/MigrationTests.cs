using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Xunit;

public class MigrationTests
{
    /// <summary>
    /// xUnit creates a new class instance per test, so each test builds its own client on the root
    /// folder URI, and that client serves both the dialog and the read-back checks.
    /// </summary>
    private readonly EWSClient client = new EWSClient(Strings.RootFolderUri);

    [Fact]
    public void MappedMigrationFillsTheMailboxFoldersAndKeepsReadState()
    {
        // Collects each text the status label shows; setup attaches the handler before ShowDialog,
        // so no early text is missed.
        List<string> texts = new List<string>();
        DialogResult result = Migration.Run(this.client,
            "<folder name='i46A1' class='IPF.Note'><message class='IPM.Note' subject='Hello' read='true'/><message class='IPM.Note' subject='Report'/>" +
            "<folder name='Projects' class='IPF.Note'><message class='IPM.Note' subject='Plan'/></folder></folder>" +
            "<folder name='i46E1' class='IPF.Note'><message class='IPM.Note' subject='Sent'/></folder>" +
            "<folder name='Cal' class='i46F1'><message class='IPM.Appointment' subject='Meeting' start='2026-03-02T10:00:00' end='2026-03-02T11:00:00'/></folder>" +
            "<folder name='Todo' class='i4734'><message class='IPM.Task' subject='Expenses'/></folder>" +
            "<folder name='Sticky' class='i4715'><message class='IPM.StickyNote' subject='Parking' read='true'/></folder>" +
            "<folder name='Family' class='IPF.Note'><message class='IPM.Note' subject='Photos'/></folder>",
            setup: form => form.Controls["lblMessage"].TextChanged += (sender, e) => texts.Add(((Control)sender).Text));

        Assert.Equal(DialogResult.OK, result);
        // With no new folder and not all folders, each folder is matched by name or class onto the
        // mailbox's own folders, subfolders follow their parent, and read state carries over as
        // the "(read)" suffix shows.
        Assert.Equal(new[] { "Hello (read)", "Report" }, Migration.Items(this.client, "Inbox"));
        Assert.Equal(new[] { "Plan" }, Migration.Items(this.client, "Inbox/Projects"));
        Assert.Equal(new[] { "Sent" }, Migration.Items(this.client, "Sent Items"));
        Assert.Equal(new[] { "Meeting" }, Migration.Items(this.client, "Calendar"));
        Assert.Equal(new[] { "Expenses" }, Migration.Items(this.client, "Tasks"));
        Assert.Equal(new[] { "Parking (read)" }, Migration.Items(this.client, "Notes"));
        // A folder matched by neither name nor class is created under its own name at the top.
        Assert.Equal(new[] { "Photos" }, Migration.Items(this.client, "Family"));
        // The status label names each item as it is copied.
        Assert.Contains("Migrating - Report ...", texts);
    }

    [Fact]
    public void NamedNewFolderConvertsItemsByClassAndPutsUncheckedFoldersChildrenInTheParent()
    {
        // Under a new folder each PST folder keeps its name whatever its class, and every item
        // type converts; unchecking Mail drops its own item, while its checked child Kept still
        // lands, directly under Imported.
        DialogResult result = Migration.Run(this.client,
            "<folder name='Cal' class='i46F1'><message class='IPM.Appointment' subject='Meeting' start='2026-03-02T10:00:00' end='2026-03-02T11:00:00'/></folder>" +
            "<folder name='People' class='i46FD'><message class='IPM.Contact' subject='Ada'>ada@test</message></folder>" +
            "<folder name='Log' class='i4709'><message class='IPM.Activity' subject='Call'/></folder>" +
            "<folder name='Sticky' class='i4715'><message class='IPM.StickyNote' subject='Parking' read='true'/></folder>" +
            "<folder name='Mail' class='IPF.Note'><message class='IPM.Note' subject='Skipped'/>" +
            "<folder name='Kept' class='IPF.Note'><message class='IPM.Note' subject='Inside' read='true'/></folder></folder>",
            newFolder: "Imported", uncheck: "Mail");

        Assert.Equal(DialogResult.OK, result);
        Assert.Equal(new[] { "Meeting" }, Migration.Items(this.client, "Imported/Cal"));
        Assert.Equal(new[] { "Ada" }, Migration.Items(this.client, "Imported/People"));
        Assert.Equal(new[] { "Call" }, Migration.Items(this.client, "Imported/Log"));
        Assert.Equal(new[] { "Parking (read)" }, Migration.Items(this.client, "Imported/Sticky"));
        Assert.Equal(new[] { "Inside (read)" }, Migration.Items(this.client, "Imported/Kept"));
        // No folder is made for the unchecked node.
        Assert.False(this.client.FolderExists(this.client.MailboxInfo.RootUri, "Imported/Mail"));
    }

    [Fact]
    public void AllFoldersCopiesTheTreeUnderTheRootFolderUri()
    {
        // With allFolders the dialog gets the all-folders flag and not the mapping flag, so folder
        // names are kept as they are.
        DialogResult result = Migration.Run(this.client, "<folder name='i46A1' class='IPF.Note'><message class='IPM.Note' subject='Hello'/></folder>", allFolders: true);

        Assert.Equal(DialogResult.OK, result);
        // The folder keeps its own name instead of being mapped, so Inbox stays empty.
        Assert.Equal(new[] { "Hello" }, Migration.Items(this.client, "i46A1"));
        Assert.Empty(Migration.Items(this.client, "Inbox"));
    }

    [Fact]
    public void AllFoldersInAnotherMailboxShowsTheInvalidFolderDialog()
    {
        // A client for a different mailbox URL, while the all-folders copy targets the root folder
        // URI.
        EWSClient elsewhere = new EWSClient("https://mail.test/ews");
        frmMigrationInvalidNewFolderName shown = null;
        Exception hideError = null;
        DialogResult result = Migration.Run(elsewhere, "<folder name='i46A1' class='IPF.Note'><message class='IPM.Note' subject='Hello'/></folder>", allFolders: true,
            setup: form => Migration.Every(form, () =>
            {
                frmMigrationInvalidNewFolderName frm = Application.OpenForms.OfType<frmMigrationInvalidNewFolderName>().FirstOrDefault();
                // The first tick that finds the invalid-name dialog visible records it and accepts
                // it; BeginInvoke queues the click on that form's thread rather than running it
                // inside this tick.
                if (shown == null && frm != null && frm.Visible)
                {
                    shown = frm;
                    frm.BeginInvoke(new MethodInvoker(frm.AcceptButton.PerformClick));
                }
                else if (shown != null && !shown.Visible)
                {
                    // The worker has stopped without closing the dialog; Hide must not fail.
                    Migration.Worker(form).Join(5000);
                    hideError = Record.Exception(() => ((Button)form.Controls["btnHide"]).PerformClick());
                    form.Close();
                }
            }));

        // The error dialog appeared and closed with OK, the migration dialog was closed by the
        // test rather than ending with OK, and nothing reached the other mailbox.
        Assert.NotNull(shown);
        Assert.False(shown.Visible);
        Assert.Equal(DialogResult.OK, shown.DialogResult);
        Assert.NotEqual(DialogResult.OK, result);
        Assert.Null(hideError);
        Assert.Empty(Migration.Items(elsewhere, "Inbox"));
    }

    [Fact]
    public void PersonalFilesImportFlattensMarkedFoldersIntoATimestampedFolder()
    {
        // With this import type only the two folders sharing the name marker are copied, parent
        // and child flattened into one new top-level folder; Plain is left out.
        DialogResult result = Migration.Run(this.client,
            "<folder name='Archive i4F4A' class='IPF.Note'><message class='IPM.Note' subject='Old'/>" +
            "<folder name='Older i4F4A' class='IPF.Note'><message class='IPM.Note' subject='Oldest'/></folder></folder>" +
            "<folder name='Plain' class='IPF.Note'><message class='IPM.Note' subject='Skipped'/></folder>",
            importType: Strings.i46ED);

        Assert.Equal(DialogResult.OK, result);
        // Single proves exactly one such folder exists, and its name is checked by prefix and
        // suffix because the part between them is a timestamp.
        ExchangeFolderInfo folder = this.client.ListSubFolders(this.client.MailboxInfo.RootUri).Single(f => f.DisplayName.StartsWith("i4797"));
        Assert.EndsWith("i5D80", folder.DisplayName);
        // The parent's item comes before the child's.
        Assert.Equal(new[] { "Old", "Oldest" }, Migration.Items(this.client, folder.DisplayName));
    }

    [Fact]
    public void CalendarImportCopiesAppointmentsIntoATimestampedFolder()
    {
        // The nested Holidays folder is not kept as a folder; its all-day item joins the parent's
        // item in one new folder.
        DialogResult result = Migration.Run(this.client,
            "<folder name='Cal' class='i46F1'><message class='IPM.Appointment' subject='Meeting' start='2026-03-02T10:00:00' end='2026-03-02T11:00:00'/>" +
            "<folder name='Holidays' class='i46F1'><message class='IPM.Appointment' subject='Easter' start='2026-04-06T00:00:00' end='2026-04-07T00:00:00' allday='true'/></folder></folder>",
            importType: Strings.i46E8);

        Assert.Equal(DialogResult.OK, result);
        ExchangeFolderInfo folder = this.client.ListSubFolders(this.client.MailboxInfo.RootUri).Single(f => f.DisplayName.StartsWith("i47BE"));
        Assert.Equal(new[] { "Meeting", "Easter" }, Migration.Items(this.client, folder.DisplayName));
    }

    [Fact]
    public void TrialLimitStopsEachFolderAfterTwentyItems()
    {
        // Each folder holds 25 mails and trial mode copies only 20 of each, not 20 in all; the
        // dialog result is not checked here.
        Migration.Run(this.client,
            "<folder name='i46A1' class='IPF.Note'>" + Migration.Mails(25, "a") + "</folder><folder name='Other' class='IPF.Note'>" + Migration.Mails(25, "b") + "</folder>",
            trial: true);

        Assert.Equal(20, Migration.Items(this.client, "Inbox").Length);
        Assert.Equal(20, Migration.Items(this.client, "Other").Length);
    }

    [Fact]
    public void DateRangeFiltersMailByDeliveryAppointmentsByEndAndTasksByStart()
    {
        // The range runs from 1 March 12:00 to 31 March 00:00. Mail is judged by delivery time,
        // yet Early at 08:00 on the first day and In at 23:00 on the last both stay while Out,
        // just past midnight, goes, so both end days count whole. Appointments are judged by end:
        // Ends in ends on 1 March though delivered in May, Ends out ends on 1 April though
        // delivered in range. Tasks are judged by start in the same way.
        Migration.Run(this.client,
            "<folder name='i46A1' class='IPF.Note'><message class='IPM.Note' subject='Early' date='2026-03-01T08:00:00'/><message class='IPM.Note' subject='In' date='2026-03-31T23:00:00'/><message class='IPM.Note' subject='Out' date='2026-04-01T00:30:00'/></folder>" +
            "<folder name='Cal' class='i46F1'><message class='IPM.Appointment' subject='Ends in' date='2026-05-01T00:00:00' start='2026-02-28T22:00:00' end='2026-03-01T01:00:00'/>" +
            "<message class='IPM.Appointment' subject='Ends out' date='2026-03-10T00:00:00' start='2026-03-31T22:00:00' end='2026-04-01T01:00:00'/></folder>" +
            "<folder name='Todo' class='i4734'><message class='IPM.Task' subject='Starts in' date='2026-05-01T00:00:00' start='2026-03-15T09:00:00'/>" +
            "<message class='IPM.Task' subject='Starts out' date='2026-03-15T00:00:00' start='2026-02-15T09:00:00'/></folder>",
            from: new DateTime(2026, 3, 1, 12, 0, 0), to: new DateTime(2026, 3, 31));

        Assert.Equal(new[] { "Early", "In" }, Migration.Items(this.client, "Inbox"));
        Assert.Equal(new[] { "Ends in" }, Migration.Items(this.client, "Calendar"));
        Assert.Equal(new[] { "Starts in" }, Migration.Items(this.client, "Tasks"));
    }

    [Fact]
    public void DuplicatesAreFoundByMessageIdSubjectAndBodyAppointmentAndSubject()
    {
        // Mail duplicates go by message id: A again shares a@test and is dropped, B is dropped
        // after B wrapped, and the last A stays despite its repeated subject since its id is new.
        // Notes need subject and body to match, so only the third N goes. Appointment times are
        // not compared: M2 has other hours but M1's location and is dropped, while M3 with another
        // location and M4, all-day without one, stay. The two tasks match by subject.
        Migration.Run(this.client,
            "<folder name='i46A1' class='IPF.Note'><message class='IPM.Note' subject='A' id='a@test'/><message class='IPM.Note' subject='A again' id='a@test'/>" +
            "<message class='IPM.Note' subject='B wrapped' id='i5E48b@testi4624'/><message class='IPM.Note' subject='B' id='b@test'/><message class='IPM.Note' subject='A' id='c@test'/></folder>" +
            "<folder name='Sticky' class='i4715'><message class='IPM.StickyNote' subject='N'>x</message><message class='IPM.StickyNote' subject='N'>y</message><message class='IPM.StickyNote' subject='N'>x</message></folder>" +
            "<folder name='Cal' class='i46F1'><message class='IPM.Appointment' subject='M1' start='2026-03-02T10:00:00' end='2026-03-02T11:00:00' location='R1'/>" +
            "<message class='IPM.Appointment' subject='M2' start='2026-03-02T15:00:00' end='2026-03-02T16:00:00' location='R1'/>" +
            "<message class='IPM.Appointment' subject='M3' start='2026-03-02T10:00:00' end='2026-03-02T11:00:00' location='R2'/>" +
            "<message class='IPM.Appointment' subject='M4' start='2026-03-02T10:00:00' end='2026-03-02T11:00:00' allday='true'/></folder>" +
            "<folder name='Todo' class='i4734'><message class='IPM.Task' subject='T'/><message class='IPM.Task' subject='T'/></folder>",
            skipDuplicates: true);

        Assert.Equal(new[] { "A", "B wrapped", "A" }, Migration.Items(this.client, "Inbox"));
        Assert.Equal(new[] { "N", "N" }, Migration.Items(this.client, "Notes"));
        Assert.Equal(new[] { "M1", "M3", "M4" }, Migration.Items(this.client, "Calendar"));
        Assert.Equal(new[] { "T" }, Migration.Items(this.client, "Tasks"));
    }

    [Fact]
    public void LogFileRecordsStartEachFolderFailuresAndEnd()
    {
        // LogFolder ends with the separator, so the checks below append to it directly.
        string folder = Migration.LogFolder();
        string cal = "<folder name='Cal' class='i46F1'><message class='IPM.Appointment' subject='Meeting' start='2026-03-02T10:00:00' end='2026-03-02T11:00:00'/><message class='IPM.Note' subject='Stray'/></folder>";
        Migration.Run(this.client, cal, newFolder: "Imported", log: folder);

        // The logged run creates a subdirectory under the folder and exactly one matching text
        // file.
        Assert.True(Directory.Exists(folder + "i56"));
        string[] lines = File.ReadAllLines(Directory.GetFiles(folder, "i5DD7*.txt").Single());
        // Four lines: the start, the Stray item's failure in folder Cal, Cal's summary, and the
        // end; Meeting converts into Imported and logs no failure.
        Assert.Equal(4, lines.Length);
        Assert.EndsWith("i4756", lines[0]);
        Assert.Contains("i397FCali36C4Strayi46F21i4504", lines[1]);
        Assert.EndsWith("i397FCali49171i5A540i54EA1", lines[2]);
        Assert.EndsWith("i46C1", lines[3]);

        // Mapped onto the calendar, the stray item fails outside the per-item block and ends the folder.
        folder = Migration.LogFolder();
        // The same XML without a new folder; a fresh log folder keeps Single from seeing the first
        // run's file.
        Migration.Run(this.client, cal, log: folder);
        lines = File.ReadAllLines(Directory.GetFiles(folder, "i5DD7*.txt").Single());
        Assert.Contains("i397FCali4504", lines[1]);
    }

    [Fact]
    public void HideSuspendsTheMigrationAndShowResumesIt()
    {
        string folder = Migration.LogFolder();
        Task networkBack = null;
        // MaxValue marks not yet hidden: DateTime.Now minus it is negative, so both timed branches
        // below stay off until Hide is clicked.
        DateTime hiddenAt = DateTime.MaxValue;
        // Minus one marks a progress value not yet sampled.
        int shownAtHide = -1;
        int shownLater = -1;
        DialogResult result = Migration.Run(this.client, "<folder name='i46A1' class='IPF.Note'>" + Migration.Mails(2000, "m") + "</folder>", log: folder,
            setup: form => Migration.Every(form, () =>
            {
                Button hide = (Button)form.Controls["btnHide"];
                int progress = ((ProgressBar)form.Controls["progressBar"]).Value;
                // Hide is clicked on the first tick that sees progress, so the migration is
                // stopped part way.
                if (hiddenAt == DateTime.MaxValue && progress > 0)
                {
                    hide.PerformClick();
                    hiddenAt = DateTime.Now;
                }
                else if (shownAtHide < 0 && DateTime.Now - hiddenAt > TimeSpan.FromMilliseconds(100))
                {
                    shownAtHide = progress;
                }
                else if (hide.Text == "Show" && DateTime.Now - hiddenAt > TimeSpan.FromMilliseconds(400))
                {
                    shownLater = progress;
                    hide.PerformClick();
                    networkBack = Task.Run(() => Migration.NetworkChanged(form, true));
                }
            }));

        Assert.Equal(DialogResult.OK, result);
        // Hidden part way, progress did not move between the two samples, so the worker was
        // suspended, and once resumed it finished all 2000 items.
        Assert.InRange(shownAtHide, 1, 1999);
        Assert.Equal(shownAtHide, shownLater);
        // The network handler, called off the dialog's thread, threw nothing.
        Assert.Null(Record.Exception(() => networkBack.Wait()));
        Assert.Equal(2000, Migration.Items(this.client, "Inbox").Length);
        string log = File.ReadAllText(Directory.GetFiles(folder, "*.txt").Single());
        Assert.True(log.IndexOf("i5497") < log.IndexOf("i5423"));
    }

    [Fact]
    public void ClosingWhileHiddenEndsTheWorker()
    {
        Thread worker = null;
        Migration.Run(this.client, "<folder name='i46A1' class='IPF.Note'>" + Migration.Mails(2000, "m") + "</folder>",
            setup: form => Migration.Every(form, () =>
            {
                // At the first sign of progress the test hides the dialog, takes its worker thread
                // by reflection and closes the form while it is hidden.
                if (worker == null && ((ProgressBar)form.Controls["progressBar"]).Value > 0)
                {
                    ((Button)form.Controls["btnHide"]).PerformClick();
                    worker = Migration.Worker(form);
                    form.Close();
                }
            }));

        // A suspended worker must still end within five seconds of the close.
        Assert.True(worker.Join(5000));
    }

    [Fact]
    public void CancelAbortsTheMigration()
    {
        // Cancel is clicked on every tick from the first one after Shown, so the run stops early.
        DialogResult result = Migration.Run(this.client, "<folder name='i46A1' class='IPF.Note'>" + Migration.Mails(2000, "m") + "</folder>", skipDuplicates: true,
            setup: form => Migration.Every(form, () => ((Button)form.Controls["btnCancel"]).PerformClick()));

        // Cancel ends the dialog with Abort and fewer than all 2000 items are copied; zero is
        // allowed, as the cancel may come before any item.
        Assert.Equal(DialogResult.Abort, result);
        Assert.InRange(Migration.Items(this.client, "Inbox").Length, 0, 1999);
    }
}
