// Stand-in for Aspose.Email's Exchange folder, message and query types, which no registry here
// serves. They belong to the in-memory mailbox of EWSClient.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Email.Clients.Exchange
{
    /// <summary>
    /// A mailbox folder: its Uri and name, with the folders and messages it holds.
    /// </summary>
    public sealed class ExchangeFolderInfo
    {
        internal readonly List<ExchangeFolderInfo> Children = new List<ExchangeFolderInfo>();
        internal readonly List<ExchangeMessageInfo> Messages = new List<ExchangeMessageInfo>();

        public string Uri { get; internal set; }

        public string DisplayName { get; internal set; }
    }

    /// <summary>
    /// A stored message, with its item id and read state.
    /// </summary>
    public sealed class ExchangeMessageInfo
    {
        internal string Id;
        internal MailMessage Message;

        public string Subject => this.Message.Subject;

        public bool IsRead { get; internal set; }
    }

    public sealed class ExchangeMessageInfoCollection : List<ExchangeMessageInfo>
    {
    }

    /// <summary>
    /// The Uris of the mailbox's root and well-known folders.
    /// </summary>
    public sealed class ExchangeMailboxInfo
    {
        public string RootUri { get; internal set; }
        public string InboxUri { get; internal set; }
        public string DraftsUri { get; internal set; }
        public string OutboxUri { get; internal set; }
        public string SentItemsUri { get; internal set; }
        public string JunkeMailsUri { get; internal set; }
        public string DeletedItemsUri { get; internal set; }
        public string NotesUri { get; internal set; }
        public string TasksUri { get; internal set; }
        public string JournalUri { get; internal set; }
        public string ContactsUri { get; internal set; }
        public string CalendarUri { get; internal set; }
    }

    /// <summary>
    /// A condition on a stored message.
    /// </summary>
    public sealed class MailQuery
    {
        internal MailQuery(Func<MailMessage, bool> matches)
        {
            this.Matches = matches;
        }

        internal Func<MailMessage, bool> Matches { get; }
    }

    /// <summary>
    /// Collects conditions; GetQuery gives all of them together.
    /// </summary>
    public sealed class ExchangeQueryBuilder
    {
        private readonly List<MailQuery> conditions = new List<MailQuery>();

        public QueryField Subject => new QueryField(this, m => m.Subject);

        public QueryField Body => new QueryField(this, m => m.Body);

        public QueryField MessageId => new QueryField(this, m => m.MessageId);

        public AppointmentQueryFields Appointment => new AppointmentQueryFields(this);

        /// <summary>
        /// Puts (a or b) in the place of the two conditions.
        /// </summary>
        public MailQuery Or(MailQuery a, MailQuery b)
        {
            this.conditions.Remove(a);
            this.conditions.Remove(b);
            return this.Add(m => a.Matches(m) || b.Matches(m));
        }

        public MailQuery GetQuery()
        {
            MailQuery[] all = this.conditions.ToArray();
            return new MailQuery(m => all.All(c => c.Matches(m)));
        }

        internal MailQuery Add(Func<MailMessage, bool> matches)
        {
            MailQuery query = new MailQuery(matches);
            this.conditions.Add(query);
            return query;
        }
    }

    /// <summary>
    /// One property of a stored message; each method adds a condition on it to the builder.
    /// </summary>
    public sealed class QueryField
    {
        private readonly ExchangeQueryBuilder builder;
        private readonly Func<MailMessage, object> value;

        internal QueryField(ExchangeQueryBuilder builder, Func<MailMessage, object> value)
        {
            this.builder = builder;
            this.value = value;
        }

        public MailQuery Equals(string text)
        {
            return this.builder.Add(m => (string)this.value(m) == text);
        }

        public MailQuery Equals(bool flag)
        {
            return this.builder.Add(m => flag.Equals(this.value(m)));
        }

        /// <summary>
        /// The same day as date.
        /// </summary>
        public MailQuery On(DateTime date)
        {
            return this.builder.Add(m => (this.value(m) as DateTime?)?.Date == date.Date);
        }
    }

    /// <summary>
    /// Conditions on an appointment's data; a message that carries none meets none of them.
    /// </summary>
    public sealed class AppointmentQueryFields
    {
        private readonly ExchangeQueryBuilder builder;

        internal AppointmentQueryFields(ExchangeQueryBuilder builder)
        {
            this.builder = builder;
        }

        public QueryField Start => new QueryField(this.builder, m => m.Appointment?.StartDate);

        public QueryField End => new QueryField(this.builder, m => m.Appointment?.EndDate);

        public QueryField Location => new QueryField(this.builder, m => m.Appointment?.Location);

        public QueryField IsAllDayEvent => new QueryField(this.builder, m => m.Appointment?.IsAllDay);
    }
}
