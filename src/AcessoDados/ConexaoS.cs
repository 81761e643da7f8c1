using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace AcessoDados
{
    /// <summary>
    /// Data access for the company's database. Values go in as @p0, @p1, ... in the order given.
    /// </summary>
    public static class ConexaoS
    {
        static MySqlCommand Comando(string sql, object[] valores)
        {
            MySqlCommand cmd = new MySqlCommand(sql, new MySqlConnection(ConfigurationManager.ConnectionStrings["ConexaoS"].ConnectionString));
            for (int i = 0; i < valores.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, valores[i]);
            }
            return cmd;
        }

        /// <summary>
        /// The query's rows in Tables[0], which keeps the query so that Set_DS can save its new rows.
        /// </summary>
        public static DataSet Get_DS(string sql, params object[] valores)
        {
            DataSet ds = new DataSet();
            using (MySqlCommand cmd = Comando(sql, valores))
            using (cmd.Connection)
            {
                new MySqlDataAdapter(cmd).Fill(ds);
            }
            ds.Tables[0].ExtendedProperties["sql"] = sql;
            ds.Tables[0].ExtendedProperties["valores"] = valores;
            return ds;
        }

        /// <summary>
        /// Inserts the rows added to a table that Get_DS returned into the table its query read.
        /// </summary>
        public static string Set_DS(DataTable tabela)
        {
            try
            {
                using (MySqlCommand cmd = Comando((string)tabela.ExtendedProperties["sql"], (object[])tabela.ExtendedProperties["valores"]))
                using (cmd.Connection)
                {
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    new MySqlCommandBuilder(da);
                    da.Update(tabela);
                }
                return "Salvo com sucesso";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string Exec_SQL(string sql, params object[] valores)
        {
            try
            {
                using (MySqlCommand cmd = Comando(sql, valores))
                using (cmd.Connection)
                {
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                }
                return "OK";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// The first column of the first row; 0 when it is NULL or there is no row.
        /// </summary>
        public static long Exec_MAX_Int(string sql, params object[] valores)
        {
            object valor = Exec_Scalar(sql, valores);
            return valor == null || valor == DBNull.Value ? 0 : Convert.ToInt64(valor);
        }

        public static string Exec_MAX_String(string sql, params object[] valores)
        {
            return Convert.ToString(Exec_Scalar(sql, valores));
        }

        static object Exec_Scalar(string sql, object[] valores)
        {
            using (MySqlCommand cmd = Comando(sql, valores))
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
