/*
 * Checks the error and empty-result paths of ConexaoS. On an empty table MAX gives NULL, which
 * reads as 0 and as an empty string, and a missing table or a duplicate insert comes back as
 * message text.
 */
using System.Data;
using AcessoDados;
using Xunit;

namespace ImportaNFe.Tests
{
    public class ConexaoSTests
    {
        [Fact]
        public void Erros_voltam_como_texto_e_valor_nulo_como_zero()
        {
            Banco.Prepara();
            string sql = "SELECT Max(Numero) FROM Faturamento_NotaFiscal_numero;";
            Assert.Equal(0, ConexaoS.Exec_MAX_Int(sql));
            Assert.Equal("", ConexaoS.Exec_MAX_String(sql));
            Assert.Contains("Tabela_Inexistente", ConexaoS.Exec_SQL("DELETE FROM Tabela_Inexistente;"));

            DataTable t = ConexaoS.Get_DS("SELECT Numero FROM Faturamento_NotaFiscal_numero WHERE Numero = @p0;", 551000001L).Tables[0];
            // Two equal new rows make the insert in Set_DS hit a duplicate key.
            t.Rows.Add(551000001L);
            t.Rows.Add(551000001L);
            Assert.Contains("Duplicate", ConexaoS.Set_DS(t));
        }
    }
}
