// Stand-in for Aspose.Email's mail message, which no registry here serves. It is saved and loaded
// as MIME with MimeKit; an appointment's data travels in X-Appointment-* headers.
using System;
using System.IO;
using System.Xml;
using Aspose.Email.Calendar;
using MimeKit;

namespace Aspose.Email
{
    public sealed class MailConversionOptions
    {
        /// <summary>
        /// When set, an appointment keeps its start, end, location and all-day flag.
        /// </summary>
        public bool ConvertAsTnef { get; set; }
    }

    public sealed class MailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public DateTime Date { get; set; }

        public string MessageId { get; set; }

        /// <summary>
        /// The appointment data, or null for any other item.
        /// </summary>
        internal Appointment Appointment { get; set; }

        /// <summary>
        /// Reads a MIME message from the stream's start.
        /// </summary>
        public static MailMessage Load(Stream stream)
        {
            stream.Position = 0;
            MimeMessage mime = MimeMessage.Load(stream);
            MailMessage message = new MailMessage { Subject = mime.Subject, Body = mime.TextBody, Date = mime.Date.DateTime, MessageId = mime.MessageId };
            string start = mime.Headers["X-Appointment-Start"];
            if (start != null)
            {
                message.Appointment = new Appointment
                {
                    StartDate = XmlConvert.ToDateTime(start, XmlDateTimeSerializationMode.RoundtripKind),
                    EndDate = XmlConvert.ToDateTime(mime.Headers["X-Appointment-End"], XmlDateTimeSerializationMode.RoundtripKind),
                    Location = mime.Headers["X-Appointment-Location"],
                    IsAllDay = mime.Headers["X-Appointment-AllDay"] == "true"
                };
            }
            return message;
        }

        internal void Save(Stream stream)
        {
            MimeMessage mime = new MimeMessage();
            mime.Subject = this.Subject ?? string.Empty;
            mime.Date = new DateTimeOffset(DateTime.SpecifyKind(this.Date, DateTimeKind.Unspecified), TimeSpan.Zero);
            if (this.MessageId != null)
            {
                mime.MessageId = this.MessageId;
            }
            mime.Body = new TextPart("plain") { Text = this.Body ?? string.Empty };
            if (this.Appointment != null)
            {
                mime.Headers.Add("X-Appointment-Start", XmlConvert.ToString(this.Appointment.StartDate, XmlDateTimeSerializationMode.RoundtripKind));
                mime.Headers.Add("X-Appointment-End", XmlConvert.ToString(this.Appointment.EndDate, XmlDateTimeSerializationMode.RoundtripKind));
                if (this.Appointment.Location != null)
                {
                    mime.Headers.Add("X-Appointment-Location", this.Appointment.Location);
                }
                mime.Headers.Add("X-Appointment-AllDay", this.Appointment.IsAllDay ? "true" : "false");
            }
            mime.WriteTo(stream);
        }
    }
}

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat
    {
        Msg
    }

    /// <summary>
    /// An appointment's data, carried by a MailMessage and listed by ListAppointments.
    /// </summary>
    public sealed class Appointment
    {
        internal DateTime StartDate { get; set; }

        internal DateTime EndDate { get; set; }

        internal string Location { get; set; }

        internal bool IsAllDay { get; set; }
    }
}
