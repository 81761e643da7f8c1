/*
 * Collects tax overrides for ICMS, ICMS ST, IPI, PIS and COFINS in a fixed dialog. When Confirmar
 * is pressed, it copies every text box and check box into static members of ImpostosEdit, where
 * they outlive the form. The form only writes that shared state and never reads or resets it, so
 * values from an earlier confirmation stay until the next one.
 */
using System;
using System.Windows.Forms;
using ImportaNFe.Modelo;

namespace ImportaNFe
{
    /// <summary>
    /// Chooses the tax overrides in ImpostosEdit that lerArquivo applies to each item of the next
    /// import. Closing the window without confirming changes nothing.
    /// </summary>
    public class Edita_Impostos : Form
    {
        public Edita_Impostos()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text is stored exactly as typed, with no parsing or checks, so an empty or non-numeric
        /// box reaches ImpostosEdit unchanged. Each check box is copied on its own, whatever its
        /// row's boxes hold.
        /// </summary>
        private void btnConfirmar_Click(object sender, EventArgs e)
        {
            ImpostosEdit.CSTICMS = txtCSTICMS.Text;
            ImpostosEdit.BCICMS = txtBCICMS.Text;
            ImpostosEdit.PERICMS = txtPERICMS.Text;
            ImpostosEdit.BCICMSST = txtBCICMSST.Text;
            ImpostosEdit.PREDBCST = txtPREDBCST.Text;
            ImpostosEdit.PERICMSST = txtPERICMSST.Text;
            ImpostosEdit.CSTIPI = txtCSTIPI.Text;
            ImpostosEdit.BCIPI = txtBCIPI.Text;
            ImpostosEdit.PERCIPI = txtPERCIPI.Text;
            ImpostosEdit.CSTPIS = txtCSTPIS.Text;
            ImpostosEdit.BCPIS = txtBCPIS.Text;
            ImpostosEdit.PERCPIS = txtPERCPIS.Text;
            ImpostosEdit.CSTCOFINS = txtCSTCOFINS.Text;
            ImpostosEdit.BCCOFINS = txtBCCOFINS.Text;
            ImpostosEdit.PERCCOFINS = txtPERCCOFINS.Text;
            ImpostosEdit.mudaICMS = chkICMS.Checked;
            ImpostosEdit.mudaICMSST = chkICMSST.Checked;
            ImpostosEdit.mudaIPI = chkIPI.Checked;
            ImpostosEdit.mudaPIS = chkPIS.Checked;
            ImpostosEdit.mudaCOFINS = chkCOFINS.Checked;
            // This is set after all the values, and even when no check box is ticked, so anything
            // that reads it finds the overrides already filled in.
            ImpostosEdit.mudaImpostos = true;
            Close();
        }

