public sealed partial class PstExchangeMigrationForm
{
    #region Contexts

    private sealed partial class MailItemContext
    {
        /// <summary>
        /// Shows the item being migrated, by its subject.
        /// </summary>
        public void UpdateStatusText()
        {
            this.Form.lblMessage.Text = "Migrating - " + this.Message.Subject + " ...";
        }
    }

    private sealed partial class CalendarItemContext
    {
        /// <summary>
        /// Shows the item being migrated, by its subject.
        /// </summary>
        public void UpdateStatusText()
        {
            this.Form.lblMessage.Text = "Migrating - " + this.Message.Subject + " ...";
        }
    }

    private sealed partial class TaskItemContext
    {
        /// <summary>
        /// Shows the item being migrated, by its subject.
        /// </summary>
        public void UpdateStatusText()
        {
            this.Form.lblMessage.Text = "Migrating - " + this.Message.Subject + " ...";
        }
    }

    private sealed partial class CheckedMailItemContext
    {
        /// <summary>
        /// Shows the item being migrated, by its subject.
        /// </summary>
        public void UpdateStatusText()
        {
            this.Form.lblMessage.Text = "Migrating - " + this.Message.Subject + " ...";
        }
    }

    private sealed partial class DeliveredMailContext
    {
        /// <summary>
        /// Shows the item being migrated, by its subject.
        /// </summary>
        public void UpdateStatusText()
        {
            this.Form.lblMessage.Text = "Migrating - " + this.Message.Subject + " ...";
        }
    }

    #endregion Contexts
}
