using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Windows.Forms;

public sealed partial class ImagePreviewForm : Form
{
    public ImagePreviewForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        // Skipped when called from the finalizer, or when no component was ever added and
        // components is still null.
        bool shouldDispose = disposing && components != null;
        if (shouldDispose)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The debugger never shows this field in its variable windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isConfirmed;

    /// <summary>
    /// True when the dialog was closed with OK.
    /// </summary>
    public bool IsConfirmed
    {
        get { return this.isConfirmed; }
    }

    private void okButton_Click(object sender, System.EventArgs e)
    {
        this.isConfirmed = true;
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
