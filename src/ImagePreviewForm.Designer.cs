using System;
using System.Windows.Forms;
using System.Drawing;

public sealed partial class ImagePreviewForm : Form
{
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.previewPictureBox = new System.Windows.Forms.PictureBox();
        this.captionLabel = new System.Windows.Forms.Label();
        this.descriptionLabel = new System.Windows.Forms.Label();
        this.statusLabel = new System.Windows.Forms.Label();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
        this.SuspendLayout();
        // 
        // previewPictureBox
        // 
        this.previewPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.previewPictureBox.Location = new System.Drawing.Point(12, 12);
        this.previewPictureBox.Name = "previewPictureBox";
        this.previewPictureBox.Size = new System.Drawing.Size(200, 150);
        this.previewPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.previewPictureBox.TabIndex = 0;
        this.previewPictureBox.TabStop = false;
        // 
        // captionLabel
        // 
        this.captionLabel.AutoSize = true;
        this.captionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.captionLabel.Location = new System.Drawing.Point(224, 12);
        this.captionLabel.Name = "captionLabel";
        this.captionLabel.Size = new System.Drawing.Size(58, 16);
        this.captionLabel.TabIndex = 1;
        this.captionLabel.Text = "Preview";
        // 
        // descriptionLabel
        // 
        this.descriptionLabel.Location = new System.Drawing.Point(224, 38);
        this.descriptionLabel.Name = "descriptionLabel";
        this.descriptionLabel.Size = new System.Drawing.Size(200, 80);
        this.descriptionLabel.TabIndex = 2;
        // 
        // statusLabel
        // 
        this.statusLabel.Location = new System.Drawing.Point(224, 124);
        this.statusLabel.Name = "statusLabel";
        this.statusLabel.Size = new System.Drawing.Size(200, 38);
        this.statusLabel.TabIndex = 3;
        // 
        // okButton
        // 
        this.okButton.Location = new System.Drawing.Point(238, 174);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(90, 28);
        this.okButton.TabIndex = 4;
        this.okButton.Text = "OK";
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new System.EventHandler(this.okButton_Click);
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(334, 174);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(90, 28);
        this.cancelButton.TabIndex = 5;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // ImagePreviewForm
        // 
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(436, 214);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.statusLabel);
        this.Controls.Add(this.descriptionLabel);
        this.Controls.Add(this.captionLabel);
        this.Controls.Add(this.previewPictureBox);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ImagePreviewForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Image Preview";
        ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
