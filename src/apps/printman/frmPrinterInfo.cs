/*
 * Shows a window listing the installed printers; choosing one fills two lists with that printer's
 * paper sizes and paper sources, each as its raw kind number and name. On opening, the window
 * bounds are restored from the registry through lib.OPT, and they are saved again when it closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace obrorix.apps.printman
{
    public class frmPrinterInfo : Form
    {
        private System.Windows.Forms.ComboBox cbPrinters;
        private System.Windows.Forms.ListBox lsSlots;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListBox lsSrc;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrinterInfo));
            this.cbPrinters = new System.Windows.Forms.ComboBox();
            this.lsSlots = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdClose = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.lsSrc = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbPrinters
            // 
            this.cbPrinters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrinters.FormattingEnabled = true;
            this.cbPrinters.Location = new System.Drawing.Point(10, 27);
            this.cbPrinters.Name = "cbPrinters";
            this.cbPrinters.Size = new System.Drawing.Size(268, 21);
            this.cbPrinters.TabIndex = 0;
            this.cbPrinters.SelectedIndexChanged += new System.EventHandler(this.cbPrinters_SelectedIndexChanged);
            // 
            // lsSlots
            // 
            this.lsSlots.FormattingEnabled = true;
            this.lsSlots.Location = new System.Drawing.Point(10, 78);
            this.lsSlots.Name = "lsSlots";
            this.lsSlots.Size = new System.Drawing.Size(265, 121);
            this.lsSlots.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Fach";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(57, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Format";
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(185, 296);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(90, 21);
            this.cmdClose.TabIndex = 3;
            this.cmdClose.Text = "Schließen";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Drucker";
            // 
            // lsSrc
            // 
            this.lsSrc.FormattingEnabled = true;
            this.lsSrc.Location = new System.Drawing.Point(10, 229);
            this.lsSrc.Name = "lsSrc";
            this.lsSrc.Size = new System.Drawing.Size(265, 56);
            this.lsSrc.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 209);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Quelle";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(59, 209);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Name";
            // 
            // frmPrinterInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(286, 325);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lsSrc);
            this.Controls.Add(this.lsSlots);
            this.Controls.Add(this.cbPrinters);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(291, 330);
            this.Name = "frmPrinterInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Drucker-Format-Analyse";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPrinterInfo_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // --------------------------------------------------------------------------
        public frmPrinterInfo()
        {
            InitializeComponent();
            // ShowPrinters selects index 0, which raises SelectedIndexChanged and fills both lists
            // before the form appears.
            ShowPrinters();
            // OPT.Init must come before LoadFormSettingsReg, which reads the form and registry
            // objects it stores.
            lib.OPT.Init(this);
            lib.OPT.LoadFormSettingsReg();
        }

        // ==========================================================================
        // -------------------
        public void ShowPrinters()
        {
            cbPrinters.Items.Clear();
            for (int x = 0; x < PrinterSettings.InstalledPrinters.Count; x++)
            {
                cbPrinters.Items.Add(PrinterSettings.InstalledPrinters[x]);
            }
            // With no printers installed, nothing is selected and both lists stay empty.
            if (cbPrinters.Items.Count > 0) cbPrinters.SelectedIndex = 0;
        }

        // -------------------
        public void ShowSlots(string prtName)
        {
            // A fresh PrinterSettings pointed at the chosen name supplies its sizes and sources;
            // RawKind is padded to three digits, so 9 shows as "009" before the name.
            PrinterSettings ps = new PrinterSettings();
            ps.PrinterName = prtName;
            PrinterSettings.PaperSizeCollection psc = ps.PaperSizes;
            lsSlots.Items.Clear();
            string col;
            for (int i = 0; i < psc.Count; i++)
            {
                col = String.Format("{0:000}    -    ", psc[i].RawKind) + psc[i].PaperName;
                lsSlots.Items.Add(col);
            }
            PrinterSettings.PaperSourceCollection pso = ps.PaperSources;
            lsSrc.Items.Clear();
            for (int i = 0; i < pso.Count; i++)
            {
                col = String.Format("{0:000}    -    ", pso[i].RawKind) + pso[i].SourceName;
                lsSrc.Items.Add(col);
            }
        }

        // -------------------
        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Saves the bounds before Dispose; closing through the window frame saves them in
            // frmPrinterInfo_FormClosing instead.
            lib.OPT.Init(this);
            lib.OPT.SaveFormSettingsReg();
            this.Dispose();
        }

        // -------------------
        private void cbPrinters_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSlots(cbPrinters.Text);
        }

        // -------------------
        private void frmPrinterInfo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Init is repeated because OPT holds a single static form, which another form may have
            // replaced since the constructor ran.
            lib.OPT.Init(this);
            lib.OPT.SaveFormSettingsReg();
        }

        // --------------------------------------------------------------------------
    }
}
