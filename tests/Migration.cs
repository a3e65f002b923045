using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Storage.Pst;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Joins the dialog as the example does: a stand-in PST file written from XML, the example's
/// checked tree of its folders, and the dialog shown with ShowDialog.
/// </summary>
internal static class Migration
{
    public static DialogResult Run(EWSClient client, string folders, string importType = "", bool trial = false, string newFolder = "", bool allFolders = false, DateTime? from = null, DateTime? to = null, string log = null, bool skipDuplicates = false, string uncheck = null, Action<PstExchangeMigrationForm> setup = null)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "<folder>" + folders + "</folder>");
        PersonalStorage pst = PersonalStorage.FromFile(path);
        TreeView tree = new TreeView();
        Program.AddFolders(tree.Nodes.Add("root"), pst.RootFolder);
        if (uncheck != null)
        {
            tree.Nodes.Find(uncheck, true)[0].Checked = false;
        }
        using (PstExchangeMigrationForm form = new PstExchangeMigrationForm(client, pst, tree, importType, trial, !allFolders, newFolder, from != null, from ?? DateTime.MinValue, to ?? DateTime.MaxValue, log != null, log, allFolders, skipDuplicates))
        {
            setup?.Invoke(form);
            using (Timer limit = new Timer { Interval = 20000 })
            {
                // Dialogs that never end by themselves are closed, so that their test fails, not hangs.
                limit.Tick += (sender, e) => Array.ForEach(Application.OpenForms.Cast<Form>().ToArray(), open => open.BeginInvoke(new MethodInvoker(open.Close)));
                limit.Start();
                return form.ShowDialog();
            }
        }
    }

    /// <summary>
    /// Runs action on the dialog's thread every 20 ms while it is shown.
    /// </summary>
    public static void Every(Form form, Action action)
    {
        Timer timer = new Timer { Interval = 20 };
        timer.Tick += (sender, e) => action();
        form.Shown += (sender, e) => timer.Start();
        form.FormClosed += (sender, e) => timer.Dispose();
    }

    /// <summary>
    /// The subjects in the folder at path below the root, read ones marked "(read)".
    /// </summary>
    public static string[] Items(EWSClient client, string path)
    {
        ExchangeFolderInfo folder;
        Assert.True(client.FolderExists(client.MailboxInfo.RootUri, path, out folder), path);
        return client.ListMessages(folder.Uri, new ExchangeQueryBuilder().GetQuery(), false).Select(m => m.Subject + (m.IsRead ? " (read)" : string.Empty)).ToArray();
    }

    /// <summary>
    /// A new empty folder for a log file, ending with the separator as the caller's path does.
    /// </summary>
    public static string LogFolder()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName + Path.DirectorySeparatorChar;
    }

    /// <summary>
    /// The dialog's worker thread.
    /// </summary>
    public static Thread Worker(PstExchangeMigrationForm form)
    {
        return (Thread)typeof(PstExchangeMigrationForm).GetField("th", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    /// <summary>
    /// Calls the dialog's network handler as the system does when the network goes or comes back.
    /// </summary>
    public static void NetworkChanged(PstExchangeMigrationForm form, bool available)
    {
        object args = Activator.CreateInstance(typeof(NetworkAvailabilityEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { available }, null);
        typeof(PstExchangeMigrationForm).GetMethod("NetworkChange_NetworkAvailabilityChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new[] { null, args });
    }

    public static string Mails(int count, string prefix)
    {
        return string.Concat(Enumerable.Range(1, count).Select(i => "<message class='IPM.Note' subject='" + prefix + i + "' id='" + prefix + i + "@test'/>"));
    }
}
