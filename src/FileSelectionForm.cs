/*
 * A modal dialog for picking a file path: the user types it or browses for it, and OK copies the
 * text box into SelectedPath and closes with an OK result.
 */
using System.ComponentModel;
using System.Windows.Forms;

public sealed partial class FileSelectionForm : Form
{
    public FileSelectionForm()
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
    /// The path in the text box when OK was clicked.
    /// </summary>
    public string SelectedPath { get; private set; }

    private void browseButton_Click(object sender, System.EventArgs e)
    {
        // Cancelling the file dialog leaves whatever was already typed in the text box.
        if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
            this.pathTextBox.Text = this.openFileDialog.FileName;
        }
    }

    private void okButton_Click(object sender, System.EventArgs e)
    {
        // SelectedPath is set only here, so it stays null if the form closes any other way.
        this.SelectedPath = this.pathTextBox.Text;
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private Button browseButton;

    private Button okButton;

    private TextBox pathTextBox;

    private OpenFileDialog openFileDialog;

    private IContainer components = null;
}
