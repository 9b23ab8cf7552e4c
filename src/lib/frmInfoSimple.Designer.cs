using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

namespace obrorix.lib
{
  partial class frmInfoSimple : Form
  {

    bool infoMode = false;
    int dx;

    int h1 = 162;

    Timer tmr = new Timer();

    static string hlpFile;

    private System.Windows.Forms.Button cmdClose;
    private System.Windows.Forms.GroupBox grpInfo;
    private System.Windows.Forms.Label lblToolInfo;
    private System.Windows.Forms.Label lblTool;
    private System.Windows.Forms.Label lblInfoA1;
    private System.Windows.Forms.Label lblInfoA2;
    private System.Windows.Forms.Button cmdHelp;

    private System.ComponentModel.IContainer components = null;

    internal frmInfoSimple()
    {
      InitializeComponent();

      SetHeight(h1);

      tmr.Interval = 1000;
      tmr.Tick += new System.EventHandler(tmr_Tick);
    }

    internal void Init(Icon ico, string hlp, string t, string v, string l) 
    {
      lblTool.Text = t;
      lblToolInfo.Text = "Version: " + v;
      lblInfoA2.Text = "Lizenz: " + l;
      hlpFile = hlp;

      if (ico != null) this.Icon = ico;

      this.Text = "Info";
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="Seconds"></param>
    internal void Display(int seconds = 0)
    {   
      StatusBar.Init(lblInfoA1, lblInfoA2);       // Init global status info
      OPT.Init(this);
      // Load all Values
      OPT.LoadFormSettingsReg();
      this.Height = h1;
      infoMode = seconds > 0;

      if (infoMode)      // We are in autoclose mode, so no other acitions allowed
      {
        dx = seconds;
        StartPosition = FormStartPosition.CenterScreen;
        this.cmdClose.Enabled = false;
        tmr_Tick(null, null);
      }
      else
      {
        UpdateInfo();
      }
      
      ShowDialog();
    }

    private void UpdateInfo()
    {
    }

    private void EndInfoMode()
    {
      cmdClose.Enabled = true;
      cmdClose.Text = "Schließen";
      infoMode = false;
    }

    private void tmr_Tick(object sender, EventArgs e)
    {
      tmr.Stop();
      if (dx < 1)
        EndInfoMode();
        else
        {
          UpdateInfo();
          cmdClose.Text = string.Format("Schließen ({0:0})", dx);
          dx--;
          tmr.Start();          
        }
    }

    private void cmdClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void frmInfo_FormClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (infoMode)
      {
        e.Cancel =true;
      }
      else
      {
        OPT.Init(this);
        OPT.SaveFormSettingsReg();
      }
    }

    /// <summary>
    /// Set the window (Form) height to right value.-
    /// Both Min- and MaxSize must be set to have them grayed out in UI
    /// </summary>
    /// <param name="h"></param>
    private void SetHeight(int h)
    {
      this.Height = h;
      this.MaximumSize = new Size(this.Width, h);
      this.MinimumSize = this.MaximumSize;
    }

    private void cmdHelp_Click(object sender, EventArgs e)
    {
      if (infoMode)
      {
        tmr.Stop();
        infoMode = false;
        EndInfoMode();
      }

      try { Process.Start(hlpFile); }
      catch { }
      
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.cmdClose = new System.Windows.Forms.Button();
      this.grpInfo = new System.Windows.Forms.GroupBox();
      this.lblInfoA1 = new System.Windows.Forms.Label();
      this.lblInfoA2 = new System.Windows.Forms.Label();
      this.lblToolInfo = new System.Windows.Forms.Label();
      this.lblTool = new System.Windows.Forms.Label();
      this.cmdHelp = new System.Windows.Forms.Button();
      this.grpInfo.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdClose
      // 
      this.cmdClose.Location = new System.Drawing.Point(302, 105);
      this.cmdClose.Name = "cmdClose";
      this.cmdClose.Size = new System.Drawing.Size(80, 22);
      this.cmdClose.TabIndex = 1;
      this.cmdClose.Text = "Schließen";
      this.cmdClose.UseVisualStyleBackColor = true;
      this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
      // 
      // grpInfo
      // 
      this.grpInfo.Controls.Add(this.lblInfoA1);
      this.grpInfo.Controls.Add(this.lblInfoA2);
      this.grpInfo.Controls.Add(this.lblToolInfo);
      this.grpInfo.Controls.Add(this.lblTool);
      this.grpInfo.Location = new System.Drawing.Point(6, 4);
      this.grpInfo.Name = "grpInfo";
      this.grpInfo.Size = new System.Drawing.Size(388, 88);
      this.grpInfo.TabIndex = 3;
      this.grpInfo.TabStop = false;
      // 
      // lblInfoA1
      // 
      this.lblInfoA1.BackColor = System.Drawing.Color.SandyBrown;
      this.lblInfoA1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblInfoA1.ForeColor = System.Drawing.SystemColors.AppWorkspace;
      this.lblInfoA1.Location = new System.Drawing.Point(17, 60);
      this.lblInfoA1.Name = "lblInfoA1";
      this.lblInfoA1.Size = new System.Drawing.Size(18, 13);
      this.lblInfoA1.TabIndex = 14;
      // 
      // lblInfoA2
      // 
      this.lblInfoA2.AutoSize = true;
      this.lblInfoA2.Location = new System.Drawing.Point(39, 60);
      this.lblInfoA2.Name = "lblInfoA2";
      this.lblInfoA2.Size = new System.Drawing.Size(65, 13);
      this.lblInfoA2.TabIndex = 13;
      this.lblInfoA2.Text = "License Info";
      // 
      // lblToolInfo
      // 
      this.lblToolInfo.AutoSize = true;
      this.lblToolInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.lblToolInfo.Location = new System.Drawing.Point(14, 37);
      this.lblToolInfo.Name = "lblToolInfo";
      this.lblToolInfo.Size = new System.Drawing.Size(49, 13);
      this.lblToolInfo.TabIndex = 0;
      this.lblToolInfo.Text = "Tool Info";
      // 
      // lblTool
      // 
      this.lblTool.AutoSize = true;
      this.lblTool.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblTool.Location = new System.Drawing.Point(14, 17);
      this.lblTool.Name = "lblTool";
      this.lblTool.Size = new System.Drawing.Size(32, 13);
      this.lblTool.TabIndex = 0;
      this.lblTool.Text = "Tool";
      // 
      // cmdHelp
      // 
      this.cmdHelp.Location = new System.Drawing.Point(216, 105);
      this.cmdHelp.Name = "cmdHelp";
      this.cmdHelp.Size = new System.Drawing.Size(80, 22);
      this.cmdHelp.TabIndex = 1;
      this.cmdHelp.Text = "Hilfe";
      this.cmdHelp.UseVisualStyleBackColor = true;
      this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
      // 
      // frmInfo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(400, 136);
      this.Controls.Add(this.grpInfo);
      this.Controls.Add(this.cmdHelp);
      this.Controls.Add(this.cmdClose);
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MaximumSize = new System.Drawing.Size(408, 338);
      this.MinimumSize = new System.Drawing.Size(408, 162);
      this.Name = "frmInfo";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Title";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmInfo_FormClosing);
      this.grpInfo.ResumeLayout(false);
      this.grpInfo.PerformLayout();
      this.ResumeLayout(false);
    }

  }
}
