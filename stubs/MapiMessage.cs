// Stand-in for Aspose.Email's MAPI items, which no registry here serves. Each item is read from a
// message element of the stand-in PST file (see PersonalStorage.cs and README.md).
using System;
using System.IO;
using System.Xml.Linq;
using Aspose.Email.Calendar;

namespace Aspose.Email.Mapi
{
    [Flags]
    public enum MapiMessageFlags
    {
        MSGFLAG_READ = 1
    }

    public enum ContactSaveFormat
    {
        MHtml
    }

    public enum NoteSaveFormat
    {
        Msg
    }

    /// <summary>
    /// What ToMapiMessageItem returns: a typed item, or the message itself.
    /// </summary>
    public interface IMapiMessageItem
    {
    }

    /// <summary>
    /// A message element: class, subject, body, date, read, id, and for an appointment start, end,
    /// location and allday; for a task start.
    /// </summary>
    public sealed class MapiMessage : IMapiMessageItem
    {
        private readonly string messageClass;
        private readonly string body;
        private readonly string messageId;
        private readonly DateTime? start;
        private readonly Appointment appointment;

        internal MapiMessage(XElement element)
        {
            this.messageClass = (string)element.Attribute("class");
            this.Subject = (string)element.Attribute("subject");
            this.body = element.Value;
            this.DeliveryTime = (DateTime?)element.Attribute("date") ?? DateTime.MinValue;
            this.Flags = (bool?)element.Attribute("read") == true ? MapiMessageFlags.MSGFLAG_READ : 0;
            this.messageId = (string)element.Attribute("id");
            this.start = (DateTime?)element.Attribute("start");
            if (this.messageClass == "IPM.Appointment")
            {
                this.appointment = new Appointment
                {
                    StartDate = this.start ?? DateTime.MinValue,
                    EndDate = (DateTime?)element.Attribute("end") ?? DateTime.MinValue,
                    Location = (string)element.Attribute("location"),
                    IsAllDay = (bool?)element.Attribute("allday") ?? false
                };
            }
        }

        public string Subject { get; }

        public DateTime DeliveryTime { get; }

        public MapiMessageFlags Flags { get; }

        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            return new MailMessage
            {
                Subject = this.Subject,
                Body = this.body,
                Date = this.DeliveryTime,
                MessageId = this.messageId,
                Appointment = options.ConvertAsTnef ? this.appointment : null
            };
        }

        /// <summary>
        /// The typed item for this message's class; any other class gives the message itself.
        /// </summary>
        public IMapiMessageItem ToMapiMessageItem()
        {
            switch (this.messageClass)
            {
                case "IPM.Appointment":
                    return new MapiCalendar { Source = this, StartDate = this.appointment.StartDate, EndDate = this.appointment.EndDate, Location = this.appointment.Location, IsAllDay = this.appointment.IsAllDay };
                case "IPM.Contact":
                    return new MapiContact { Source = this };
                case "IPM.Task":
                    return new MapiTask { Source = this, StartDate = this.start ?? DateTime.MinValue };
                case "IPM.StickyNote":
                    return new MapiNote { Source = this };
                case "IPM.Activity":
                    return new MapiJournal { Source = this };
                default:
                    return this;
            }
        }
    }

    /// <summary>
    /// A typed item; Save writes the message it came from as MIME.
    /// </summary>
    public abstract class MapiItem : IMapiMessageItem
    {
        internal MapiMessage Source;

        protected void SaveAsMime(Stream stream)
        {
            this.Source.ToMailMessage(new MailConversionOptions { ConvertAsTnef = true }).Save(stream);
        }
    }

    public sealed class MapiCalendar : MapiItem
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string Location { get; set; }

        public bool IsAllDay { get; set; }

        public void Save(Stream stream, AppointmentSaveFormat format)
        {
            this.SaveAsMime(stream);
        }
    }

    public sealed class MapiContact : MapiItem
    {
        public void Save(Stream stream, ContactSaveFormat format)
        {
            this.SaveAsMime(stream);
        }
    }

    public sealed class MapiJournal : MapiItem
    {
        public void Save(Stream stream)
        {
            this.SaveAsMime(stream);
        }
    }

    public sealed class MapiNote : MapiItem
    {
        public void Save(Stream stream, NoteSaveFormat format)
        {
            this.SaveAsMime(stream);
        }
    }

    public sealed class MapiTask : MapiItem
    {
        public DateTime StartDate { get; set; }
    }
}
