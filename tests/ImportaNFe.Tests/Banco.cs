/*
 * Test helpers that empty the import's tables, set the configuration row, open the main window,
 * answer its modal questions and read rows or private fields back for assertions. The assembly
 * attribute stops xUnit from running tests in parallel, because every test here works on the same
 * database through ConexaoS.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AcessoDados;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImportaNFe.Tests
{
    /// <summary>
    /// Puts the database into a known state and opens the main window as Program.Main does.
    /// </summary>
    static class Banco
    {
        static readonly string[] Tabelas = { "Estoque_Itens", "CD_Clientes", "CD_Transportadoras", "CD_Especies",
            "Faturamento_NotaFiscal", "Faturamento_NotaFiscal_Itens", "Faturamento_NotaFiscal_Vencimento",
            "Faturamento_NotaFiscal_Referencia", "Faturamento_NotaFiscal_numero" };

        public static void Prepara(int serie = 1, int numero = 1, string modSerial = "551", string cnpj = "12345678000195")
        {
            foreach (string tabela in Tabelas)
            {
                Assert.Equal("OK", ConexaoS.Exec_SQL("DELETE FROM " + tabela + ";"));
            }
            Assert.Equal("OK", ConexaoS.Exec_SQL("UPDATE CD_Configura SET Serie = @p0, Numero = @p1, FATURA_MODSERIAL = @p2, " +
                "CNPJ = @p3, naoPreencheDataSaida = 0, Serie4 = '', Serie5 = '', Serie6 = '', Serie7 = '';", serie, numero, modSerial, cnpj));
        }

        public static global::ImportaNFe.ImportaNFe Janela()
        {
            global::ImportaNFe.ImportaNFe janela = new global::ImportaNFe.ImportaNFe();
            // Show makes the form raise Load, so its load handler has run before a test calls
            // lerArquivo.
            janela.Show();
            return janela;
        }

        /// <summary>
        /// While it runs, answers Yes to each question that a window asks, such as the one about
        /// a CNPJ that differs from the company's.
        /// </summary>
        public static IDisposable RespondeSim()
        {
            // A Windows Forms timer ticks on the UI thread even while a modal dialog runs its own
            // message loop, and setting DialogResult closes that dialog. Disposing the returned
            // timer stops the answers.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the forms first, because closing one changes Application.OpenForms
                // during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    f.DialogResult = DialogResult.Yes;
                }
            };
            timer.Start();
            return timer;
        }

        public static string Arquivo(string nome)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", nome);
        }

        public static string Importa(string nome)
        {
            using (global::ImportaNFe.ImportaNFe janela = Janela())
            {
                return janela.lerArquivo(Arquivo(nome));
            }
        }

        public static DataTable Linhas(string sql, params object[] valores)
        {
            return ConexaoS.Get_DS(sql, valores).Tables[0];
        }

        public static T Campo<T>(object objeto, string nome)
        {
            // GetField returns null for a name that is not a private instance field, so a wrong
            // name throws at GetValue.
            return (T)objeto.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objeto);
        }
    }
}
