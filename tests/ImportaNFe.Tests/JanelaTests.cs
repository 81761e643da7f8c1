/*
 * Two xUnit tests drive the ImportaNFe window through its named controls and private fields, using
 * Banco to reset data, locate files and query tables. Each test calls Banco.Prepara before opening
 * a window. The first covers the version label, an import through the file dialog, and the tray
 * menu. The second sets tax values in the Edita_Impostos editor, imports, and checks the stored
 * item columns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImportaNFe.Tests
{
    public class JanelaTests
    {
        [Fact]
        public void Janela_mostra_a_versao_importa_o_arquivo_e_atende_a_bandeja()
        {
            Banco.Prepara();
            global::ImportaNFe.ImportaNFe janela = Banco.Janela();
            Assert.Equal("Versão 1.0.0", janela.Controls["lblVersao"].Text);

            // What Localizar does once a file is picked.
            Banco.Campo<OpenFileDialog>(janela, "localizaArquivo").FileName = Banco.Arquivo("nfe400.txt");
            janela.Controls["button1"].Enabled = true;
            ((Button)janela.Controls["button1"]).PerformClick();
            Assert.StartsWith("Arquivo: " + Banco.Arquivo("nfe400.txt") + " Importado com Sucesso", janela.Controls["log"].Text);
            // The import of nfe400.txt is expected to add three rows to Faturamento_NotaFiscal.
            Assert.Equal(3, Banco.Linhas("SELECT * FROM Faturamento_NotaFiscal;").Rows.Count);

            janela.Hide();
            // Hiding first means that the Visible check proves this menu item shows the window
            // again.
            Banco.Campo<ToolStripMenuItem>(janela, "toolStripMenuItem1").PerformClick();
            Assert.True(janela.Visible);
            // The second menu item disposes the window and hides the tray icon, so this test skips
            // a using block.
            Banco.Campo<ToolStripMenuItem>(janela, "toolStripMenuItem2").PerformClick();
            Assert.True(janela.IsDisposed);
            Assert.False(Banco.Campo<NotifyIcon>(janela, "Notificacao").Visible);
            // The program's loop ends at once on the quit that Sair posted; running one here takes
            // that quit, so that later windows' loops still run.
            using (Form outra = new Form())
            {
                Application.Run(outra);
            }
        }

        [Fact]
        public void Impostos_confirmados_valem_para_os_itens_e_fechar_sem_confirmar_nada_muda()
        {
            Banco.Prepara();
            using (global::ImportaNFe.ImportaNFe janela = Banco.Janela())
            {
                Form editor = AbreEditor(janela);
                foreach (string caixa in new[] { "chkICMS", "chkPIS", "chkCOFINS" })
                {
                    ((CheckBox)editor.Controls[caixa]).Checked = true;
                }
                // The entries alternate: a control name, then the text typed into that control.
                string[] valores = { "txtCSTICMS", "00", "txtBCICMS", "100", "txtPERICMS", "18", "txtCSTPIS", "99", "txtBCPIS", "100",
                    "txtPERCPIS", "0.65", "txtCSTCOFINS", "98", "txtBCCOFINS", "50", "txtPERCCOFINS", "3" };
                for (int i = 0; i < valores.Length; i += 2)
                {
                    editor.Controls[valores[i]].Text = valores[i + 1];
                }
                ((Button)editor.Controls["btnConfirmar"]).PerformClick();
                Assert.True(editor.IsDisposed);
                janela.lerArquivo(Banco.Arquivo("nfe400.txt"));

                string colunas = "SELECT CST, vBCICMS, vICMS, CSTIPI, vlIPI, PISCST, vBCPIS, vPIS, COFINSCST, vBCCOFINS, vCOFINS FROM Faturamento_NotaFiscal_Itens ";
                var itens = Banco.Linhas(colunas + "WHERE NotaFiscal = 551000123 ORDER BY vProd;");
                // The expected values match base times rate: ICMS 100 at 18 gives 18,00, PIS 100
                // at 0.65 gives 0,65, and COFINS base 50 at 3 gives 1,50.
                Assert.Equal(new object[] { "0", "100,00", "18,00", "50", "10.00", "99", "100,00", "0,65", "98", "50,00", "1,50" }, itens.Rows[0].ItemArray);
                // On this 30,00 item, a COFINS base of 50 gives 15,00, and 15,00 at 3 gives 0,45.
                Assert.Equal(new object[] { "0", "30,00", "5,40", "52", "0", "99", "30,00", "0,20", "98", "15,00", "0,45" }, itens.Rows[1].ItemArray);

                // Closing the editor without confirming leaves the later import with the file's
                // own tax values. These use a dot where the confirmed values use a comma.
                AbreEditor(janela).Close();
                janela.lerArquivo(Banco.Arquivo("nfe310.txt"));
                var item = Banco.Linhas(colunas + "WHERE NotaFiscal = 551000200;").Rows[0];
                Assert.Equal(new object[] { "0", "30.00", "3.60", "52", "0", "1", "30.00", "0.50", "1", "30.00", "2.28" }, item.ItemArray);
            }
        }

        static Form AbreEditor(Form janela)
        {
            ((Button)janela.Controls["button3"]).PerformClick();
            // Last picks the newest editor, the one the button click just opened.
            return Application.OpenForms.OfType<Edita_Impostos>().Last();
        }
    }
}
