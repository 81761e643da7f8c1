/*
 * Runs the main window's lerArquivo on sample files and checks the rows it leaves in the stock,
 * customer, carrier, species, invoice, item, reference, instalment and number tables. nfe400.txt
 * holds invoices 123, 124 and 125, and nfe310.txt holds invoice 200. Under the default
 * configuration from Prepara, each invoice is stored under prefix 551 followed by its number
 * padded to six digits, such as 551000123. Each test starts from Banco.Prepara, so counts and
 * codes are read from a known state.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace ImportaNFe.Tests
{
    public class ImportacaoTests
    {
        /// <summary>
        /// The argument is pasted straight into the SQL, so it may carry a WHERE clause. COUNT(*)
        /// comes back as a long, so it goes through Convert instead of a cast.
        /// </summary>
        static int Conta(string tabela)
        {
            return Convert.ToInt32(Banco.Linhas("SELECT COUNT(*) FROM " + tabela + ";").Rows[0][0]);
        }

        [Fact]
        public void Importa_produtos_cliente_transporte_nota_itens_datas_referencias_e_parcelas()
        {
            Banco.Prepara();
            // lerArquivo returns a text report, and Contains allows any other text around the
            // phrase.
            Assert.Contains("Importado com Sucesso", Banco.Importa("nfe400.txt"));

            DataTable produtos = Banco.Linhas("SELECT Numerico, cProd, xProd FROM Estoque_Itens ORDER BY Numerico;");
            Assert.Equal(2, produtos.Rows.Count);
            Assert.Equal("P001", produtos.Rows[0]["cProd"]);
            // The item without a code takes the next stock number as its code.
            Assert.Equal(2L, produtos.Rows[1]["Numerico"]);
            Assert.Equal("2", produtos.Rows[1]["cProd"]);

            DataRow cliente = Banco.Linhas("SELECT * FROM CD_Clientes;").Rows[0];
            // These fix the stored formats: CPF and CEP with their dots, slash and hyphen, and the
            // address as one string.
            Assert.Equal("98.765.432/0001-10", cliente["CPF"]);
            Assert.Equal("01.310-100", cliente["CEP"]);
            Assert.Equal("RUA DAS FLORES, 100 SALA 2", cliente["Endereco"]);

            DataRow transportadora = Banco.Linhas("SELECT * FROM CD_Transportadoras;").Rows[0];
            Assert.Equal("TRANSPORTADORA RAPIDA", transportadora["xNome"]);
            Assert.Equal("CAIXA", Banco.Linhas("SELECT Descricao FROM CD_Especies;").Rows[0][0]);

            DataRow nota = Banco.Linhas("SELECT * FROM Faturamento_NotaFiscal WHERE Código = 551000123;").Rows[0];
            // The invoice refers to the carrier through its generated Codigo, not through its
            // name.
            Assert.Equal(transportadora["Codigo"], nota["transporte"]);
            Assert.Equal("5102", nota["cfop"]);
            // Money is stored as text with a dot and two decimals, while the dates keep their time
            // of day.
            Assert.Equal("140.00", nota["vNF"]);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), nota["DataEmissao"]);
            Assert.Equal(new DateTime(2026, 12, 2, 8, 0, 0), nota["DataSaida"]);

            DataTable itens = Banco.Linhas("SELECT cProd, vProd, vICMS, CSTIPI, vlIPI, vPIS, vCOFINS FROM Faturamento_NotaFiscal_Itens WHERE NotaFiscal = 551000123 ORDER BY vProd;");
            Assert.Equal(2, itens.Rows.Count);
            // ORDER BY vProd sorts text, which puts the P001 row first here. The whole row is
            // compared, so a value in the wrong column fails the test.
            Assert.Equal(new object[] { "P001", "100.00", "18.00", "50", "10.00", "1.65", "7.60" }, itens.Rows[0].ItemArray);
            Assert.Equal("2", itens.Rows[1]["cProd"]);

            Assert.Equal(3, Conta("Faturamento_NotaFiscal_Referencia WHERE CodigoNFe = 551000123"));
            Assert.Equal(1, Conta("Faturamento_NotaFiscal_Vencimento WHERE NotaFiscal = 551000123"));
            // There is one number row for each of the three invoices in the file.
            Assert.Equal(3, Conta("Faturamento_NotaFiscal_numero"));
        }

        [Theory]
        [InlineData("12345678000195")]
        [InlineData("")]
        public void Cada_nota_guarda_so_suas_referencias_transporte_e_especie(string cnpjDaEmpresa)
        {
            // This runs once with the company's CNPJ and once with an empty one. RespondeSim
            // answers Yes to any question, so the import never waits for a click. One window reads
            // both files, so anything left over from one invoice could reach the next.
            Banco.Prepara(cnpj: cnpjDaEmpresa);
            using (Banco.RespondeSim())
            using (global::ImportaNFe.ImportaNFe janela = Banco.Janela())
            {
                Assert.Contains("Importado com Sucesso", janela.lerArquivo(Banco.Arquivo("nfe400.txt")));
                Assert.Contains("Importado com Sucesso", janela.lerArquivo(Banco.Arquivo("nfe310.txt")));
            }

            DataTable refs = Banco.Linhas("SELECT CodigoNFe, Tipo, ChaveEletronica, [mod], COO FROM Faturamento_NotaFiscal_Referencia ORDER BY Codigo;");
            // There are 3 references after both files, the same as for invoice 123 alone in the
            // first test, so invoices 124, 125 and 200 add none.
            Assert.Equal(3, refs.Rows.Count);
            Assert.Equal(new object[] { 551000123L, 5, "", "2D", "000123" }, refs.Rows[0].ItemArray);
            Assert.Equal("35261100000000000000550010000000011000000010", refs.Rows[1]["ChaveEletronica"]);
            Assert.Equal("35261100000000000000550010000000021000000028", refs.Rows[2]["ChaveEletronica"]);

            // Invoices 124 and 200 have no carrier; each follows one that has.
            DataTable notas = Banco.Linhas("SELECT transporte FROM Faturamento_NotaFiscal ORDER BY Código;");
            int lenta = (int)Banco.Linhas("SELECT Codigo FROM CD_Transportadoras WHERE xNome = 'TRANSPORTADORA LENTA';").Rows[0][0];
            // Rows 2 and 3 are invoices 125 and 200. Invoice 125 keeps TRANSPORTADORA LENTA, and
            // invoice 200, read next by the same window, must have 0.
            Assert.Equal(new object[] { lenta, 0 }, new[] { notas.Rows[2][0], notas.Rows[3][0] });
            Assert.Equal(0, notas.Rows[1][0]);
            Assert.Equal(1, Conta("CD_Especies"));
            Assert.Equal(1, Conta("Faturamento_NotaFiscal_Itens WHERE NotaFiscal = 551000124"));
        }

        [Fact]
        public void Parcelas_guardam_numero_vencimento_valor_e_dias()
        {
            Banco.Prepara();
            Banco.Importa("nfe400.txt");

            DataRow parcelas = Banco.Linhas("SELECT Numero1, Vencimento1, Valor1, Numero2, Vencimento2, Valor2, Numero3 FROM Faturamento_NotaFiscal_Vencimento WHERE NotaFiscal = 551000123;").Rows[0];
            // All instalments share one row with numbered columns, and the unused third slot stays
            // NULL. The expected dates are built with the current culture's ToString, while the
            // values carry a comma decimal whatever the culture.
            Assert.Equal(new object[] { "001", new DateTime(2026, 12, 31).ToString(), "70,00", "002", new DateTime(2027, 1, 30).ToString(), "70,00", DBNull.Value }, parcelas.ItemArray);
            DataRow dias = Banco.Linhas("SELECT CondicaoPagamento1, CondicaoPagamento2, CondicaoPagamento3 FROM Faturamento_NotaFiscal WHERE Código = 551000123;").Rows[0];
            // The day counts come from the emission date of 1 December 2026: 31 December is 30
            // days later, and 30 January is 30 + 30 = 60.
            Assert.Equal(new object[] { 30, 60, DBNull.Value }, dias.ItemArray);
        }

        [Fact]
        public void Importar_o_mesmo_arquivo_de_novo_nada_acrescenta()
        {
            Banco.Prepara();
            Banco.Importa("nfe400.txt");
            // Only the item without a code gets a new stock number again, as lerArquivo gives it one.
            string[] tabelas = { "Estoque_Itens WHERE cProd = 'P001'", "CD_Clientes", "CD_Transportadoras", "CD_Especies", "Faturamento_NotaFiscal",
                "Faturamento_NotaFiscal_Itens", "Faturamento_NotaFiscal_Referencia", "Faturamento_NotaFiscal_Vencimento" };
            // Array.ConvertAll counts every entry, and the two arrays are compared element by
            // element, so any table that grows fails the test.
            int[] antes = Array.ConvertAll(tabelas, Conta);

            Assert.Contains("Importado com Sucesso", Banco.Importa("nfe400.txt"));
            Assert.Equal(antes, Array.ConvertAll(tabelas, Conta));
        }

        [Fact]
        public void Linhas_e_notas_com_erro_aparecem_no_retorno_e_nao_passam_para_a_nota_seguinte()
        {
            Banco.Prepara();
            // The fixed temporary name is overwritten on every run and then reused for the second,
            // altered file.
            string arquivo = Path.Combine(Path.GetTempPath(), "nfe_com_erros.txt");
            // An instalment of 123 and the emission date of 124 cannot be read.
            File.WriteAllText(arquivo, File.ReadAllText(Banco.Arquivo("nfe400.txt"))
                .Replace("Y07|002|2027-01-30|", "Y07|002|2027-01-32|").Replace("|124|2026-12-05T09", "|124|2026-12-32T09"));
            using (global::ImportaNFe.ImportaNFe janela = Banco.Janela())
            {
                string retorno = janela.lerArquivo(arquivo);
                Assert.Contains("Importado com erros", retorno);
                Assert.Contains("Y07|002|2027-01-32|", retorno);
                // Invoice 125 comes after the broken 124, yet it keeps its single item and its own
                // date.
                Assert.Equal(1, Conta("Faturamento_NotaFiscal_Itens WHERE NotaFiscal = 551000125"));
                Assert.Equal(new DateTime(2026, 12, 6, 9, 0, 0), Banco.Linhas("SELECT DataEmissao FROM Faturamento_NotaFiscal WHERE Código = 551000125;").Rows[0][0]);

                // A header that cannot be saved is named, and nothing of its invoice is saved.
                File.WriteAllText(arquivo, File.ReadAllText(Banco.Arquivo("nfe310.txt")).Replace("|200|2016", "|20A|2016"));
                // retorno is reassigned inside the call, so the next line checks the second
                // report.
                Assert.Contains("Importado com erros as", retorno = janela.lerArquivo(arquivo));
                Assert.Contains("Nota 20A:", retorno);
            }
            // Three invoice rows remain, and the rejected 20A header added none.
            Assert.Equal(3, Conta("Faturamento_NotaFiscal"));
        }

        [Fact]
        public void Layout_310_le_os_campos_nas_suas_posicoes()
        {
            Banco.Prepara();
            Banco.Importa("nfe310.txt");

            DataRow nota = Banco.Linhas("SELECT nNF, serie, cfop, DataEmissao, DataSaida FROM Faturamento_NotaFiscal WHERE Código = 551000200;").Rows[0];
            // nNF is stored as text and serie as a number. The exit time of 11:00 is read
            // separately from the emission time of 10:00.
            Assert.Equal(new object[] { "200", 1, "6102", new DateTime(2016, 5, 10, 10, 0, 0), new DateTime(2016, 5, 10, 11, 0, 0) }, nota.ItemArray);
            DataRow item = Banco.Linhas("SELECT CFOP, qCom, vUnCom, vProd, uTrib FROM Faturamento_NotaFiscal_Itens WHERE NotaFiscal = 551000200;").Rows[0];
            // Quantity keeps four decimals and prices keep two: 3.0000 × 10.00 gives the vProd of
            // 30.00.
            Assert.Equal(new object[] { "6102", "3.0000", "10.00", "30.00", "KG" }, item.ItemArray);
            Assert.Equal("KG", Banco.Linhas("SELECT uCom FROM Estoque_Itens WHERE cProd = 'P310';").Rows[0][0]);
        }

        [Fact]
        public void Numero_e_serie_vem_do_banco_quando_a_configuracao_nao_e_1()
        {
            // When Serie and Numero are 0 and the prefix is 552, the code comes from the numbers
            // table instead of from the file.
            Banco.Prepara(serie: 0, numero: 0, modSerial: "552");
            Assert.Equal("OK", AcessoDados.ConexaoS.Exec_SQL("INSERT INTO Faturamento_NotaFiscal_numero (Numero) VALUES (552000041);"));
            Banco.Importa("nfe310.txt");

            // The highest stored number, 552000041, plus one gives 552000042. That number is then
            // recorded, so the maximum moves to it.
            Assert.Equal(2, Banco.Linhas("SELECT serie FROM Faturamento_NotaFiscal WHERE Código = 552000042;").Rows[0][0]);
            Assert.Equal(552000042L, AcessoDados.ConexaoS.Exec_MAX_Int("SELECT Max(Numero) FROM Faturamento_NotaFiscal_numero;"));
        }
    }
}
