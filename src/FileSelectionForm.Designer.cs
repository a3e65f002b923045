using System;
using System.Windows.Forms;
using System.Drawing;

public sealed partial class FileSelectionForm : Form
{
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.pathTextBox = new System.Windows.Forms.TextBox();
        this.browseButton = new System.Windows.Forms.Button();
        this.okButton = new System.Windows.Forms.Button();
        this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.SuspendLayout();
        // 
        // pathTextBox
        // 
        this.pathTextBox.Location = new System.Drawing.Point(12, 14);
        this.pathTextBox.Name = "pathTextBox";
        this.pathTextBox.Size = new System.Drawing.Size(330, 20);
        this.pathTextBox.TabIndex = 0;
        // 
        // browseButton
        // 
        this.browseButton.Location = new System.Drawing.Point(348, 12);
        this.browseButton.Name = "browseButton";
        this.browseButton.Size = new System.Drawing.Size(90, 24);
        this.browseButton.TabIndex = 1;
        this.browseButton.Text = "Browse...";
        this.browseButton.UseVisualStyleBackColor = true;
        this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
        // 
        // okButton
        // 
        this.okButton.Location = new System.Drawing.Point(348, 46);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(90, 24);
        this.okButton.TabIndex = 2;
        this.okButton.Text = "OK";
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new System.EventHandler(this.okButton_Click);
        // 
        // openFileDialog
        // 
        this.openFileDialog.Title = "Select a PST file";
        // 
        // FileSelectionForm
        // 
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(450, 82);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.browseButton);
        this.Controls.Add(this.pathTextBox);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FileSelectionForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Select File";
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