        /// <summary>
        /// Places one row per tax at y 34, 60, 86, 112 and 138, under columns at x 100 (CST), 160
        /// (base), 240 (rate) and 320 (ST base reduction). The ICMS ST row has no CST box and is
        /// the only row that uses the reduction column.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCST = new System.Windows.Forms.Label();
            this.lblBase = new System.Windows.Forms.Label();
            this.lblAliquota = new System.Windows.Forms.Label();
            this.lblReducao = new System.Windows.Forms.Label();
            this.chkICMS = new System.Windows.Forms.CheckBox();
            this.chkICMSST = new System.Windows.Forms.CheckBox();
            this.chkIPI = new System.Windows.Forms.CheckBox();
            this.chkPIS = new System.Windows.Forms.CheckBox();
            this.chkCOFINS = new System.Windows.Forms.CheckBox();
            this.txtCSTICMS = new System.Windows.Forms.TextBox();
            this.txtBCICMS = new System.Windows.Forms.TextBox();
            this.txtPERICMS = new System.Windows.Forms.TextBox();
            this.txtBCICMSST = new System.Windows.Forms.TextBox();
            this.txtPERICMSST = new System.Windows.Forms.TextBox();
            this.txtPREDBCST = new System.Windows.Forms.TextBox();
            this.txtCSTIPI = new System.Windows.Forms.TextBox();
            this.txtBCIPI = new System.Windows.Forms.TextBox();
            this.txtPERCIPI = new System.Windows.Forms.TextBox();
            this.txtCSTPIS = new System.Windows.Forms.TextBox();
            this.txtBCPIS = new System.Windows.Forms.TextBox();
            this.txtPERCPIS = new System.Windows.Forms.TextBox();
            this.txtCSTCOFINS = new System.Windows.Forms.TextBox();
            this.txtBCCOFINS = new System.Windows.Forms.TextBox();
            this.txtPERCCOFINS = new System.Windows.Forms.TextBox();
            this.btnConfirmar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblCST
            // 
            this.lblCST.AutoSize = true;
            this.lblCST.Location = new System.Drawing.Point(100, 12);
            this.lblCST.Name = "lblCST";
            this.lblCST.Text = "CST";
            // 
            // lblBase
            // 
            this.lblBase.AutoSize = true;
            this.lblBase.Location = new System.Drawing.Point(160, 12);
            this.lblBase.Name = "lblBase";
            this.lblBase.Text = "Base (%)";
            // 
            // lblAliquota
            // 
            this.lblAliquota.AutoSize = true;
            this.lblAliquota.Location = new System.Drawing.Point(240, 12);
            this.lblAliquota.Name = "lblAliquota";
            this.lblAliquota.Text = "Alíquota (%)";
            // 
            // lblReducao
            // 
            this.lblReducao.AutoSize = true;
            this.lblReducao.Location = new System.Drawing.Point(320, 12);
            this.lblReducao.Name = "lblReducao";
            this.lblReducao.Text = "Red. BC ST (%)";
            // 
            // chkICMS
            // 
            this.chkICMS.AutoSize = true;
            this.chkICMS.Location = new System.Drawing.Point(12, 36);
            this.chkICMS.Name = "chkICMS";
            this.chkICMS.TabIndex = 0;
            this.chkICMS.Text = "ICMS";
            // 
            // chkICMSST
            // 
            this.chkICMSST.AutoSize = true;
            this.chkICMSST.Location = new System.Drawing.Point(12, 62);
            this.chkICMSST.Name = "chkICMSST";
            this.chkICMSST.TabIndex = 1;
            this.chkICMSST.Text = "ICMS ST";
            // 
            // chkIPI
            // 
            this.chkIPI.AutoSize = true;
            this.chkIPI.Location = new System.Drawing.Point(12, 88);
            this.chkIPI.Name = "chkIPI";
            this.chkIPI.TabIndex = 2;
            this.chkIPI.Text = "IPI";
            // 
            // chkPIS
            // 
            this.chkPIS.AutoSize = true;
            this.chkPIS.Location = new System.Drawing.Point(12, 114);
            this.chkPIS.Name = "chkPIS";
            this.chkPIS.TabIndex = 3;
            this.chkPIS.Text = "PIS";
            // 
            // chkCOFINS
            // 
            this.chkCOFINS.AutoSize = true;
            this.chkCOFINS.Location = new System.Drawing.Point(12, 140);
            this.chkCOFINS.Name = "chkCOFINS";
            this.chkCOFINS.TabIndex = 4;
            this.chkCOFINS.Text = "COFINS";
            // 
            // txtCSTICMS
            // 
            this.txtCSTICMS.Location = new System.Drawing.Point(100, 34);
            this.txtCSTICMS.Name = "txtCSTICMS";
            this.txtCSTICMS.Size = new System.Drawing.Size(50, 20);
            this.txtCSTICMS.TabIndex = 5;
            // 
            // txtBCICMS
            // 
            this.txtBCICMS.Location = new System.Drawing.Point(160, 34);
            this.txtBCICMS.Name = "txtBCICMS";
            this.txtBCICMS.Size = new System.Drawing.Size(70, 20);
            this.txtBCICMS.TabIndex = 6;
            // 
            // txtPERICMS
            // 
            this.txtPERICMS.Location = new System.Drawing.Point(240, 34);
            this.txtPERICMS.Name = "txtPERICMS";
            this.txtPERICMS.Size = new System.Drawing.Size(70, 20);
            this.txtPERICMS.TabIndex = 7;
            // 
            // txtBCICMSST
            // 
            this.txtBCICMSST.Location = new System.Drawing.Point(160, 60);
            this.txtBCICMSST.Name = "txtBCICMSST";
            this.txtBCICMSST.Size = new System.Drawing.Size(70, 20);
            this.txtBCICMSST.TabIndex = 8;
            // 
            // txtPERICMSST
            // 
            this.txtPERICMSST.Location = new System.Drawing.Point(240, 60);
            this.txtPERICMSST.Name = "txtPERICMSST";
            this.txtPERICMSST.Size = new System.Drawing.Size(70, 20);
            this.txtPERICMSST.TabIndex = 9;
            // 
            // txtPREDBCST
            // 
            this.txtPREDBCST.Location = new System.Drawing.Point(320, 60);
            this.txtPREDBCST.Name = "txtPREDBCST";
            this.txtPREDBCST.Size = new System.Drawing.Size(70, 20);
            this.txtPREDBCST.TabIndex = 10;
            // 
            // txtCSTIPI
            // 
            this.txtCSTIPI.Location = new System.Drawing.Point(100, 86);
            this.txtCSTIPI.Name = "txtCSTIPI";
            this.txtCSTIPI.Size = new System.Drawing.Size(50, 20);
            this.txtCSTIPI.TabIndex = 11;
            // 
            // txtBCIPI
            // 
            this.txtBCIPI.Location = new System.Drawing.Point(160, 86);
            this.txtBCIPI.Name = "txtBCIPI";
            this.txtBCIPI.Size = new System.Drawing.Size(70, 20);
            this.txtBCIPI.TabIndex = 12;
            // 
            // txtPERCIPI
            // 
            this.txtPERCIPI.Location = new System.Drawing.Point(240, 86);
            this.txtPERCIPI.Name = "txtPERCIPI";
            this.txtPERCIPI.Size = new System.Drawing.Size(70, 20);
            this.txtPERCIPI.TabIndex = 13;
            // 
            // txtCSTPIS
            // 
            this.txtCSTPIS.Location = new System.Drawing.Point(100, 112);
            this.txtCSTPIS.Name = "txtCSTPIS";
            this.txtCSTPIS.Size = new System.Drawing.Size(50, 20);
            this.txtCSTPIS.TabIndex = 14;
            // 
            // txtBCPIS
            // 
            this.txtBCPIS.Location = new System.Drawing.Point(160, 112);
            this.txtBCPIS.Name = "txtBCPIS";
            this.txtBCPIS.Size = new System.Drawing.Size(70, 20);
            this.txtBCPIS.TabIndex = 15;
            // 
            // txtPERCPIS
            // 
            this.txtPERCPIS.Location = new System.Drawing.Point(240, 112);
            this.txtPERCPIS.Name = "txtPERCPIS";
            this.txtPERCPIS.Size = new System.Drawing.Size(70, 20);
            this.txtPERCPIS.TabIndex = 16;
            // 
            // txtCSTCOFINS
            // 
            this.txtCSTCOFINS.Location = new System.Drawing.Point(100, 138);
            this.txtCSTCOFINS.Name = "txtCSTCOFINS";
            this.txtCSTCOFINS.Size = new System.Drawing.Size(50, 20);
            this.txtCSTCOFINS.TabIndex = 17;
            // 
            // txtBCCOFINS
            // 
            this.txtBCCOFINS.Location = new System.Drawing.Point(160, 138);
            this.txtBCCOFINS.Name = "txtBCCOFINS";
            this.txtBCCOFINS.Size = new System.Drawing.Size(70, 20);
            this.txtBCCOFINS.TabIndex = 18;
            // 
            // txtPERCCOFINS
            // 
            this.txtPERCCOFINS.Location = new System.Drawing.Point(240, 138);
            this.txtPERCCOFINS.Name = "txtPERCCOFINS";
            this.txtPERCCOFINS.Size = new System.Drawing.Size(70, 20);
            this.txtPERCCOFINS.TabIndex = 19;
            // 
            // btnConfirmar
            // 
            this.btnConfirmar.Location = new System.Drawing.Point(315, 170);
            this.btnConfirmar.Name = "btnConfirmar";
            this.btnConfirmar.Size = new System.Drawing.Size(75, 23);
            this.btnConfirmar.TabIndex = 20;
            this.btnConfirmar.Text = "Confirmar";
            this.btnConfirmar.Click += new System.EventHandler(this.btnConfirmar_Click);
            // 
            // Edita_Impostos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(402, 205);
            this.Controls.Add(this.lblCST);
            this.Controls.Add(this.lblBase);
            this.Controls.Add(this.lblAliquota);
            this.Controls.Add(this.lblReducao);
            this.Controls.Add(this.chkICMS);
            this.Controls.Add(this.chkICMSST);
            this.Controls.Add(this.chkIPI);
            this.Controls.Add(this.chkPIS);
            this.Controls.Add(this.chkCOFINS);
            this.Controls.Add(this.txtCSTICMS);
            this.Controls.Add(this.txtBCICMS);
            this.Controls.Add(this.txtPERICMS);
            this.Controls.Add(this.txtBCICMSST);
            this.Controls.Add(this.txtPERICMSST);
            this.Controls.Add(this.txtPREDBCST);
            this.Controls.Add(this.txtCSTIPI);
            this.Controls.Add(this.txtBCIPI);
            this.Controls.Add(this.txtPERCIPI);
            this.Controls.Add(this.txtCSTPIS);
            this.Controls.Add(this.txtBCPIS);
            this.Controls.Add(this.txtPERCPIS);
            this.Controls.Add(this.txtCSTCOFINS);
            this.Controls.Add(this.txtBCCOFINS);
            this.Controls.Add(this.txtPERCCOFINS);
            this.Controls.Add(this.btnConfirmar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Edita_Impostos";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Alterar Impostos";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblCST;
        private System.Windows.Forms.Label lblBase;
        private System.Windows.Forms.Label lblAliquota;
        private System.Windows.Forms.Label lblReducao;
        private System.Windows.Forms.CheckBox chkICMS;
        private System.Windows.Forms.CheckBox chkICMSST;
        private System.Windows.Forms.CheckBox chkIPI;
        private System.Windows.Forms.CheckBox chkPIS;
        private System.Windows.Forms.CheckBox chkCOFINS;
        private System.Windows.Forms.TextBox txtCSTICMS;
        private System.Windows.Forms.TextBox txtBCICMS;
        private System.Windows.Forms.TextBox txtPERICMS;
        private System.Windows.Forms.TextBox txtBCICMSST;
        private System.Windows.Forms.TextBox txtPERICMSST;
        private System.Windows.Forms.TextBox txtPREDBCST;
        private System.Windows.Forms.TextBox txtCSTIPI;
        private System.Windows.Forms.TextBox txtBCIPI;
        private System.Windows.Forms.TextBox txtPERCIPI;
        private System.Windows.Forms.TextBox txtCSTPIS;
        private System.Windows.Forms.TextBox txtBCPIS;
        private System.Windows.Forms.TextBox txtPERCPIS;
        private System.Windows.Forms.TextBox txtCSTCOFINS;
        private System.Windows.Forms.TextBox txtBCCOFINS;
        private System.Windows.Forms.TextBox txtPERCCOFINS;
        private System.Windows.Forms.Button btnConfirmar;
    }
}
