using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Windows.Forms;

public sealed partial class FileSelectionForm : Form
{
    public FileSelectionForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        // Only an explicit Dispose releases the components, since from the finalizer they may
        // already be collected. The container stays null until some component needs it.
        bool shouldDispose = disposing && components != null;
        if (shouldDispose)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string selectedPath;

    /// <summary>
    /// The path in the text box when OK was clicked.
    /// </summary>
    public string SelectedPath
    {
        get { return this.selectedPath; }
    }

    private void browseButton_Click(object sender, System.EventArgs e)
    {
        if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
            this.pathTextBox.Text = this.openFileDialog.FileName;
        }
    }

    private void okButton_Click(object sender, System.EventArgs e)
    {
        this.selectedPath = this.pathTextBox.Text;
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private Button browseButton;

    private Button okButton;

    private TextBox pathTextBox;

    private OpenFileDialog openFileDialog;

    private IContainer components = null;
}
