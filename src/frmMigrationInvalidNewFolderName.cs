using System.Windows.Forms;

/// <summary>
/// Tells that the target root folder of the migration cannot be resolved. OK closes it.
/// </summary>
public partial class frmMigrationInvalidNewFolderName : Form
{
    public frmMigrationInvalidNewFolderName()
    {
        InitializeComponent();
    }
}
