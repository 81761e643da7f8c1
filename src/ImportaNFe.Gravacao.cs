/*
 * Writes one imported invoice and its related records to the database through ConexaoS, as part of
 * the ImportaNFe form. montaNumNf builds the shared key numNf from an invoice number and series.
 * InsereNFe, insereNFeRef and AtualizaData set numNf themselves, while the payment,
 * payment-condition, reference and item writers only read it, so a header must be keyed before its
 * dependents are written. The customer, product, carrier and species registries add a row only
 * when a lookup finds none, filling columns by position with novaLinha and saving with salvaLinha.
 * Failure text returned by ConexaoS, and exceptions caught in the try blocks, are written to the
 * log box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using AcessoDados;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Printing;
using System.Xml.Xsl;
using System.Xml.XPath;
using ImportaNFe.Modelo;
using System.Security.Cryptography.X509Certificates;


namespace ImportaNFe
{
    public partial class ImportaNFe : Form
    {
        /// <summary>
        /// The length of the raw text picks the mask and the parsed number fills it, so leading
        /// zeros lost in parsing come back: "01234567890" gives "012.345.678-90".
        /// </summary>
        string formataCpf(string cpf)
        {
            string cpfOut = "";
            long cpfFormatado = 0;
            // Text that is not all digits becomes 0, so "abc" gives "000.000.000-00", and an
            // already masked "123.456.789-01" (14 characters) gives "00.000.000/0000-00".
            if (!Int64.TryParse(cpf, out cpfFormatado))
            {
                cpfFormatado = 0;
            }

            // More than 11 characters takes the 14-digit mask: "12345678000100" gives
            // "12.345.678/0001-00".
            if (cpf.Length > 11)
            {
                cpfOut = String.Format("{0:00\\.000\\.000\\/0000\\-00}", cpfFormatado);
            }
            else if (cpf != "")
            {
                cpfOut = String.Format("{0:000\\.000\\.000\\-00}", cpfFormatado);
            }
            else
            {
                cpfOut = "";
            }


            return cpfOut;
        }

        /// <summary>
        /// "12345678" gives "12.345-678". Empty or unreadable input parses to 0 and gives
        /// "00.000-000", never an empty string.
        /// </summary>
        string formataCep(string cep)
        {
            string cepOut = "";
            long cepFormatado = 0;
            Int64.TryParse(cep, out cepFormatado);

            cepOut = String.Format("{0:00\\.000\\-000}", cepFormatado);
            return cepOut;
        }

        /// <summary>
        /// Each position owns its own Numero, Vencimento and Valor columns on a single row per
        /// invoice. Position "2", for example, writes Numero2, Vencimento2 and Valor2.
        /// </summary>
        void inserePagamentos(string nota, string valor, string Data, string Numero, string posicao, int serie)
        {
            string colunaNumero = "Numero" + posicao;
            string colunaVencimento = "Vencimento" + posicao;
            string colunaValor = "Valor" + posicao;
            // Only the first 10 characters are kept, so "ABCDEFGHIJKL" is stored as "ABCDEFGHIJ".
            if (Numero.Length > 10)
            {
                Numero = Numero.Substring(0, 10);
            }
            String SQL;
            DataSet ds;
            try
            {
                // Position "1" creates the row. Every other position updates it, so position 1 has
                // to be written first, or the UPDATE matches no row.
                if (posicao == "1")
                {
                    ds = ConexaoS.Get_DS("SELECT NotaFiscal," + colunaNumero + "," + colunaVencimento + "," + colunaValor + "  FROM Faturamento_NotaFiscal_Vencimento WHERE (((NotaFiscal)=" + Int64.Parse(nota).ToString() + "));");
                    DataRow r = ds.Tables[0].NewRow();

                    // The key comes from numNf, not from nota, which only serves to build the
                    // query.
                    r["NotaFiscal"] = numNf;
                    r[colunaNumero] = Numero;
                    r[colunaVencimento] = Data;
                    // The dot becomes the decimal comma: "1234.56" is stored as "1234,56".
                    r[colunaValor] = valor.Replace(".", ",");
                    ds.Tables[0].Rows.Add(r);
                    String x = ConexaoS.Set_DS(ds.Tables[0]);
                    if (x != "Salvo com sucesso")
                    {
                        log.Text = x;
                    }
                }
                else
                {
                    // Quotes are doubled so that text values cannot end the SQL string early. The
                    // row is found by numNf.
                    SQL = ("UPDATE Faturamento_NotaFiscal_Vencimento SET Faturamento_NotaFiscal_Vencimento.Numero" + posicao + " = '"
                          + Numero.Replace("'", "''") + "', Faturamento_NotaFiscal_Vencimento.Vencimento" + posicao + " ='" + Data.Replace("'", "''") + "', Faturamento_NotaFiscal_Vencimento.Valor" + posicao + " = '"
                          + valor.Replace(".", ",").Replace("'", "''") + "' WHERE (((Faturamento_NotaFiscal_Vencimento.NotaFiscal)=" + Int64.Parse(numNf).ToString() + "));");
                    String x = ConexaoS.Exec_SQL(SQL);
                    if (x != "OK")
                    {
                        log.Text = x;
                    }
                }

            }
            catch (Exception ex)
            {
                log.Text = ex.ToString();
            }
        }

        /// <summary>
        /// Sets CondicaoPagamento{pos} on the invoice header keyed by numNf, for example pos "2"
        /// and dias "30" give CondicaoPagamento2 = 30.
        /// </summary>
        void updateNFePagamento(string dias, string pos)
        {
            String SQL = "";

            try
            {
                // Parsing pos and dias to integers means only digits reach the SQL. A non-numeric
                // value throws FormatException, which goes to the log without a message box.
                SQL = "UPDATE Faturamento_NotaFiscal SET Faturamento_NotaFiscal.CondicaoPagamento" + Int32.Parse(pos).ToString() + " = " + Int64.Parse(dias).ToString() + " WHERE (((Faturamento_NotaFiscal.Código)=" + Int64.Parse(numNf).ToString() + "));";
                String x = ConexaoS.Exec_SQL(SQL);
                if (x != "OK")
                {
                    log.Text = x;
                    MessageBox.Show("Erro ao inserir pagamentos", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                log.Text = ex.ToString();
            }
        }

        /// <summary>
        /// Counts both ends: the 1st to the 31st of the same month gives "31", and equal dates give
        /// "1". The dates are read in the current culture.
        /// </summary>
        private string contarData(string dtInicial, string dtFinal)
        {
            return ((Convert.ToDateTime(dtFinal) - Convert.ToDateTime(dtInicial)).Days + 1).ToString();
        }

        /// <summary>
        /// Saves a reference of Tipo 5 and UF 0 for invoice numNf. The Tipo and UF arguments are
        /// not what gets stored.
        /// </summary>
        void insereCupomRef(string mod, string nECF, string nCOO, string CodigoNFe, string Tipo,
            string ChaveEletronica, string UF, string AnoMes, string CNPJemit, string IEemit, string serie, string NF)
        {
            DataSet ds;
            try
            {
                ds = ConexaoS.Get_DS("SELECT CodigoNFe, Tipo, ChaveEletronica, UF, AnoMes, CNPJemit, IEemit, [mod], serie, NF, nECF, COO FROM Faturamento_NotaFiscal_Referencia WHERE (((Codigo)=1236456789));");
                DataRow r = ds.Tables[0].NewRow();

                // numNf must already hold this invoice's key, so montaNumNf has to run first,
                // through InsereNFe or insereNFeRef.
                r["CodigoNFe"] = numNf;
                r["Tipo"] = 5;
                r["ChaveEletronica"] = ChaveEletronica;
                r["UF"] = 0;
                r["AnoMes"] = AnoMes;
                r["CNPJemit"] = CNPJemit;
                r["IEemit"] = IEemit;
                r["serie"] = serie;

                // Both empty and unreadable NF are stored as 0, for example "12a" gives 0.
                if (NF == "") NF = "0";
                int iNF = 0;
                Int32.TryParse(NF, out iNF);
                r["NF"] = iNF;
                r["mod"] = mod;
                r["nECF"] = nECF;
                r["COO"] = nCOO;

                ds.Tables[0].Rows.Add(r);
                String x = ConexaoS.Set_DS(ds.Tables[0]);
                if (x != "Salvo com sucesso")
                {
                    log.Text = x;
                    MessageBox.Show("Erro ao inserir Documentos referente", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            catch (Exception ex)
            {
                log.Text = ex.ToString();
            }
        }

        /// <summary>
        /// Sets numNf, the key of every row of one invoice, from its number and series.
        /// </summary>
        void montaNumNf(string CodigoNFe, int serie)
        {
            // The Config fields are compared as text in the order Serie7, Serie6, Serie5, Serie4,
            // and the first match wins.
            if (config.Serie == 1)
            {
                if (config.Serie7 == serie.ToString())
                {
                    serie = 7;
                }
                else if (config.Serie6 == serie.ToString())
                {
                    serie = 6;
                }
                else if (config.Serie5 == serie.ToString())
                {
                    serie = 5;
                }
                else if (config.Serie4 == serie.ToString())
                {
                    serie = 4;
                }
                else
                {
                    // Any series of two or more digits that no setting matched becomes 8, for
                    // example 10 becomes 8, while 1 to 9 stay as they are.
                    if (serie.ToString().Length > 1) serie = 8;
                }
            }
            else
            {
                if (serie.ToString().Length > 1) serie = 8;
            }


            CodigoNFe = CodigoNFe.Trim();
            // Pads the number to 6 digits after the "55" prefix and series: number "123" and
            // series 1 give "551000123". A number longer than 6 gets no padding, so "1234567"
            // gives "5511234567".
            int m = 6 - CodigoNFe.Length;
            numNf = 55 + serie.ToString();
            for (int i = 0; i < m; i++)
            {
                // Appending the int 0 to the string adds the character "0".
                numNf += 0;
            }
            numNf += CodigoNFe.Trim();
        }

        void insereNFeRef(string CodigoNFe, string ChaveEletronica, int serie)
        {
            // This overwrites the shared numNf with the key of CodigoNFe and serie, and every
            // later call that reads numNf uses it.
            montaNumNf(CodigoNFe, serie);
            DataSet ds;
            try
            {
                ds = ConexaoS.Get_DS("SELECT CodigoNFe, Tipo, ChaveEletronica, UF, [mod], NF, nECF, COO FROM Faturamento_NotaFiscal_Referencia WHERE (((Codigo)=1236456789));");
                DataRow r = ds.Tables[0].NewRow();

                r["CodigoNFe"] = numNf;
                r["Tipo"] = 1;
                r["ChaveEletronica"] = ChaveEletronica;
                r["UF"] = 0;
                r["NF"] = 0;
                r["nECF"] = 0;
                r["COO"] = 0;

                ds.Tables[0].Rows.Add(r);
                String x = ConexaoS.Set_DS(ds.Tables[0]);
                if (x != "Salvo com sucesso")
                {
                    log.Text = x;
                    MessageBox.Show("Erro ao inserir Documentos referente", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            catch (Exception ex)
            {
                log.Text = ex.ToString();
            }
        }

        /// <summary>
        /// Returns vbc as a percentage of vtotal, rounded to 5 places.
        /// </summary>
        string regra3(string vtotal, string vbc)
        {
            // These spellings of zero return "0" here. Another, such as "0,0", or a non-numeric
            // value fails below and also gives "0".
            if ((vtotal == "0,00" || vbc == "0,00" || vtotal == "0.00" || vbc == "0.00" || vtotal == "0") || vbc == "0")
            {
                return vtotal = "0";
            }
            else
            {
                try
                {
                    // vtotal "200" and vbc "50" give 50 × 100 / 200 = 25.
                    vtotal = Math.Round((Convert.ToDecimal(vbc) * 100) / Convert.ToDecimal(vtotal), 5).ToString();
                }
                catch { vtotal = "0"; }
                return vtotal;
            }
        }

        /// <summary>
        /// Returns vbc / (vtotal + vIPI) × 100, with the margin rounded to 2 places before 100 is
        /// added back. vtotal 100, vIPI 10 and vbc 143 give 0.3 × 100 = 30, then 130.
        /// </summary>
        string acharMVA(string vtotal, string vbc, string vIPI)
        {
            // vtotal written as "0" is not caught here. If vtotal plus vIPI comes to zero, the
            // division throws to the caller, because this method has no catch.
            if ((vtotal == "0.00" || vbc == "0.00") || vbc == "0")
            {
                return vtotal = "0";
            }
            else
            {
                vtotal = Math.Round(((Convert.ToDecimal(vbc) / (Convert.ToDecimal(vtotal) + Convert.ToDecimal(vIPI))) - 1) * 100, 2).ToString();
                return (Convert.ToDecimal(vtotal) + 100).ToString();
            }
        }

        /// <summary>
        /// valor × percentual / 100, rounded to cents. Both are read with a dot taken as the
        /// decimal comma, so "100.00" and "18" give 18,00.
        /// </summary>
        decimal calculaImposto(string valor, string percentual)
        {
            return Math.Round(Convert.ToDecimal(valor.Replace(".", ",")) * Convert.ToDecimal(percentual.Replace(".", ",")) / 100, 2);
        }

        /// <summary>
        /// A new row of a table that Get_DS returned, with valores in its columns from coluna on.
        /// </summary>
        DataRow novaLinha(DataTable tabela, int coluna, params object[] valores)
        {
            DataRow r = tabela.NewRow();
            for (int i = 0; i < valores.Length; i++)
            {
                // Columns are filled by index, so valores must follow the table's column order
                // from coluna on. A value past the last column throws.
                r[coluna + i] = valores[i];
            }
            return r;
        }

        /// <summary>
        /// Adds the row to its table and saves it; an error's text goes to the log.
        /// </summary>
        bool salvaLinha(DataRow r)
        {
            // Set_DS receives the whole table, so any other rows added to it are sent along with
            // this one.
            r.Table.Rows.Add(r);
            String x = ConexaoS.Set_DS(r.Table);
            if (x != "Salvo com sucesso")
            {
                log.Text = x;
            }
            return x == "Salvo com sucesso";
        }

        /// <summary>
        /// Registers the product under the next stock number unless a product with code cProd is
        /// there. valores fill the columns after cProd in Estoque_Itens, in their order.
        /// </summary>
        void CadProduto(string cProd, params object[] valores)
        {
            DataTable t = ConexaoS.Get_DS("SELECT * FROM Estoque_Itens WHERE cProd = @p0;", cProd).Tables[0];
            if (t.Rows.Count == 0)
            {
                DataRow r = novaLinha(t, 2, valores);
                // The next stock number is the current maximum plus one, so a maximum of 41 gives
                // 42.
                r["Numerico"] = ConexaoS.Exec_MAX_Int("SELECT Max(Estoque_Itens.Numerico) AS MáxDeNumerico FROM Estoque_Itens;") + 1;
                // Set after novaLinha, so cProd wins over any value valores placed in that column.
                r["cProd"] = cProd;
                salvaLinha(r);
            }
        }

        /// <summary>
        /// Registers the customer unless one with that CPF/CNPJ is there. CPF/CNPJ and CEP are
        /// stored as formataCpf and formataCep format them.
        /// </summary>
        void CadCliente(string xNome, string IE, string CPF, string endereco, string xBairro, string cMun, string CEP,
            string email, string fone, string xMun, string UF, string ISUF, string IndIEDest)
        {
            // The CPF is looked up in the same formatted form it is stored in. An empty CPF
            // formats to "", so only the first customer without a CPF is added.
            DataTable t = ConexaoS.Get_DS("SELECT * FROM CD_Clientes WHERE CPF = @p0;", formataCpf(CPF)).Tables[0];
            if (t.Rows.Count == 0)
            {
                salvaLinha(novaLinha(t, 1, xNome, IE, formataCpf(CPF), endereco, xBairro, cMun, formataCep(CEP), email, fone, xMun, UF, ISUF, IndIEDest));
            }
        }

        /// <summary>
        /// Registers the carrier unless one with that name and CPF/CNPJ is there, and sets
        /// transporte to its key.
        /// </summary>
        void cadastraTransporte(string xNome, string xEnder, string IE, string xMun, string CPF, string UF)
        {
            String SQL = "SELECT * FROM CD_Transportadoras WHERE xNome = @p0 AND CPF = @p1;";
            DataTable t = ConexaoS.Get_DS(SQL, xNome, CPF).Tables[0];
            if (t.Rows.Count == 0)
            {
                salvaLinha(novaLinha(t, 1, xNome, xEnder, IE, xMun, CPF, UF));
            }
            // The same query runs again after a possible insert, so a row saved just now is found
            // too. transporte is set whether or not a row was added.
            transporte = (int)ConexaoS.Exec_MAX_Int(SQL, xNome, CPF);
        }

        void cadastraEspecie(string esp)
        {
            DataTable t = ConexaoS.Get_DS("SELECT * FROM CD_Especies WHERE Descricao = @p0;", esp).Tables[0];
            if (t.Rows.Count == 0)
            {
                salvaLinha(novaLinha(t, 1, esp));
            }
        }

        /// <summary>
        /// Saves the invoice header under numNf, adds numNf to Faturamento_NotaFiscal_numero and
        /// sets verificaNf. An invoice already saved under that key is left as it is, with
        /// verificaNf false. The dates are written by AtualizaData.
        /// </summary>
        void InsereNFe(string nNF, string CPF, string xNome, string cUF, string cUFDest, string Natureza, string dhEmissao,
            string dhSaida, string reservado1, string vOutro, string vDesc, string vFrete, string vSeg, string reservado2, int modFrete,
            string pesoB, string pesoL, decimal qVol, int serie, int tpNF, string esp, string infCpl, int tpEmissao, string IndIEDest,
            string finNFe, string marca, string placa, string ufPlaca, string indPres, string idFinal, string vNF, string IEST,
            string cPais, string xPais, string UFSaidaPais, string xLocExporta, string SerieVirtual, string indPag, string tPag, string OutroPagto)
        {
            // It is reset first so that an invoice already present, or a failed save, leaves it
            // false.
            verificaNf = false;
            montaNumNf(nNF, serie);
            DataTable t = ConexaoS.Get_DS("SELECT * FROM Faturamento_NotaFiscal WHERE Código = @p0;", numNf).Tables[0];
            if (t.Rows.Count == 0)
            {
                // numNf fills column 0. cfop and transporte are read from fields, so they must be
                // set before this call, transporte through cadastraTransporte.
                verificaNf = salvaLinha(novaLinha(t, 0, numNf, nNF, formataCpf(CPF), xNome, cUF, cUFDest, Natureza, reservado1, vOutro, vDesc,
                    vFrete, vSeg, reservado2, modFrete, pesoB, pesoL, qVol, serie, tpNF, esp, infCpl, tpEmissao, IndIEDest, finNFe, marca,
                    placa, ufPlaca, indPres, idFinal, vNF, IEST, cPais, xPais, UFSaidaPais, xLocExporta, SerieVirtual, indPag, tPag,
                    OutroPagto, cfop, transporte));
            }
            if (verificaNf)
            {
                // The number is logged only when the header was saved here, so a duplicate invoice
                // adds no second entry.
                String x = ConexaoS.Exec_SQL("INSERT INTO Faturamento_NotaFiscal_numero (Numero) VALUES (@p0);", numNf);
                if (x != "OK")
                {
                    log.Text = x;
                }
            }
        }

        /// <summary>
        /// Saves one item of invoice numNf. valores fill the columns after NotaFiscal in
        /// Faturamento_NotaFiscal_Itens, in their order.
        /// </summary>
        void InsereProduto(params string[] valores)
        {
            // WHERE 1 = 0 returns no rows, only the table's columns, to build the new row.
            DataRow r = novaLinha(ConexaoS.Get_DS("SELECT * FROM Faturamento_NotaFiscal_Itens WHERE 1 = 0;").Tables[0], 1, valores);
            // Set after novaLinha, so numNf replaces whatever valores put in NotaFiscal.
            r["NotaFiscal"] = numNf;
            salvaLinha(r);
        }

        /// <summary>
        /// Writes the emission and departure dates onto the invoice's header as dates, in the
        /// invoice's own time. An empty departure date is written as NULL. An unreadable date
        /// leaves both unset and goes to the log.
        /// </summary>
        void AtualizaData(string nNF, string dhEmissao, string dhSaida, string serie)
        {
            // Converting serie here, outside the try, lets non-numeric text throw to the caller.
            montaNumNf(nNF, Convert.ToInt32(serie));
            try
            {
                // The departure date is parsed before the UPDATE, so an unreadable value stops
                // both writes. .DateTime keeps the clock time as written and drops the offset.
                object saida = dhSaida == "" ? (object)DBNull.Value : DateTimeOffset.Parse(dhSaida).DateTime;
                String x = ConexaoS.Exec_SQL("UPDATE Faturamento_NotaFiscal SET DataEmissao = @p0, DataSaida = @p1 WHERE Código = @p2;",
                    DateTimeOffset.Parse(dhEmissao).DateTime, saida, numNf);
                if (x != "OK")
                {
                    log.Text = x;
                }
            }
            catch (Exception ex)
            {
                log.Text = ex.ToString();
            }
        }
    }
}
