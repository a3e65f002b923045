// Stand-in for Aspose.Email's Exchange Web Services client, which no registry here serves, and for
// the Exchange server behind it, which can't be had here: EWSClient is an in-memory mailbox.
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Email.Calendar;

namespace Aspose.Email.Clients.Exchange.WebService
{
    /// <summary>
    /// The mailbox as PstExchangeMigrationForm calls it.
    /// </summary>
    public interface IEWSClient
    {
        bool UseSlashAsFolderSeparator { get; set; }

        ExchangeMailboxInfo MailboxInfo { get; }

        ExchangeFolderInfo CreateFolder(string parentUri, string folderName);

        bool FolderExists(string parentUri, string folderName);

        bool FolderExists(string parentUri, string folderName, out ExchangeFolderInfo folderInfo);

        ExchangeFolderInfo GetFolderInfo(string folderUri);

        string AppendMessage(string folderUri, MailMessage message);

        void SetReadFlag(string messageUri, bool isRead);

        ExchangeMessageInfoCollection ListMessages(string folderUri, MailQuery query, bool recursive);

        Appointment[] ListAppointments(string folderUri, MailQuery query, bool recursive);
    }

    /// <summary>
    /// An in-memory mailbox whose root folder's Uri is the mailbox URI it was opened with.
    /// </summary>
    public sealed class EWSClient : IEWSClient
    {
        private readonly Dictionary<string, ExchangeFolderInfo> folders = new Dictionary<string, ExchangeFolderInfo>();
        private readonly Dictionary<string, ExchangeMessageInfo> messages = new Dictionary<string, ExchangeMessageInfo>();

        /// <summary>
        /// Unlike Aspose's client, which talks to an Exchange server, this one starts an in-memory
        /// mailbox holding only the root and eleven well-known folders, each Uri being its parent's
        /// Uri, a slash and the escaped name, as in root/Sent%20Items.
        /// </summary>
        public EWSClient(string mailboxUri)
        {
            ExchangeFolderInfo root = new ExchangeFolderInfo { Uri = mailboxUri };
            this.folders.Add(mailboxUri, root);
            this.MailboxInfo = new ExchangeMailboxInfo
            {
                RootUri = mailboxUri,
                InboxUri = this.AddChild(root, "Inbox").Uri,
                DraftsUri = this.AddChild(root, "Drafts").Uri,
                OutboxUri = this.AddChild(root, "Outbox").Uri,
                SentItemsUri = this.AddChild(root, "Sent Items").Uri,
                JunkeMailsUri = this.AddChild(root, "Junk E-Mail").Uri,
                DeletedItemsUri = this.AddChild(root, "Deleted Items").Uri,
                NotesUri = this.AddChild(root, "Notes").Uri,
                TasksUri = this.AddChild(root, "Tasks").Uri,
                JournalUri = this.AddChild(root, "Journal").Uri,
                ContactsUri = this.AddChild(root, "Contacts").Uri,
                CalendarUri = this.AddChild(root, "Calendar").Uri
            };
        }

        /// <summary>
        /// When set, '/' in a folder name separates nested folders.
        /// </summary>
        public bool UseSlashAsFolderSeparator { get; set; }

        public ExchangeMailboxInfo MailboxInfo { get; }

        /// <summary>
        /// Makes each missing folder along the name and returns the last.
        /// </summary>
        public ExchangeFolderInfo CreateFolder(string parentUri, string folderName)
        {
            ExchangeFolderInfo folder = this.GetFolderInfo(parentUri);
            foreach (string name in this.SplitName(folderName))
            {
                folder = folder.Children.FirstOrDefault(c => c.DisplayName == name) ?? this.AddChild(folder, name);
            }
            return folder;
        }

        public bool FolderExists(string parentUri, string folderName)
        {
            ExchangeFolderInfo folderInfo;
            return this.FolderExists(parentUri, folderName, out folderInfo);
        }

        public bool FolderExists(string parentUri, string folderName, out ExchangeFolderInfo folderInfo)
        {
            folderInfo = this.GetFolderInfo(parentUri);
            foreach (string name in this.SplitName(folderName))
            {
                folderInfo = folderInfo?.Children.FirstOrDefault(c => c.DisplayName == name);
            }
            return folderInfo != null;
        }

        /// <summary>
        /// Fails, as a server would, for a Uri that the mailbox doesn't hold.
        /// </summary>
        public ExchangeFolderInfo GetFolderInfo(string folderUri)
        {
            ExchangeFolderInfo folder;
            if (folderUri == null || !this.folders.TryGetValue(folderUri, out folder))
            {
                throw new InvalidOperationException("The mailbox holds no folder " + folderUri);
            }
            return folder;
        }

        /// <summary>
        /// Stores the message unread and returns its new item id.
        /// </summary>
        public string AppendMessage(string folderUri, MailMessage message)
        {
            // Returns a new GUID rather than the item URI that Aspose's client returns;
            // SetReadFlag finds a message only by such an id and throws KeyNotFoundException for
            // any other string.
            ExchangeMessageInfo info = new ExchangeMessageInfo { Id = Guid.NewGuid().ToString(), Message = message };
            this.GetFolderInfo(folderUri).Messages.Add(info);
            this.messages.Add(info.Id, info);
            return info.Id;
        }

        public void SetReadFlag(string messageUri, bool isRead)
        {
            this.messages[messageUri].IsRead = isRead;
        }

        /// <summary>
        /// The recursive argument is ignored here and only the folder's own messages are listed,
        /// whereas Aspose's client also lists subfolder messages when it is true.
        /// </summary>
        public ExchangeMessageInfoCollection ListMessages(string folderUri, MailQuery query, bool recursive)
        {
            ExchangeMessageInfoCollection collection = new ExchangeMessageInfoCollection();
            collection.AddRange(this.GetFolderInfo(folderUri).Messages.Where(m => query.Matches(m.Message)));
            return collection;
        }

        public Appointment[] ListAppointments(string folderUri, MailQuery query, bool recursive)
        {
            return this.GetFolderInfo(folderUri).Messages.Where(m => m.Message.Appointment != null && query.Matches(m.Message)).Select(m => m.Message.Appointment).ToArray();
        }

        /// <summary>
        /// The folders directly under the folder, in the order they were made.
        /// </summary>
        public ExchangeFolderInfo[] ListSubFolders(string folderUri)
        {
            return this.GetFolderInfo(folderUri).Children.ToArray();
        }

        private string[] SplitName(string folderName)
        {
            return this.UseSlashAsFolderSeparator ? folderName.Split('/') : new[] { folderName };
        }

        private ExchangeFolderInfo AddChild(ExchangeFolderInfo parent, string name)
        {
            ExchangeFolderInfo child = new ExchangeFolderInfo { Uri = parent.Uri + "/" + Uri.EscapeDataString(name), DisplayName = name };
            parent.Children.Add(child);
            this.folders.Add(child.Uri, child);
            return child;
        }
    }
}
