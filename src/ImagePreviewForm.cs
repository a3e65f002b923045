/*
 * A confirmation dialog that shows a picture with caption, description and status labels; only the
 * OK handler sets IsConfirmed, so any other close leaves it false.
 */
using System.ComponentModel;
using System.Windows.Forms;

public sealed partial class ImagePreviewForm : Form
{
    public ImagePreviewForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// True when the dialog was closed with OK.
    /// </summary>
    public bool IsConfirmed { get; private set; }

    private void okButton_Click(object sender, System.EventArgs e)
    {
        this.IsConfirmed = true;
        // On a modal form, setting DialogResult already ends ShowDialog, and Close also closes the
        // form when it is shown modelessly.
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private Button okButton;

    private Button cancelButton;

    private PictureBox previewPictureBox;

    private Label captionLabel;

    private Label descriptionLabel;

    private Label statusLabel;

    private IContainer components = null;
}
