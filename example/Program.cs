/*
 * Parses the command line, mirrors a PST file's folders into a TreeView, and hands that tree, the
 * PST and an in-memory EWSClient to PstExchangeMigrationForm. After the dialog closes, it prints
 * the mailbox tree with each message's read state. With --preview, only the image preview dialog
 * runs. With no positional path, the file selection dialog supplies one, and closing it without OK
 * ends with exit code 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Storage.Pst;

/// <summary>
/// Plays the caller of the three dialogs: opens a stand-in PST file and the stand-in mailbox,
/// shows the Migration Status dialog, then prints its result and the mailbox.
/// </summary>
public static class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        string pstPath = null;
        // Any argument not starting with -- is the PST path, so the last such argument wins.
        // --all-folders, --skip-duplicates and --preview are bare flags. Every other -- option
        // takes the next argument as its value, so an option left last with nothing after it, such
        // as --log, throws IndexOutOfRangeException.
        for (int i = 0; i < args.Length; i++)
        {
            if (!args[i].StartsWith("--"))
            {
                pstPath = args[i];
            }
            else if (args[i] == "--all-folders" || args[i] == "--skip-duplicates" || args[i] == "--preview")
            {
                options[args[i]] = "true";
            }
            else
            {
                options[args[i]] = args[++i];
            }
        }

        if (options.ContainsKey("--preview"))
        {
            using (ImagePreviewForm preview = new ImagePreviewForm())
            {
                preview.ShowDialog();
                Console.WriteLine("Confirmed: " + preview.IsConfirmed);
            }
            return 0;
        }

        if (pstPath == null)
        {
            using (FileSelectionForm selection = new FileSelectionForm())
            {
                if (selection.ShowDialog() != DialogResult.OK)
                {
                    return 1;
                }
                pstPath = selection.SelectedPath;
            }
        }

        PersonalStorage pst = PersonalStorage.FromFile(pstPath);
        TreeView treeView = new TreeView();
        // A PST root with no display name is labelled by its file name, so C:\mail\old.pst gives
        // old.pst; the root node itself gets no Tag and is not checked.
        TreeNode root = treeView.Nodes.Add(pst.RootFolder.DisplayName ?? Path.GetFileName(pstPath));
        AddFolders(root, pst.RootFolder);

        EWSClient client = new EWSClient(Option(options, "--mailbox", Strings.RootFolderUri));
        string import = Option(options, "--import", string.Empty);
        // --import personal and --import calendar become the string-table keys i46ED and i46E8;
        // any other value, including none, passes through as typed.
        string importType = import == "personal" ? Strings.i46ED : import == "calendar" ? Strings.i46E8 : import;
        bool isAllFolder = options.ContainsKey("--all-folders");
        // Either bound switches the range on, and a missing bound falls back to 0001-01-01 or
        // 9999-12-31, so --from 2020-01-01 alone covers everything from that day on. A --log
        // folder reaches the form as a full path ending in a separator.
        bool isDateRange = options.ContainsKey("--from") || options.ContainsKey("--to");
        string logFolder = Option(options, "--log", null);

        // chkIsFilter, the trial limit, is always on: nothing here holds a licence.
        using (PstExchangeMigrationForm form = new PstExchangeMigrationForm(client, pst, treeView, importType, true,
            !isAllFolder, Option(options, "--new-folder", string.Empty),
            isDateRange, DateTime.Parse(Option(options, "--from", "0001-01-01")), DateTime.Parse(Option(options, "--to", "9999-12-31")),
            logFolder != null, logFolder == null ? null : Path.GetFullPath(logFolder) + Path.DirectorySeparatorChar,
            isAllFolder, options.ContainsKey("--skip-duplicates")))
        {
            Console.WriteLine("Result: " + form.ShowDialog());
            if (logFolder != null)
            {
                Console.WriteLine("Log: " + form.GetLogFilePath());
            }
        }
        PrintFolder(client, client.MailboxInfo.RootUri, string.Empty);
        return 0;
    }

    private static string Option(Dictionary<string, string> options, string name, string defaultValue)
    {
        string value;
        return options.TryGetValue(name, out value) ? value : defaultValue;
    }

    /// <summary>
    /// Mirrors the PST folders below node, all checked.
    /// </summary>
    public static void AddFolders(TreeNode node, FolderInfo folder)
    {
        foreach (FolderInfo subFolder in folder.GetSubFolders())
        {
            TreeNode child = node.Nodes.Add(subFolder.DisplayName, subFolder.DisplayName);
            child.Tag = subFolder.EntryIdString;
            child.Checked = true;
            AddFolders(child, subFolder);
        }
    }

    private static void PrintFolder(EWSClient client, string uri, string indent)
    {
        foreach (ExchangeFolderInfo folder in client.ListSubFolders(uri))
        {
            Console.WriteLine(indent + folder.DisplayName + "/");
            // A builder with no conditions yields a query that every message meets; subfolders are
            // printed by the recursion below, not through the recursive flag.
            foreach (ExchangeMessageInfo message in client.ListMessages(folder.Uri, new ExchangeQueryBuilder().GetQuery(), false))
            {
                Console.WriteLine(indent + "  " + (message.IsRead ? "[read]   " : "[unread] ") + message.Subject);
            }
            PrintFolder(client, folder.Uri, indent + "  ");
        }
    }
}
