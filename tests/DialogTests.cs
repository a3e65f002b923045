/*
 * Drives two dialogs without a user. Each test hooks Shown to work the form's controls, found by
 * name, so ShowDialog returns by itself; the test then checks the returned result and the property
 * the dialog exposes.
 */
using System.Windows.Forms;
using Xunit;

public class DialogTests
{
    [Fact]
    public void FileSelectionFormReturnsThePathOnOk()
    {
        using (FileSelectionForm form = new FileSelectionForm())
        {
            form.Shown += (sender, e) =>
            {
                form.Controls["pathTextBox"].Text = "/tmp/mail.xml";
                ((Button)form.Controls["okButton"]).PerformClick();
            };

            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.Equal("/tmp/mail.xml", form.SelectedPath);
        }
    }

    [Theory]
    [InlineData("okButton", DialogResult.OK, true)]
    [InlineData("cancelButton", DialogResult.Cancel, false)]
    public void ImagePreviewFormReportsOkAndCancel(string button, DialogResult expected, bool confirmed)
    {
        using (ImagePreviewForm form = new ImagePreviewForm())
        {
            // The click runs once the form is visible, and each button must set both the dialog
            // result and IsConfirmed as its row expects.
            form.Shown += (sender, e) => ((Button)form.Controls[button]).PerformClick();

            Assert.Equal(expected, form.ShowDialog());
            Assert.Equal(confirmed, form.IsConfirmed);
        }
    }
}
