using System;
using System.Windows.Forms;
using System.Drawing;

public partial class PstExchangeMigrationForm : Form
{
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged -= new System.Net.NetworkInformation.NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PstExchangeMigrationForm));
        this.progressBar = new System.Windows.Forms.ProgressBar();
        this.btnCancel = new System.Windows.Forms.Button();
        this.lblMessage = new System.Windows.Forms.Label();
        this.btnHide = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // progressBar
        // 
        this.progressBar.Location = new System.Drawing.Point(12, 57);
        this.progressBar.Name = "progressBar";
        this.progressBar.Size = new System.Drawing.Size(491, 23);
        this.progressBar.TabIndex = 0;
        // 
        // btnCancel
        // 
        this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(146)))), ((int)(((byte)(161)))));
        this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnCancel.ForeColor = System.Drawing.Color.White;
        this.btnCancel.Location = new System.Drawing.Point(114, 94);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(105, 31);
        this.btnCancel.TabIndex = 17;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = false;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // lblMessage
        // 
        this.lblMessage.AutoSize = true;
        this.lblMessage.Font = new System.Drawing.Font("MS Reference Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblMessage.Location = new System.Drawing.Point(16, 16);
        this.lblMessage.MaximumSize = new System.Drawing.Size(485,38);
        this.lblMessage.MinimumSize = new System.Drawing.Size(485,38);
        this.lblMessage.Name = "lblMessage";
        this.lblMessage.Size = new System.Drawing.Size(485, 38);
        this.lblMessage.TabIndex = 18;
        this.lblMessage.Text = "Please wait ...";
        // 
        // btnHide
        // 
        this.btnHide.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(146)))), ((int)(((byte)(161)))));
        this.btnHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnHide.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnHide.ForeColor = System.Drawing.Color.White;
        this.btnHide.Location = new System.Drawing.Point(305, 94);
        this.btnHide.Name = "btnHide";
        this.btnHide.Size = new System.Drawing.Size(105, 31);
        this.btnHide.TabIndex = 29;
        this.btnHide.Text = "Hide";
        this.btnHide.UseVisualStyleBackColor = false;
        this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
        // 
        // PstExchangeMigrationForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(515, 137);
        this.Controls.Add(this.btnHide);
        this.Controls.Add(this.lblMessage);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.progressBar);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(531, 176);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(531, 176);
        this.Name = "PstExchangeMigrationForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Migration Status";
        this.Load += new System.EventHandler(this.PstExchangeMigrationForm_Load);
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PstExchangeMigrationForm_FormClosed);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private ProgressBar progressBar;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Label lblMessage;
    private System.Windows.Forms.Button btnHide;

    #region Control Functions

    #region Function

    private void btnHide_Text()
    {
        btnHide.Text = "Hide";
    }

    private void btnShow_Text()
    {
        btnHide.Text = "Show";
    }

    #endregion Function
    #endregion Control Functions

}
