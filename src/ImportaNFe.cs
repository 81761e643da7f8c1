/*
 * Imports a pipe-delimited invoice file into the database from a Windows Forms screen.
 * ImportaNFe_Load reads the company settings into config; the file buttons pick a file and start
 * lerArquivo, and its returned status is appended to the log. lerArquivo reads the file line by
 * line and uses the first field of each line as the record type. Records fill one set of NFe,
 * Destinatario, Frete and Totais objects plus item, payment and reference arrays; each A record
 * saves the invoice gathered so far and resets that set, and the end of the file saves the last
 * one. Saving registers the items, customer, carrier and package type, writes the header, then,
 * while verificaNf holds, inserts the item lines with any ImpostosEdit tax overrides, the dates,
 * referenced documents and payments.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using AcessoDados;
using System.Text;
using System.IO;
using ImportaNFe.Modelo;


namespace ImportaNFe
{
	public partial class ImportaNFe : Form
	{
		/// <summary>
		/// Filled once by ImportaNFe_Load from the first row of CD_Configura. Serie and Numero
		/// decide whether the series and invoice number come from the file (value 1) or from the
		/// database, and CNPJ is compared with each invoice's C02 issuer document.
		/// </summary>
		Config config = new Config();
		/// <summary>
		/// Set by each A record from its field 1. Every layout choice below compares it with
		/// "3.10", and any other value selects the alternative field positions.
		/// </summary>
		string Versao = "";
		/// <summary>
		/// A form field, so it keeps the status text of the previous import; lerArquivo returns it
		/// unchanged when the user declines the last invoice or a caught failure skips the returns.
		/// </summary>
		string Retorno = "";
		/// <summary>
		/// Passed to inserePagamentos as the invoice number of each payment row.
		/// </summary>
		string numNf = "";
		/// <summary>
		/// Gates the second item pass and the date, reference and payment saves; the catch around
		/// the customer and header saves clears it.
		/// </summary>
		bool verificaNf = false;
		/// <summary>
		/// Reset to 0 before each carrier registration step.
		/// </summary>
		int transporte = 0;
		/// <summary>
		/// Read from CD_Configura at load. When it is 0 the B record's departure date is copied
		/// into nfe.dhSaida; otherwise dhSaida keeps its default.
		/// </summary>
		int naoPreencheDataSaida = 0;
		/// <summary>
		/// Holds the CFOP of the first item (index 0) of the last invoice read; the per-invoice
		/// reset at each A record does not clear it.
		/// </summary>
		string cfop = "";
		// The second pass over the items hands this on to InsereProduto; nothing sets it.
		long id = 0;

		public ImportaNFe()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs when the form loads and has to complete before an import, since lerArquivo relies
		/// on config and naoPreencheDataSaida.
		/// </summary>
		private void ImportaNFe_Load(object sender, EventArgs e)
		{
			// Rows[0] throws if CD_Configura has no rows, and the load stops at that point.
			DataRow c = ConexaoS.Get_DS("SELECT Serie, Numero, CNPJ, Serie4, Serie5, Serie6, Serie7, naoPreencheDataSaida FROM CD_Configura;").Tables[0].Rows[0];
			// Convert.ToInt64 throws on a DBNull column, while ToString on DBNull gives an empty
			// string, so the text settings tolerate nulls and the numeric ones do not.
			config.Serie = Convert.ToInt64(c["Serie"]);
			config.Numero = Convert.ToInt64(c["Numero"]);
			config.CNPJ = c["CNPJ"].ToString();
			config.Serie4 = c["Serie4"].ToString();
			config.Serie5 = c["Serie5"].ToString();
			config.Serie6 = c["Serie6"].ToString();
			config.Serie7 = c["Serie7"].ToString();
			// The same DBNull rule holds here: a null column throws on conversion.
			naoPreencheDataSaida = Convert.ToInt32(c["naoPreencheDataSaida"]);
			lblVersao.Text = "Versão " + Application.ProductVersion;
		}

		/// <summary>
		/// Enables the import button once the user confirms a file in the dialog.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			if (localizaArquivo.ShowDialog() == DialogResult.OK)
			{
				button1.Enabled = true;
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Runs the whole import synchronously on the UI thread. Any dialogs raised during the
			// import appear before the returned status is appended to the log.
			log.AppendText(lerArquivo(localizaArquivo.FileName));
		}

		private void toolStripMenuItem1_Click(object sender, EventArgs e)
		{
			// Show followed by Activate brings the form back and gives it focus.
			Show();
			Activate();
		}

		private void toolStripMenuItem2_Click(object sender, EventArgs e)
		{
			// The tray icon is hidden before the application exits.
			Notificacao.Visible = false;
			Application.Exit();
		}

		private void button3_Click(object sender, EventArgs e)
		{
			// Clearing mudaImpostos before opening the editor means the import applies no tax
			// overrides unless the flag is set again afterwards. lerArquivo reads these static
			// ImpostosEdit values directly.
			ImpostosEdit.mudaImpostos = false;
			Edita_Impostos tela = new Edita_Impostos();
			// Show returns at once, so an import can start while the editor is still open; the
			// import uses whatever ImpostosEdit holds at that moment.
			tela.Show();
		}

		private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		/// <summary>
		/// Reads the file named by caminho, saves each invoice it contains and returns a status
		/// line followed by the collected errors.
		/// </summary>
		public string lerArquivo(string caminho)
		{
			try
			{
				StreamReader dadosArquivo; // leitura de arquivo
				// The file is read as UTF-8.
				dadosArquivo = new StreamReader(caminho, Encoding.UTF8);

				// prod, cp, ecf and refNFe are the last used index in prods, pgs, Cupons and
				// NFeRefs; -1 means no entry yet. ped counts A records, so after the first one it
				// is 0.
				int prod = -1;
				int ped = -1;
				int cp = -1;
				int ecf = -1;
				int refNFe = -1;
				// Lines and invoices that could not be read or saved; the status lists them.
				string erros = "";

				// These objects collect one invoice at a time. Records after an A line fill them
				// until the next A record or the end of the file triggers the save.
				NFe nfe = new NFe();
				Frete frete = new Frete();
				ICMS_PARTILHA part = new ICMS_PARTILHA();
				ISSQN issqn = new ISSQN();
				// Each array starts with one slot, so the first entry can go at index 0 without
				// resizing; with no entries that slot stays null.
				Produto[] prods = new Produto[1];
				Totais tot = new Totais();
				Destinatario dest = new Destinatario();
				Remetente remet = new Remetente();
				Pagamentos[] pgs = new Pagamentos[1];
				CupomRef[] Cupons = new CupomRef[1];
				NFeRef[] NFeRefs = new NFeRef[1];

				// Peek returns -1 at the end of the stream, which ends the loop.
				while (dadosArquivo.Peek() >= 0)
				{
					// A failure on one line, such as a missing field (IndexOutOfRange) or a bad
					// number, drops the rest of that line, which is listed in erros. Reading
					// continues with the next line.
					string linha = "";
					try
					{
						linha = dadosArquivo.ReadLine();

						// Field 0 is the record type. Split keeps empty fields, so "X|1|" gives X,
						// 1 and an empty string, and field positions stay fixed even when values
						// are blank.
						string[] campos = linha.Split(new Char[] { '|' });

						// Lines of two characters or fewer, such as empty lines, are skipped. The
						// check uses the raw line before any trim.
						if (linha.Length > 2)
						{
							// Record types are matched exactly and case-sensitively. Types not
							// listed fall to the default and are ignored.
							switch (campos[0])
							{
								// An A record starts a new invoice. Before the reset below, it
								// saves the invoice gathered since the previous A record.
								case "A":
									// Versao is taken from the new A record before the previous
									// invoice is saved.
									Versao = campos[1].ToString();
									ped++;

									// On the first A record ped becomes 0, nothing is saved, and
									// the reset below discards any records that came before it.
									if (ped > 0)
									{

										// The configured CNPJ is compared as an exact string with
										// the issuer document from C02, so a difference in
										// formatting alone counts as a mismatch and triggers the
										// prompt.
										if (config.CNPJ != remet.CPF)
										{

											// The prompt repeats for every mismatching invoice.
											// Answering No saves nothing for this invoice, but the
											// reset below still runs, so its data is dropped.
											DialogResult res = MessageBox.Show("CNPJ da empresa difere do arquivo importado, deseja continuar?", "CNPJ da empresa difere do arquivo importado!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
											if (res == DialogResult.Yes) // Yes
											{

												// First pass: every item is registered in the
												// product catalog before the invoice header is
												// written.
												foreach (Produto prod1 in prods) // Cadastro dos produtos!
												{
													try
													{
														// vUnCom parses with the current culture and stays 0
														// on failure. A positive value is scaled down by 1000,
														// so "12500" becomes 12.5.
														float uCom = 0;
														float.TryParse(prod1.vUnCom, out uCom);

														if (uCom > 0)
														{
															uCom = uCom / 1000;
														}
														//name CSTs
														string vNameCST = prod1.CST.ToString();
														string vNameCST2 = prod1.CST.ToString();

														// This local hides the id field; the InsereProduto
														// call in the second pass reads the field, not this
														// value.
														long id = 0;

														if (prod1.cProd.Trim() == "")
														{
															// An item without a code gets the highest
															// Estoque_Itens.Numerico plus one; with a maximum of
															// 1041 the item becomes 1042.
															id = ConexaoS.Exec_MAX_Int("SELECT Max(Estoque_Itens.Numerico) AS MáxDeNumerico FROM Estoque_Itens;") + 1;
															// The generated code is written back into the item so
															// that the second pass, which builds InsereProduto
															// from prod1.cProd, sees the same code. Produto is a
															// reference type, since its fields are passed as out
															// arguments through the foreach variable.
															prod1.cProd = id.ToString();
														}

														// CadProduto gets the scaled unit price as a float,
														// the CST three times (twice through vNameCST and
														// vNameCST2), and literal zeros in three positions.
														CadProduto(prod1.cProd.Trim(), prod1.xProd.Trim(), prod1.uCom.Trim(), uCom, prod1.CST.ToString().Trim(), prod1.NCM.Trim(), vNameCST.Trim(), vNameCST2.Trim(), prod1.CST.ToString().Trim(), prod1.vBCICMS.Trim(), prod1.pICMS.Trim(),
															prod1.PISCST.ToString().Trim(), prod1.CSTIPI.Trim(), prod1.vBCPIS.Trim(), prod1.pPIS.Trim(), prod1.COFINSCST.ToString().Trim(), prod1.vBCCOFINS.Trim(), prod1.pCOFINS.Trim(),
															"0", "0", "0", prod1.CFOP.Trim(), prod1.CEST,prod1.cEAN.Trim(),prod1.vProd.Trim(),prod1.cProdANP.Trim(),prod1.TipoEstoque,prod1.cProdANVISA,
															prod1.cBenef, prod1.indEscala, prod1.CNPJFab);
													}
													catch (Exception d)
													{
														// A failed item shows its exception in a dialog and
														// the loop moves on to the next item. Nothing is
														// added to erros, so the status can still read as a
														// success.
														MessageBox.Show(d.ToString());
													}
												}

												//cadastra o cliente
												try
												{
													// The address is built as street, comma, number,
													// space, complement, for example "Rua A, 10 Sala 2";
													// with no complement the Trim at the call drops the
													// trailing space.
													string endereco = dest.xLgr.Trim() + ", " + dest.nro.Trim() + " " + dest.xCPL.Trim();

													// CadCliente receives the document from E02 or E03,
													// the name from E, and the address, district, city
													// and postal code from E05.
													CadCliente(dest.xNome.Trim(), dest.IE.Trim(), dest.CPF.Trim(), endereco.Trim(), dest.xBairro.Trim(), dest.cMun.Trim(), dest.CEP.Trim(), dest.email.Trim(), dest.fone, dest.xMun, dest.UF, dest.ISUF, dest.IndIEDest);

													// transporte is cleared for each invoice before the
													// carrier step, which runs only when X03 gave a name
													// that is neither empty nor "0".
													transporte = 0;
													if (frete.xNome.Length > 0 && frete.xNome.Trim() != "0") cadastraTransporte(frete.xNome.Trim(), frete.xEnder.Trim(), frete.IE.Trim(), frete.xMun.Trim(), frete.CPF.Trim(), frete.UF.Trim());
													// Only the literal "0" skips the package type step;
													// an empty esp still reaches cadastraEspecie.
													if (frete.esp != "0")
													{
														cadastraEspecie(frete.esp);
													}

													// Customer, carrier, package type and invoice header
													// are saved in one try. A failure at any step skips
													// the remaining ones and the rest of the invoice, and
													// is listed in erros.
													InsereNFe(nfe.nNF, dest.CPF, dest.xNome, nfe.cUF, nfe.cUF, nfe.Natureza, nfe.dhEmissao,
														nfe.dhSaida, "0", tot.vOutro, tot.vDesc, tot.vFrete, tot.vSeg, "0", frete.modFrete, frete.pesoB.Trim(), frete.pesoL.Trim(), frete.qVol, nfe.serie, nfe.tpNF, frete.esp, nfe.infCpl, nfe.tpEmissao, dest.IndIEDest, nfe.finNFe.ToString(), frete.marca, frete.placa, frete.ufPlaca, nfe.indPres.ToString(), nfe.idFinal.ToString(), tot.vNF, nfe.IEST, dest.cPais, dest.xPais, nfe.UFSaidaPais, nfe.xLocExporta, nfe.SerieVirtual, nfe.indPag, nfe.tPag, nfe.OutroPagto);

												}
												catch (Exception ex)
												{
													// Clearing the flag skips the second item pass and
													// the date, reference and payment saves for this
													// invoice.
													verificaNf = false;
													erros += "Nota " + nfe.nNF + ": " + ex.Message + Environment.NewLine;
												}

												// The item lines, dates, references and payments are
												// written only when verificaNf is true after the
												// header step.
												if (verificaNf)
												{

													// Second pass: the same items are inserted as lines
													// of the saved invoice, with tax overrides applied
													// first.
													foreach (Produto prod1 in prods) // Cadastro dos produtos!
													{
														try
														{
															#region DIVERSOS

															// Overrides apply only when the tax editor set
															// mudaImpostos. Each tax group has its own flag, and
															// the groups run in this order: ICMS, ICMS ST, IPI,
															// PIS, COFINS.
															if (ImpostosEdit.mudaImpostos)
															{
																if (ImpostosEdit.mudaICMS)
																{
																	// int.TryParse writes 0 into prod1.CST when CSTICMS
																	// is not a number, so an invalid code replaces the
																	// item's CST with 0.
																	int.TryParse(ImpostosEdit.CSTICMS, out prod1.CST);
																	prod1.pRedBC = ImpostosEdit.BCICMS;
																	prod1.pICMS = ImpostosEdit.PERICMS;
																	// The base comes from vProd and the BCICMS setting,
																	// and vICMS is then derived from that new base, so
																	// the base must be set first. The Replace turns the
																	// decimal point into a comma.
																	prod1.vBCICMS = calculaImposto(prod1.vProd, ImpostosEdit.BCICMS).ToString().Replace(".", ",");
																	prod1.vICMS = calculaImposto(prod1.vBCICMS, ImpostosEdit.PERICMS).ToString().Replace(".", ",");
																}

																if (ImpostosEdit.mudaICMSST)
																{
																	// The ST override also takes its CST from CSTICMS.
																	int.TryParse(ImpostosEdit.CSTICMS, out prod1.CST);
																	prod1.pICMSST = ImpostosEdit.PERICMSST;
																	prod1.pRedBCST = ImpostosEdit.PREDBCST;
																	// ST is computed in steps: a base from vProd and
																	// BCICMSST, an amount from that base and PREDBCST,
																	// the base reduced by that amount, then the ST rate
																	// applied to the reduced base minus vICMS.
																	prod1.vBCST = calculaImposto(prod1.vProd, ImpostosEdit.BCICMSST).ToString().Replace(".", ",");
																	prod1.vICMSST = calculaImposto(prod1.vBCST, ImpostosEdit.PREDBCST).ToString().Replace(".", ",");
																	// Convert.ToDecimal uses the current culture, which
																	// is why the values were turned into comma decimals
																	// first.
																	prod1.vBCST = (Convert.ToDecimal(prod1.vBCST) - Convert.ToDecimal(prod1.vICMSST)).ToString();
																	// vICMS is read here, so when the ICMS override is
																	// also on, the value it just set is the one
																	// subtracted.
																	prod1.vICMSST = (Convert.ToDecimal(calculaImposto(prod1.vBCST, ImpostosEdit.PERICMSST).ToString().Replace(".", ",")) - Convert.ToDecimal(prod1.vICMS.Replace(".", ","))).ToString();
																	
																	// A negative result is clamped to zero: an ST amount
																	// of 18,00 against a vICMS of 20,00 gives -2,00,
																	// which is stored as "0".
																	if (Convert.ToDecimal(prod1.vICMSST) < 0)
																	{
																		prod1.vICMSST = "0";
																	}
																}

																if (ImpostosEdit.mudaIPI)
																{
																	// CSTIPI is a string and is copied as it stands,
																	// with no parsing.
																	prod1.CSTIPI = ImpostosEdit.CSTIPI;
																	prod1.pIPI = ImpostosEdit.PERCIPI;
																	prod1.vBCIPI = calculaImposto(prod1.vProd, ImpostosEdit.BCIPI).ToString().Replace(".", ",");
																	prod1.vlIPI = calculaImposto(prod1.vBCIPI, ImpostosEdit.PERCIPI).ToString().Replace(".", ",");
																}

																if (ImpostosEdit.mudaPIS)
																{
																	// As with the ICMS CST, a PIS code that does not
																	// parse is stored as 0.
																	int.TryParse(ImpostosEdit.CSTPIS, out prod1.PISCST);
																	prod1.pPIS = ImpostosEdit.PERCPIS;
																	prod1.vBCPIS = calculaImposto(prod1.vProd, ImpostosEdit.BCPIS).ToString().Replace(".", ",");
																	prod1.vPIS = calculaImposto(prod1.vBCPIS, ImpostosEdit.PERCPIS).ToString().Replace(".", ",");
																}

																if (ImpostosEdit.mudaCOFINS)
																{
																	// The same rule holds for the COFINS code.
																	int.TryParse(ImpostosEdit.CSTCOFINS, out prod1.COFINSCST);
																	prod1.pCOFINS = ImpostosEdit.PERCCOFINS;
																	prod1.vBCCOFINS = calculaImposto(prod1.vProd, ImpostosEdit.BCCOFINS).ToString().Replace(".", ",");
																	prod1.vCOFINS = calculaImposto(prod1.vBCCOFINS, ImpostosEdit.PERCCOFINS).ToString().Replace(".", ",");
																}

															}
															#endregion
															// vUnCom goes to InsereProduto as the raw text,
															// unscaled, while CadProduto got the value divided
															// by 1000. cProd is passed twice and many positions
															// get a literal "0".
															InsereProduto(id.ToString().Trim(), prod1.cProd.Trim(), prod1.qCom.Trim(), prod1.vUnCom.Trim(), prod1.vProd.Trim(), prod1.xProd.Trim(), prod1.CST.ToString().Trim(),
																prod1.orig.ToString().Trim(), prod1.modBC.ToString().Trim(), prod1.pRedBC.Trim(), prod1.vBCICMS.Trim(), prod1.pICMS.Trim(), prod1.vICMS.Trim(), prod1.modBCST.ToString().Trim(),
																prod1.pMVAST.Trim(), prod1.vBCST.Trim(), prod1.pICMSST.Trim(), prod1.vICMSST.Trim(), prod1.pRedBCST.Trim(), prod1.CSTIPI.Trim(), "0", prod1.vBCIPI.Trim(), prod1.pIPI.Trim(),
																prod1.vlIPI.Trim(), prod1.PISCST.ToString().Trim(), "0", prod1.vBCPIS.Trim(), prod1.pPIS.Trim(), prod1.vPIS.Trim(), "0", "0", "0", "0", prod1.COFINSCST.ToString().Trim(),
																"0", prod1.vBCCOFINS.Trim(), prod1.pCOFINS.Trim(), prod1.vCOFINS.Trim(), "0", "0", "0", "0", prod1.CFOP.Trim(), prod1.cProd.Trim(),
																prod1.vFrete.Trim(), prod1.vSeg.Trim(), prod1.vDesc.Trim(), prod1.vOutro.Trim(), "0", "0", prod1.codEnq.Trim(), prod1.vBCII, prod1.vlII, prod1.vDespAdu, prod1.VIOF, prod1.nDI,
																prod1.dDI, prod1.xLocalDesemb, prod1.UFDesemb, prod1.dDesemb, prod1.cExportador, prod1.nAdicao, prod1.nSeqAdicC, prod1.cFabricante, prod1.vDescDI, prod1.infAdProd, prod1.vBCUFDest, prod1.pFCPUFDest,
																prod1.pICMSUFDest, prod1.pICMSInter, prod1.pICMSInterPart, prod1.vFCPUFDest, prod1.vICMSUFDest, prod1.vICMSFRemet, prod1.xPed, prod1.cEAN.Trim(),prod1.pCredSN,prod1.vCredICMSSN,
																prod1.vlTotalTrib,prod1.nItemPed,prod1.NCM,prod1.uTrib,prod1.qTrib,prod1.vUnTrib,prod1.vICMSDeson,prod1.motDesICMS,prod1.nLote,prod1.qLote,prod1.dFab,prod1.dVal,
																prod1.vPMC,prod1.vFCPSTRet,prod1.pFCPSTRet,prod1.vBCFCPSTRet,prod1.tpViaTransp,prod1.vAFRMM,prod1.tpIntermedio,prod1.CNPJ,prod1.UFTerceiro, prod1.indTot.ToString(), 
																					 prod1.pFCP, prod1.vFCP, prod1.pFCPST, prod1.vFCPST, prod1.pFCPSTRet, prod1.vFCPSTRet, prod1.nDraw.Trim(), prod1.nRe.Trim(), prod1.chNFe.Trim(),
																					 prod1.pIPIDevol, prod1.vlIPIDevol, prod1.nFCI,prod1.pDif,prod1.vICMSDif, prod1.cBenef
																					 );
														}

														catch (Exception d)
														{
															// A failed line shows its exception; the other lines
															// of the invoice are still inserted.
															MessageBox.Show(d.ToString());
														}
													}

													#region Grava NFE Critica
													// Dates are updated after the items, using the
													// invoice number and the series as strings.
													AtualizaData(nfe.nNF, nfe.dhEmissao, nfe.dhSaida, nfe.serie.ToString());
													// The guard matters because Cupons always has one
													// slot; with no BA20 record that slot is null and
													// the loop would fail on it.
													if (ecf > -1)
													{
														foreach (CupomRef Cupom in Cupons)
														{
															try
															{
																// BA20 fills only mod, nECF and nCOO; the other
																// CupomRef fields passed here keep whatever a new
																// CupomRef starts with.
																insereCupomRef(Cupom.mod, Cupom.nECF, Cupom.nCOO, nfe.nNF, Cupom.Tipo, Cupom.ChaveEletronica, Cupom.UF, Cupom.AnoMes, Cupom.CNPJemit, Cupom.IEemit, Cupom.serie, Cupom.NF);
															}
															catch (Exception f)
															{
																MessageBox.Show(f.ToString());
															}
														}
													}
													// The same guard for NFeRefs. These inserts have no
													// try of their own, so an exception here is caught
													// by the per-line handler and listed in erros with
													// the A line's text.
													if (refNFe >= 0)
													{
														foreach (NFeRef NFeRef in NFeRefs)
															insereNFeRef(nfe.nNF, NFeRef.ChaveEletronica, nfe.serie);
													}
													// j numbers the installments from 1 and advances
													// only after a payment saves, so a failed payment's
													// number is taken by the next one.
													int j = 1;
													// pgs has no guard like Cupons; with no Y07 record
													// its single slot is null and that one iteration
													// fails into the catch.
													foreach (Pagamentos pag in pgs)
													{
														try
														{
															// contarData receives the emission date and the due
															// date; its result and the installment number go to
															// updateNFePagamento before the payment row is
															// inserted.
															string data = contarData(nfe.dhEmissao, pag.data);
															updateNFePagamento(data, j.ToString());
															inserePagamentos(numNf, pag.valor,  pag.data, pag.documento, j.ToString(), nfe.serie);
															j++;
														}
														catch (Exception g)
														{
															// Payment failures are only written to the console;
															// they show no dialog and do not reach erros.
															Console.WriteLine(g.ToString());
														}
													}
													#endregion												
												}
											}
										}
										else
										{

											// Same steps as the confirmed path above, taken
											// without asking when the file's issuer matches the
											// configured CNPJ.
											foreach (Produto prod1 in prods) // Cadastro dos produtos!
											{
												try
												{
													float vUnCom = 0;
													// Same 1/1000 scaling as above: "12500" gives 12.5,
													// and an unparsable price stays 0.
													float.TryParse(prod1.vUnCom, out vUnCom);
													if (vUnCom > 0)
													{
														vUnCom = vUnCom / 1000;
													}

													//name CSTs
													string vNameCST = prod1.CST.ToString();
													string vNameCST2 = prod1.CST.ToString();

													// Again a local that hides the field; the generated
													// code travels to the second pass in prod1.cProd
													// only.
													long id = 0;

													if (prod1.cProd.Trim() == "")
													{
														id = ConexaoS.Exec_MAX_Int("SELECT Max(Estoque_Itens.Numerico) AS MáxDeNumerico FROM Estoque_Itens;") + 1;
														prod1.cProd = id.ToString();
													}

													CadProduto(prod1.cProd.Trim(), prod1.xProd.Trim(), prod1.uCom.Trim(), vUnCom, prod1.CST.ToString().Trim(), prod1.NCM.Trim(), vNameCST.Trim(), vNameCST2.Trim(), prod1.CST.ToString().Trim(), prod1.vBCICMS.Trim(), prod1.pICMS.Trim(),
														prod1.PISCST.ToString().Trim(), prod1.CSTIPI.Trim(), prod1.vBCPIS.Trim(), prod1.pPIS.Trim(), prod1.COFINSCST.ToString().Trim(), prod1.vBCCOFINS.Trim(), prod1.pCOFINS.Trim(),
														"0", "0", "0", prod1.CFOP.Trim(), prod1.CEST, prod1.cEAN.Trim(), prod1.vProd.Trim(), prod1.cProdANP.Trim(), prod1.TipoEstoque, prod1.cProdANVISA,
														prod1.cBenef, prod1.indEscala, prod1.CNPJFab);
												}
												catch (Exception d)
												{
													// As above, the failure is shown and not counted in
													// erros.
													MessageBox.Show(d.ToString());
												}
											}

											//cadastra o cliente
											try
											{
												string endereco = dest.xLgr.Trim() + ", " + dest.nro.Trim() + " " + dest.xCPL.Trim();

												CadCliente(dest.xNome.Trim(), dest.IE.Trim(), dest.CPF.Trim(), endereco.Trim(), dest.xBairro.Trim(), dest.cMun.Trim(), dest.CEP.Trim(), dest.email.Trim(), dest.fone, dest.xMun, dest.UF, dest.ISUF, dest.IndIEDest);

												transporte = 0;
												if (frete.xNome.Length > 0 && frete.xNome.Trim() != "0") cadastraTransporte(frete.xNome.Trim(), frete.xEnder.Trim(), frete.IE.Trim(), frete.xMun.Trim(), frete.CPF.Trim(), frete.UF.Trim());
												if (frete.esp != "0")
												{
													cadastraEspecie(frete.esp);
												}

												// The header insert receives cUF twice, a literal
												// "0" in two positions, and the payment values
												// indPag, tPag and OutroPagto from the B, YA01 or YB
												// records.
												InsereNFe(nfe.nNF, dest.CPF, dest.xNome, nfe.cUF, nfe.cUF, nfe.Natureza, nfe.dhEmissao,
													nfe.dhSaida, "0", tot.vOutro, tot.vDesc, tot.vFrete, tot.vSeg, "0", frete.modFrete, frete.pesoB.Trim(), frete.pesoL.Trim(), frete.qVol, nfe.serie, nfe.tpNF, frete.esp, nfe.infCpl, nfe.tpEmissao, dest.IndIEDest, nfe.finNFe.ToString(), frete.marca, frete.placa, frete.ufPlaca, nfe.indPres.ToString(), nfe.idFinal.ToString(), tot.vNF, nfe.IEST, dest.cPais, dest.xPais, nfe.UFSaidaPais, nfe.xLocExporta, nfe.SerieVirtual, nfe.indPag, nfe.tPag, nfe.OutroPagto);

											}
											catch (Exception ex)
											{
												// Same effect as in the confirmed path: the invoice
												// stops after its header step.
												verificaNf = false;
												erros += "Nota " + nfe.nNF + ": " + ex.Message + Environment.NewLine;
											}

											if (verificaNf)
											{
												foreach (Produto prod1 in prods) // Cadastro dos produtos!
												{
													try
													{
														#region DIVERSOS

														// This override block repeats the one in the
														// confirmed path; the file holds four copies of it,
														// and a change to the tax rules has to be made in
														// each.
														if (ImpostosEdit.mudaImpostos)
														{
															if (ImpostosEdit.mudaICMS)
															{
																int.TryParse(ImpostosEdit.CSTICMS, out prod1.CST);
																prod1.pRedBC = ImpostosEdit.BCICMS;
																prod1.pICMS = ImpostosEdit.PERICMS;
																prod1.vBCICMS = calculaImposto(prod1.vProd, ImpostosEdit.BCICMS).ToString().Replace(".", ",");
																prod1.vICMS = calculaImposto(prod1.vBCICMS, ImpostosEdit.PERICMS).ToString().Replace(".", ",");
															}

															if (ImpostosEdit.mudaICMSST)
															{
																int.TryParse(ImpostosEdit.CSTICMS, out prod1.CST);
																prod1.pICMSST = ImpostosEdit.PERICMSST;
																prod1.pRedBCST = ImpostosEdit.PREDBCST;
																prod1.vBCST = calculaImposto(prod1.vProd, ImpostosEdit.BCICMSST).ToString().Replace(".", ",");
																prod1.vICMSST = calculaImposto(prod1.vBCST, ImpostosEdit.PREDBCST).ToString().Replace(".", ",");
																prod1.vBCST = (Convert.ToDecimal(prod1.vBCST) - Convert.ToDecimal(prod1.vICMSST)).ToString();
																// Same ST sequence: the ST rate applied to the
																// reduced base, minus vICMS, clamped at zero below.
																prod1.vICMSST = (Convert.ToDecimal(calculaImposto(prod1.vBCST, ImpostosEdit.PERICMSST).ToString().Replace(".", ",")) - Convert.ToDecimal(prod1.vICMS.Replace(".", ","))).ToString();

																if (Convert.ToDecimal(prod1.vICMSST) < 0)
																{
																	prod1.vICMSST = "0";
																}
															}

															if (ImpostosEdit.mudaIPI)
															{
																prod1.CSTIPI = ImpostosEdit.CSTIPI;
																prod1.pIPI = ImpostosEdit.PERCIPI;
																prod1.vBCIPI = calculaImposto(prod1.vProd, ImpostosEdit.BCIPI).ToString().Replace(".", ",");
																prod1.vlIPI = calculaImposto(prod1.vBCIPI, ImpostosEdit.PERCIPI).ToString().Replace(".", ",");
															}

															if (ImpostosEdit.mudaPIS)
															{
																int.TryParse(ImpostosEdit.CSTPIS, out prod1.PISCST);
																prod1.pPIS = ImpostosEdit.PERCPIS;
																prod1.vBCPIS = calculaImposto(prod1.vProd, ImpostosEdit.BCPIS).ToString().Replace(".", ",");
																prod1.vPIS = calculaImposto(prod1.vBCPIS, ImpostosEdit.PERCPIS).ToString().Replace(".", ",");
															}

															if (ImpostosEdit.mudaCOFINS)
															{
																int.TryParse(ImpostosEdit.CSTCOFINS, out prod1.COFINSCST);
																prod1.pCOFINS = ImpostosEdit.PERCCOFINS;
																prod1.vBCCOFINS = calculaImposto(prod1.vProd, ImpostosEdit.BCCOFINS).ToString().Replace(".", ",");
																prod1.vCOFINS = calculaImposto(prod1.vBCCOFINS, ImpostosEdit.PERCCOFINS).ToString().Replace(".", ",");
															}

														}
														#endregion
														// Same line insert as above, with the raw unit price
														// and the id field.
														InsereProduto(id.ToString().Trim(), prod1.cProd.Trim(), prod1.qCom.Trim(), prod1.vUnCom.Trim(), prod1.vProd.Trim(), prod1.xProd.Trim(), prod1.CST.ToString().Trim(),
															prod1.orig.ToString().Trim(), prod1.modBC.ToString().Trim(), prod1.pRedBC.Trim(), prod1.vBCICMS.Trim(), prod1.pICMS.Trim(), prod1.vICMS.Trim(), prod1.modBCST.ToString().Trim(),
															prod1.pMVAST.Trim(), prod1.vBCST.Trim(), prod1.pICMSST.Trim(), prod1.vICMSST.Trim(), prod1.pRedBCST.Trim(), prod1.CSTIPI.Trim(), "0", prod1.vBCIPI.Trim(), prod1.pIPI.Trim(),
															prod1.vlIPI.Trim(), prod1.PISCST.ToString().Trim(), "0", prod1.vBCPIS.Trim(), prod1.pPIS.Trim(), prod1.vPIS.Trim(), "0", "0", "0", "0", prod1.COFINSCST.ToString().Trim(),
															"0", prod1.vBCCOFINS.Trim(), prod1.pCOFINS.Trim(), prod1.vCOFINS.Trim(), "0", "0", "0", "0", prod1.CFOP.Trim(), prod1.cProd.Trim(),
															prod1.vFrete.Trim(), prod1.vSeg.Trim(), prod1.vDesc.Trim(), prod1.vOutro.Trim(), "0", "0", prod1.codEnq.Trim(), prod1.vBCII, prod1.vlII, prod1.vDespAdu, prod1.VIOF,
															prod1.nDI, prod1.dDI, prod1.xLocalDesemb, prod1.UFDesemb, prod1.dDesemb, prod1.cExportador, prod1.nAdicao, prod1.nSeqAdicC, prod1.cFabricante, prod1.vDescDI, prod1.infAdProd, prod1.vBCUFDest, prod1.pFCPUFDest,
															prod1.pICMSUFDest, prod1.pICMSInter, prod1.pICMSInterPart, prod1.vFCPUFDest, prod1.vICMSUFDest, prod1.vICMSFRemet, prod1.xPed, prod1.cEAN.Trim(), prod1.pCredSN, prod1.vCredICMSSN,
															prod1.vlTotalTrib, prod1.nItemPed, prod1.NCM,prod1.uTrib,prod1.qTrib,prod1.vUnTrib,prod1.vICMSDeson,prod1.motDesICMS,prod1.nLote,prod1.qLote,prod1.dFab,prod1.dVal,prod1.vPMC,prod1.vFCPSTRet,prod1.pFCPSTRet,
															prod1.vBCFCPSTRet,prod1.tpViaTransp,prod1.vAFRMM,prod1.tpIntermedio,prod1.CNPJ,prod1.UFTerceiro, prod1.indTot.ToString(), prod1.pFCP, prod1.vFCP, prod1.pFCPST, prod1.vFCPST, prod1.pFCPSTRet, 
															prod1.vFCPSTRet, prod1.nDraw.Trim(), prod1.nRe.Trim(), prod1.chNFe.Trim(), prod1.pIPIDevol, prod1.vlIPIDevol, prod1.nFCI, prod1.pDif, prod1.vICMSDif,
															 prod1.cBenef);
													}

													catch (Exception d)
													{
														MessageBox.Show(d.ToString());
													}
												}
												#region Grava NFE NÃO Critica
												// From here on the steps match the confirmed path.
												AtualizaData(nfe.nNF, nfe.dhEmissao, nfe.dhSaida, nfe.serie.ToString());
												if (ecf > -1)
												{
													foreach (CupomRef Cupom in Cupons)
													{
														try
														{
															insereCupomRef(Cupom.mod, Cupom.nECF, Cupom.nCOO, nfe.nNF, Cupom.Tipo, Cupom.ChaveEletronica, Cupom.UF, Cupom.AnoMes, Cupom.CNPJemit, Cupom.IEemit, Cupom.serie, Cupom.NF);
														}
														catch (Exception f)
														{
															MessageBox.Show(f.ToString());
														}
													}
												}
												// As in the confirmed path, these key inserts have
												// no try of their own.
												if (refNFe >= 0)
												{
													foreach (NFeRef NFeRef in NFeRefs)
														insereNFeRef(nfe.nNF, NFeRef.ChaveEletronica, nfe.serie);
												}

												int j = 1;
												foreach (Pagamentos pag in pgs)
												{
													try
													{
														string data = contarData(nfe.dhEmissao, pag.data);
														updateNFePagamento(data, j.ToString());
														inserePagamentos(numNf, pag.valor,  pag.data, pag.documento, j.ToString(), nfe.serie);
														j++;
													}
													catch (Exception g)
													{
														Console.WriteLine(g.ToString());
													}
												}
												#endregion
											}
										}
									}
									// Per-invoice state is rebuilt here for the next "A" block.
									prod = -1;
									// cp, ecf and refNFe go back to -1 along with prod, matching
									// the fresh one-slot arrays below.
									cp = -1;
									ecf = -1;
									refNFe = -1;
									// New arrays with one slot each, so no entry of the previous
									// invoice is reused.
									Cupons = new CupomRef[1];
									NFeRefs = new NFeRef[1];
									pgs = new Pagamentos[1];
									// New model objects, so no field of the previous invoice
									// carries into the next; this runs whether the previous
									// invoice was saved, declined or never existed.
									nfe = new NFe();
									frete = new Frete();
									part = new ICMS_PARTILHA();
									issqn = new ISSQN();
									prods = new Produto[1];
									tot = new Totais();
									dest = new Destinatario();
									remet = new Remetente();
									break;

								// B holds the invoice identification. In the "3.10" layout field 4
								// is indPag, and every later field sits one position to the right
								// of the other layout.
								case "B":
									if (Versao == "3.10")
									{
										nfe.cUF = campos[1].ToString();
										nfe.cNF = campos[2].ToString();
										nfe.Natureza = campos[3].ToString();
										nfe.indPag = campos[4].ToString();
										int.TryParse(campos[5].ToString(), out nfe.modelo);

										// With Serie set to 1 the series comes from the file; a
										// series of two or more digits, such as 10, is also kept
										// as SerieVirtual.
										if (config.Serie == 1)
										{
											int.TryParse(campos[6].ToString(), out nfe.serie);
											if (nfe.serie.ToString().Length > 1)
											{
												nfe.SerieVirtual = nfe.serie.ToString();
											}
										}
										else
										{
											try
											{
												// Otherwise the series is the third character of
												// FATURA_MODSERIAL, so a value whose third character
												// is 3 gives series 3. Series 8 takes SerieVirtual
												// from the file instead. Any failure, such as a
												// short or non-numeric value, falls back to series
												// 1.
												nfe.serie = Convert.ToInt32(ConexaoS.Exec_MAX_String("SELECT CD_Configura.FATURA_MODSERIAL FROM CD_Configura;").Substring(2, 1));
												nfe.SerieVirtual = nfe.serie.ToString();
												if (nfe.serie == 8)
												{
													nfe.SerieVirtual = campos[6].ToString();
												}
											}
											catch
											{
												nfe.serie = 1;
												nfe.SerieVirtual = "1";
											}
										}

										// With Numero set to 1 the invoice number comes from the
										// file.
										if (config.Numero == 1)
										{
											nfe.nNF = campos[7].ToString();
										}
										else
										{
											try
											{
												// Otherwise the next number is the highest stored
												// Numero between 55, series, 000000 and 55, series,
												// 999999, plus one, with its first three digits cut:
												// for series 1 and a maximum of 551000041 the result
												// is "000042". A result shorter than nine digits
												// makes Substring throw, and the catch uses "1".
												nfe.nNF = (ConexaoS.Exec_MAX_Int("SELECT Max(Faturamento_NotaFiscal_numero.Numero) AS MáxDeNumero1 FROM Faturamento_NotaFiscal_numero WHERE (((Faturamento_NotaFiscal_numero.Numero)>=55" + nfe.serie + "000000 And (Faturamento_NotaFiscal_numero.Numero)<=55" + nfe.serie + "999999));") + 1).ToString().Substring(3, 6);
											}
											catch
											{
												nfe.nNF = "1";
											}
										}

										// Dates are kept as trimmed text; the departure date is
										// copied only when naoPreencheDataSaida is 0.
										nfe.dhEmissao = campos[8].ToString().Trim();
										if (naoPreencheDataSaida == 0)
											nfe.dhSaida = campos[9].ToString().Trim();

										// int.TryParse leaves 0 in the target when a field is
										// empty or not a number, so missing codes become 0 instead
										// of failing the line.
										int.TryParse(campos[10].ToString(), out nfe.tpNF);
										int.TryParse(campos[11].ToString(), out nfe.idDest);
										int.TryParse(campos[12].ToString(), out nfe.cMunFG);
										int.TryParse(campos[13].ToString(), out nfe.tpImp);
										int.TryParse(campos[14].ToString(), out nfe.tpEmissao);
										int.TryParse(campos[15].ToString(), out nfe.cdV);
										int.TryParse(campos[16].ToString(), out nfe.tpAmb);
										int.TryParse(campos[17].ToString(), out nfe.finNFe);
										int.TryParse(campos[18].ToString(), out nfe.idFinal);
										int.TryParse(campos[19].ToString(), out nfe.indPres);
										int.TryParse(campos[20].ToString(), out nfe.procEmi);
										nfe.verProc = campos[21].ToString();
										nfe.dhCont = campos[22].ToString();
										nfe.xJust = campos[23].ToString();
									}
									else
									{
										// The alternative layout has no indPag in B; it comes from
										// a YB record instead.
										nfe.cUF = campos[1].ToString();
										nfe.cNF = campos[2].ToString();
										nfe.Natureza = campos[3].ToString();
										int.TryParse(campos[4].ToString(), out nfe.modelo);

										if (config.Serie == 1)
										{
											int.TryParse(campos[5].ToString(), out nfe.serie);
											if (nfe.serie.ToString().Length > 1)
											{
												nfe.SerieVirtual = nfe.serie.ToString();
											}
										}
										else
										{
											// In this layout the series from FATURA_MODSERIAL is
											// not copied into SerieVirtual, and series 8 gets no
											// special case.
											try
											{
												nfe.serie = Convert.ToInt32(ConexaoS.Exec_MAX_String("SELECT CD_Configura.FATURA_MODSERIAL FROM CD_Configura;").Substring(2, 1));
											}
											catch
											{
												nfe.serie = 1;
											}
										}

										if (config.Numero == 1)
										{
											nfe.nNF = campos[6].ToString();
										}
										else
										{
											try
											{
												// Same numbering rule as in the 3.10 branch.
												nfe.nNF = (ConexaoS.Exec_MAX_Int("SELECT Max(Faturamento_NotaFiscal_numero.Numero) AS MáxDeNumero1 FROM Faturamento_NotaFiscal_numero WHERE (((Faturamento_NotaFiscal_numero.Numero)>=55" + nfe.serie + "000000 And (Faturamento_NotaFiscal_numero.Numero)<=55" + nfe.serie + "999999));") + 1).ToString().Substring(3, 6);
											}
											catch
											{
												nfe.nNF = "1";
											}
										}

										// From here the fields sit one position to the left of the
										// 3.10 layout.
										nfe.dhEmissao = campos[7].ToString().Trim();
										if (naoPreencheDataSaida == 0)
											nfe.dhSaida = campos[8].ToString().Trim();

										int.TryParse(campos[9].ToString(), out nfe.tpNF);
										int.TryParse(campos[10].ToString(), out nfe.idDest);
										int.TryParse(campos[11].ToString(), out nfe.cMunFG);
										int.TryParse(campos[12].ToString(), out nfe.tpImp);
										int.TryParse(campos[13].ToString(), out nfe.tpEmissao);
										int.TryParse(campos[14].ToString(), out nfe.cdV);
										int.TryParse(campos[15].ToString(), out nfe.tpAmb);
										int.TryParse(campos[16].ToString(), out nfe.finNFe);
										int.TryParse(campos[17].ToString(), out nfe.idFinal);
										int.TryParse(campos[18].ToString(), out nfe.indPres);
										int.TryParse(campos[19].ToString(), out nfe.procEmi);
										nfe.verProc = campos[20].ToString();
										nfe.dhCont = campos[21].ToString();
										nfe.xJust = campos[22].ToString();
									}
									break;

								case "C":
									// C is the issuer record; only field 4 is kept.
									nfe.IEST = campos[4].ToString().Trim();
									break;

								case "C02":
									// The issuer's document, compared with config.CNPJ when the
									// invoice is saved.
									remet.CPF = campos[1].ToString().Trim();
									break;

								case "BA02":
									// Each BA02 adds one referenced key. The counter moves first
									// and the array grows only from the second entry: the third
									// BA02 sets refNFe to 2 and resizes NFeRefs to 3.
									refNFe++;
									if (refNFe > 0)
									{
										Array.Resize(ref NFeRefs, refNFe + 1);
									}
									NFeRefs[refNFe] = new NFeRef();
									NFeRefs[refNFe].ChaveEletronica = campos[1].ToString();
									break;

								case "BA20":
									// Referenced receipts grow the same way as NFeRefs.
									ecf++;
									if (ecf > 0)
									{
										Array.Resize(ref Cupons, ecf + 1);
									}
									Cupons[ecf] = new CupomRef();
									Cupons[ecf].mod = campos[1].ToString();
									Cupons[ecf].nECF = campos[2].ToString();
									Cupons[ecf].nCOO = campos[3].ToString();
									break;

								case "E":
									// Customer names over 100 characters are cut to the first 100.
									if (campos[1].ToString().Length > 100)
									{
										dest.xNome = campos[1].ToString().Substring(0, 100);
									}
									else
									{
										dest.xNome = campos[1].ToString();
									}
									dest.IndIEDest = campos[2].ToString();
									dest.IE = campos[3].ToString();
									dest.ISUF = campos[4].ToString();
									dest.IM = campos[5].ToString();
									dest.email = campos[6].ToString();
									break;

								case "E02":
									// E02 and E03 both write dest.CPF with every space removed; if
									// both occur, the later one wins.
									dest.CPF = campos[1].ToString().Trim().Replace(" ", "");
									break;

								case "E03":
									dest.CPF = campos[1].ToString().Trim().Replace(" ", "");
									break;

								case "E05":
									try
									{
										// The phone is field 11, read in its own try so that a
										// line without it still fills the address.
										dest.fone = campos[11].ToString();
									}
									catch { }
									// Fields 1 to 10 are required; a shorter line throws at the
									// first missing one, after the fields before it have been
									// stored.
									dest.xLgr = campos[1].ToString();
									dest.nro = campos[2].ToString();
									dest.xCPL = campos[3].ToString();
									dest.xBairro = campos[4].ToString();
									dest.cMun = campos[5].ToString();
									dest.xMun = campos[6].ToString();
									dest.UF = campos[7].ToString();
									dest.CEP = campos[8].ToString();
									dest.cPais = campos[9].ToString().Trim();
									dest.xPais = campos[10].ToString().Trim();
									break;

								case "H":
									// H starts a new item, and every item record after it writes
									// into prods[prod], the latest item. An item record before any
									// H indexes -1 and throws, and the line is listed in erros.
									prod++;
									if (prod > 0)
									{
										Array.Resize(ref prods, prod + 1);
									}
									prods[prod] = new Produto();
									// infAdProd is field 2 of H.
									prods[prod].infAdProd = campos[2].ToString();
									break;

								case "I":
									// Product codes keep at most 20 characters.
									if (campos[1].ToString().Length > 20)
									{
										prods[prod].cProd = campos[1].ToString().Substring(0, 20);
									}
									else
									{
										prods[prod].cProd = campos[1].ToString();
									}

									prods[prod].cEAN = campos[2].ToString().Trim();

									// Descriptions are cut to 120 characters and then trimmed.
									if (campos[3].ToString().Length > 120)
									{
										prods[prod].xProd = campos[3].ToString().Substring(0, 120).Trim();
									}
									else
									{
										prods[prod].xProd = campos[3].ToString().Trim();
									}

									// The NCM length test uses the trimmed text, but the cut takes
									// the first 8 characters of the untrimmed text before
									// trimming.
									if (campos[4].ToString().Trim().Length > 8)
									{
										prods[prod].NCM = campos[4].ToString().Substring(0, 8).Trim();
									}
									else
									{
										prods[prod].NCM = campos[4].ToString().Trim();
									}

									if (Versao == "3.10")
									{
										prods[prod].EXTIPI = campos[5].ToString().Trim();
										prods[prod].CFOP = campos[6].ToString();

										// Only the first item's CFOP is kept in the cfop field.
										if (prod == 0)
										{
											cfop = campos[6].ToString();
										}
										// Units are cut to 3 characters.
										if (campos[7].ToString().Length > 3)
										{
											prods[prod].uCom = campos[7].ToString().Substring(0, 3);
										}
										else
										{
											prods[prod].uCom = campos[7].ToString();
										}
										prods[prod].qCom = campos[8].ToString();
										prods[prod].vUnCom = campos[9].ToString();
										prods[prod].vProd = campos[10].ToString();

										prods[prod].cEANTrib = campos[11].ToString().Trim();
										prods[prod].uTrib = campos[12].ToString();
										prods[prod].qTrib = campos[13].ToString();
										prods[prod].vUnTrib = campos[14].ToString().Trim();
										prods[prod].vFrete = campos[15].ToString();
										prods[prod].vSeg = campos[16].ToString();
										prods[prod].vDesc = campos[17].ToString().Trim();
										prods[prod].vOutro = campos[18].ToString().Trim();
										int.TryParse(campos[19].ToString(), out prods[prod].indTot);
										prods[prod].xPed = campos[20].ToString().Trim();
										prods[prod].nItemPed = campos[21].ToString().Trim();
										prods[prod].nFCI = campos[22].ToString().Trim();
									}
									else
									{
										// This layout adds cBenef at field 5, moving every later
										// field one position right.
										prods[prod].cBenef = campos[5].ToString().Trim();
										prods[prod].EXTIPI = campos[6].ToString().Trim();
										prods[prod].CFOP = campos[7].ToString();

										if (prod == 0)
										{
											cfop = campos[7].ToString();
										}
										// In this layout an empty unit field is skipped, and uCom
										// keeps the value a new Produto starts with.
										if (campos[8].ToString() != "")
										{
											prods[prod].uCom = campos[8].ToString();

											if (prods[prod].uCom.Length > 3)
											{
												prods[prod].uCom = prods[prod].uCom.Substring(0, 3);
											}
										}
										prods[prod].qCom = campos[9].ToString();
										prods[prod].vUnCom = campos[10].ToString();
										prods[prod].vProd = campos[11].ToString();

										prods[prod].cEANTrib = campos[12].ToString().Trim();
										prods[prod].uTrib = campos[13].ToString();
										prods[prod].qTrib = campos[14].ToString();
										prods[prod].vUnTrib = campos[15].ToString();
										prods[prod].vFrete = campos[16].ToString();
										prods[prod].vSeg = campos[17].ToString();
										prods[prod].vDesc = campos[18].ToString().Trim();
										prods[prod].vOutro = campos[19].ToString().Trim();
										int.TryParse(campos[20].ToString(), out prods[prod].indTot);
										prods[prod].xPed = campos[21].ToString().Trim();
										prods[prod].nItemPed = campos[22].ToString().Trim();
										
										prods[prod].nFCI = campos[23].ToString().Trim();
									}
									break;

								case "I50":
									// I50 sets nDraw; an I25 record later in the same item
									// overwrites it with its field 5.
									prods[prod].nDraw = campos[1].ToString();
									break;

								case "I52":
									// I52 fills the export fields of the current item.
									prods[prod].nRe = campos[1].ToString();
									prods[prod].chNFe = campos[2].ToString();
									prods[prod].qExport = campos[3].ToString();
									break;

								case "I80":
									// I80 marks the item with TipoEstoque "8", which CadProduto
									// receives, and fills the batch fields.
									prods[prod].TipoEstoque = "8";
									prods[prod].nLote = campos[1].ToString();
									prods[prod].qLote = campos[2].ToString();
									prods[prod].dFab = campos[3].ToString();
									prods[prod].dVal = campos[4].ToString();
									prods[prod].cAgreg = campos[5].ToString();
									break;

								case "K":
									// In 3.10 K carries batch data; otherwise it carries
									// cProdANVISA and vPMC.
									if (Versao == "3.10")
									{
										prods[prod].nLote = campos[1].ToString();
										prods[prod].qLote = campos[2].ToString();
										prods[prod].dFab = campos[3].ToString();
										prods[prod].dVal = campos[4].ToString();
										prods[prod].vPMC = campos[5].ToString();
									}
									else
									{
										prods[prod].cProdANVISA = campos[1].ToString();
										prods[prod].vPMC = campos[2].ToString();
									}
									break;

								case "I18":
									prods[prod].nDI = campos[1].ToString();
									prods[prod].dDI = campos[2].ToString();
									// The customs clearance place is cut to 50 characters.
									if (campos[3].ToString().Length > 50)
									{
										prods[prod].xLocalDesemb = campos[3].ToString().Substring(0, 50);
									}
									else
									{
										prods[prod].xLocalDesemb = campos[3].ToString();
									}
									prods[prod].UFDesemb = campos[4].ToString();
									prods[prod].dDesemb = campos[5].ToString();
									prods[prod].tpViaTransp = campos[6].ToString();
									prods[prod].vAFRMM = campos[7].ToString();
									prods[prod].tpIntermedio = campos[8].ToString();
									prods[prod].CNPJ = campos[9].ToString();
									prods[prod].UFTerceiro = campos[10].ToString();
									prods[prod].cExportador = campos[11].ToString();
									break;

								case "I25":
									prods[prod].nAdicao = campos[1].ToString();
									prods[prod].nSeqAdicC = campos[2].ToString();
									prods[prod].cFabricante = campos[3].ToString();
									prods[prod].vDescDI = campos[4].ToString();
									prods[prod].nDraw = campos[5].ToString();
									break;

								case "I05c":
									// I05c sets CEST, indEscala and CNPJFab together; I05d and
									// I05e set the last two separately.
									prods[prod].CEST = campos[1].ToString();
									prods[prod].indEscala = campos[2].ToString();
									prods[prod].CNPJFab = campos[3].ToString();
									break;
							
								case "I60":
									// I60 fills the same batch fields as I80 but leaves
									// TipoEstoque unchanged.
									prods[prod].nLote = campos[1].ToString();
									prods[prod].qLote = campos[2].ToString();
									prods[prod].dFab = campos[3].ToString();
									prods[prod].dVal = campos[4].ToString();
									prods[prod].cAgreg = campos[5].ToString();
									break;
							
								case "I05d":
									prods[prod].indEscala = campos[1].ToString();
									break;
							
								case "I05e":
									prods[prod].CNPJFab = campos[1].ToString();
									break;

								case "LA":
									// Only fields 1 and 7 of LA are used.
									prods[prod].cProdANP = campos[1].ToString();
									prods[prod].CODIF = campos[7].ToString();
									break;

								case "M":
									// M stores the item's total tax value as trimmed text.
									prods[prod].vlTotalTrib = campos[1].ToString().Trim();
									break;

								// Each ICMS record (N02 to N10h) sets orig and CST, so if an item
								// has more than one, the last one read wins for those fields.
								case "N02":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBC);
									prods[prod].vBCICMS = campos[4].ToString();
									prods[prod].pICMS = campos[5].ToString();
									prods[prod].vICMS = campos[6].ToString();
									prods[prod].pFCP = campos[7].ToString();
									prods[prod].vFCP = campos[8].ToString();
									break;

								case "N03":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBC);
									prods[prod].vBCICMS = campos[4].ToString();
									prods[prod].pICMS = campos[5].ToString();
									prods[prod].vICMS = campos[6].ToString();

									// N03 field positions depend on the layout: 3.10 skips field
									// 8, while the other layout places the FCP fields at 7 to 9
									// and the ST fields after them.
									if (Versao == "3.10")
									{
										int.TryParse(campos[7].ToString(), out prods[prod].modBCST);
										prods[prod].pRedBCST = campos[9].ToString();
										prods[prod].vBCST = campos[10].ToString();
										prods[prod].pICMSST = campos[11].ToString();
										prods[prod].vICMSST = campos[12].ToString();
									}
									else
									{
										prods[prod].vBCFCP = campos[7].ToString();
										prods[prod].pFCP = campos[8].ToString();
										prods[prod].vFCP = campos[9].ToString();

										int.TryParse(campos[10].ToString(), out prods[prod].modBCST);
										prods[prod].pMVAST = campos[11].ToString();
										prods[prod].pRedBCST = campos[12].ToString();
										prods[prod].vBCST = campos[13].ToString();
										prods[prod].pICMSST = campos[14].ToString();
										prods[prod].vICMSST = campos[15].ToString();
										prods[prod].vBCFCPST = campos[16].ToString();
										prods[prod].pFCPST = campos[17].ToString();
										prods[prod].vFCPST = campos[18].ToString();
									}
									break;

								case "N04":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBC);
									prods[prod].pRedBC = campos[4].ToString();
									prods[prod].vBCICMS = campos[5].ToString();
									prods[prod].pICMS = campos[6].ToString();
									prods[prod].vICMS = campos[7].ToString();
									prods[prod].vBCFCP = campos[8].ToString();
									prods[prod].pFCP = campos[9].ToString();
									prods[prod].vFCP = campos[10].ToString();
									prods[prod].vICMSDeson = campos[11].ToString();
									prods[prod].motDesICMS = campos[12].ToString();
									break;

								case "N05":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBCST);
									prods[prod].pMVAST = campos[4].ToString().Trim();
									prods[prod].pRedBCST = campos[5].ToString().Trim();
									prods[prod].vBCST = campos[6].ToString().Trim();
									prods[prod].pICMSST = campos[7].ToString().Trim();
									prods[prod].vICMSST = campos[8].ToString().Trim();
									prods[prod].vBCFCPST = campos[9].ToString().Trim();
									prods[prod].pFCPST = campos[10].ToString().Trim();
									prods[prod].vFCPST = campos[11].ToString().Trim();
									prods[prod].vICMSDeson = campos[12].ToString().Trim();
									prods[prod].motDesICMS = campos[13].ToString().Trim();
									break;

								case "N06":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									prods[prod].vICMSDeson = campos[3].ToString().Trim();
									prods[prod].motDesICMS = campos[4].ToString().Trim();
									break;

								case "N07":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBC);
									prods[prod].pRedBC = campos[4].ToString();
									prods[prod].vBCICMS = campos[5].ToString();
									prods[prod].pICMS = campos[6].ToString();
									// N07 reads fields out of order: pDif is 8, vICMSDif 9 and
									// vICMS 7, and field 10 is skipped.
									prods[prod].pDif = campos[8].ToString();
									prods[prod].vICMSDif = campos[9].ToString();
									prods[prod].vICMS = campos[7].ToString();
									prods[prod].vBCFCP = campos[11].ToString();
									prods[prod].pFCP = campos[12].ToString();
									prods[prod].vFCP = campos[13].ToString();
									break;

								case "N08":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);

									// Fields 3 and 5 of N08 are not read.
									prods[prod].pST = campos[4].ToString();
									prods[prod].vBCFCPSTRet = campos[6].ToString();
									prods[prod].pFCPSTRet = campos[7].ToString();
									prods[prod].vFCPSTRet = campos[8].ToString();
									break;
								case "N09":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBC);
									prods[prod].pRedBC = campos[4].ToString();
									prods[prod].vBCICMS = campos[5].ToString();
									prods[prod].pICMS = campos[6].ToString();
									prods[prod].vICMS = campos[7].ToString();

									// Same layout split as N03, with pMVAST read in both layouts.
									if (Versao == "3.10")
									{
										int.TryParse(campos[8].ToString(), out prods[prod].modBCST);
										prods[prod].pMVAST = campos[9].ToString();
										prods[prod].pRedBCST = campos[10].ToString();
										prods[prod].vBCST = campos[11].ToString();
										prods[prod].pICMSST = campos[12].ToString();
										prods[prod].vICMSST = campos[13].ToString();
									}
									else
									{
										prods[prod].vBCFCP = campos[8].ToString();
										prods[prod].pFCP = campos[9].ToString();
										prods[prod].vFCP = campos[10].ToString();

										int.TryParse(campos[11].ToString(), out prods[prod].modBCST);
										prods[prod].pMVAST = campos[12].ToString();
										prods[prod].pRedBCST = campos[13].ToString();
										prods[prod].vBCST = campos[14].ToString();
										prods[prod].pICMSST = campos[15].ToString();
										prods[prod].vICMSST = campos[16].ToString();
										prods[prod].vBCFCPST = campos[17].ToString();
										prods[prod].pFCPST = campos[18].ToString();
										prods[prod].vFCPST = campos[19].ToString();
										prods[prod].vICMSDeson = campos[20].ToString();
										prods[prod].motDesICMS = campos[21].ToString();
									}
									break;

								case "N10":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBC);
									prods[prod].pRedBC = campos[4].ToString();
									prods[prod].vBCICMS = campos[5].ToString();
									prods[prod].pICMS = campos[6].ToString();
									prods[prod].vICMS = campos[7].ToString();

									if (Versao == "3.10")
									{
										int.TryParse(campos[8].ToString(), out prods[prod].modBCST);
										prods[prod].pMVAST = campos[9].ToString();
										prods[prod].pRedBCST = campos[10].ToString();
										prods[prod].vBCST = campos[11].ToString();
										prods[prod].pICMSST = campos[12].ToString();
										prods[prod].vICMSST = campos[13].ToString();
									}
									else
									{
										prods[prod].vBCFCP = campos[8].ToString();
										prods[prod].pFCP = campos[9].ToString();
										prods[prod].vFCP = campos[10].ToString();
										int.TryParse(campos[11].ToString(), out prods[prod].modBCST);
										prods[prod].pMVAST = campos[12].ToString();
										prods[prod].pRedBCST = campos[13].ToString();
										prods[prod].vBCST = campos[14].ToString();
										prods[prod].pICMSST = campos[15].ToString();
										prods[prod].vICMSST = campos[16].ToString();
										prods[prod].vBCFCPST = campos[17].ToString();
										prods[prod].pFCPST = campos[18].ToString();
										prods[prod].vFCPST = campos[19].ToString();
									}
									break;

								case "N10a":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBC);
									// N10a and N10h have vBCICMS at field 4 and pRedBC at 5, the
									// reverse of N04 and N07.
									prods[prod].vBCICMS = campos[4].ToString();
									prods[prod].pRedBC = campos[5].ToString();
									prods[prod].pICMS = campos[6].ToString();
									prods[prod].vICMS = campos[7].ToString();
									int.TryParse(campos[8].ToString(), out prods[prod].modBCST);
									prods[prod].pMVAST = campos[9].ToString();
									prods[prod].pRedBCST = campos[10].ToString();
									prods[prod].vBCST = campos[11].ToString();
									prods[prod].pICMSST = campos[12].ToString();
									prods[prod].vICMSST = campos[13].ToString();
									break;
								// N10b and N10d only set orig and CST.
								case "N10b":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									break;
								case "N10c":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									// N10c adds pCredSN and vCredICMSSN.
									prods[prod].pCredSN = campos[3].ToString();
									prods[prod].vCredICMSSN = campos[4].ToString();
									break;

								case "N10d":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									break;

								case "N10e":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBCST);
									prods[prod].pMVAST = campos[4].ToString();
									prods[prod].pRedBCST = campos[5].ToString();
									prods[prod].vBCST = campos[6].ToString();
									prods[prod].pICMSST = campos[7].ToString();
									prods[prod].vICMSST = campos[8].ToString();

									// pCredSN and vCredICMSSN come right after the ST fields in
									// 3.10; the other layout puts three FCP-ST fields first.
									if (Versao == "3.10")
									{
										prods[prod].pCredSN = campos[9].ToString();
										prods[prod].vCredICMSSN = campos[10].ToString();
									}
									else
									{
										prods[prod].vBCFCPST = campos[9].ToString();
										prods[prod].pFCPST = campos[10].ToString();
										prods[prod].vFCPST = campos[11].ToString();
										prods[prod].pCredSN = campos[12].ToString();
										prods[prod].vCredICMSSN = campos[13].ToString();
									}
									break;

								case "N10f":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBCST);
									prods[prod].pMVAST = campos[4].ToString();
									prods[prod].pRedBCST = campos[5].ToString();
									prods[prod].vBCST = campos[6].ToString();
									prods[prod].pICMSST = campos[7].ToString();
									prods[prod].vICMSST = campos[8].ToString();
									prods[prod].vBCFCPST = campos[9].ToString();
									prods[prod].pFCPST = campos[10].ToString();
									prods[prod].vFCPST = campos[11].ToString();
									break;

								case "N10g":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);

									// N10g reads pST from field 5 and skips fields 3, 4 and 6.
									prods[prod].pST = campos[5].ToString();
									prods[prod].pFCPSTRet = campos[7].ToString();
									prods[prod].vFCPSTRet = campos[8].ToString();
									break;

								case "N10h":
									int.TryParse(campos[1].ToString(), out prods[prod].orig);
									int.TryParse(campos[2].ToString(), out prods[prod].CST);
									int.TryParse(campos[3].ToString(), out prods[prod].modBC);
									prods[prod].vBCICMS = campos[4].ToString();
									prods[prod].pRedBC = campos[5].ToString();
									prods[prod].pICMS = campos[6].ToString();
									prods[prod].vICMS = campos[7].ToString();
									int.TryParse(campos[8].ToString(), out prods[prod].modBCST);

									prods[prod].pMVAST = campos[9].ToString();
									prods[prod].pRedBCST = campos[10].ToString();
									prods[prod].vBCST = campos[11].ToString();
									prods[prod].pICMSST = campos[12].ToString();
									prods[prod].vICMSST = campos[13].ToString();

									if (Versao == "3.10")
									{
										prods[prod].pCredSN = campos[14].ToString();
										prods[prod].vCredICMSSN = campos[15].ToString();
									}
									else
									{
										prods[prod].vBCFCPST = campos[14].ToString();
										prods[prod].pFCPST = campos[15].ToString();
										prods[prod].vFCPST = campos[16].ToString();

										prods[prod].pCredSN = campos[17].ToString();
										prods[prod].vCredICMSSN = campos[18].ToString();
									}
									break;

								case "O":
									// codEnq is field 5 in 3.10 and field 4 otherwise.
									if (Versao.Equals("3.10"))
									{
										prods[prod].codEnq = campos[5].ToString();
									}
									else
									{
										prods[prod].codEnq = campos[4].ToString();
									}
									break;
								case "O08":
									// O08 sets only the IPI CST; O07 also sets the IPI value, and
									// O10 the base and rate.
									prods[prod].CSTIPI = campos[1].ToString();
									break;
								case "O07":
									prods[prod].CSTIPI = campos[1].ToString();
									prods[prod].vlIPI = campos[2].ToString();
									break;
								case "O10":
									prods[prod].vBCIPI = campos[1].ToString();
									prods[prod].pIPI = campos[2].ToString();
									break;
								case "Q02":
									// Q02 and Q03 share the layout CST, base, rate, value. Q04
									// sets the CST only, Q05 CST and value, Q07 base and rate, Q10
									// base, rate and value.
									int.TryParse(campos[1].ToString(), out prods[prod].PISCST);
									prods[prod].vBCPIS = campos[2].ToString();
									prods[prod].pPIS = campos[3].ToString();
									prods[prod].vPIS = campos[4].ToString();
									break;

								case "Q03":
									int.TryParse(campos[1].ToString(), out prods[prod].PISCST);
									prods[prod].vBCPIS = campos[2].ToString();
									prods[prod].pPIS = campos[3].ToString();
									prods[prod].vPIS = campos[4].ToString();

									break;

								case "Q04":
									int.TryParse(campos[1].ToString(), out prods[prod].PISCST);

									break;

								case "Q05":
									int.TryParse(campos[1].ToString(), out prods[prod].PISCST);
									prods[prod].vPIS = campos[2].ToString();

									break;

								case "Q07":
									prods[prod].vBCPIS = campos[1].ToString();
									prods[prod].pPIS = campos[2].ToString();
									break;

								case "Q10":
									prods[prod].vBCPIS = campos[1].ToString();
									prods[prod].pPIS = campos[2].ToString();
									prods[prod].vPIS = campos[3].ToString();
									break;

								case "P":
									// P fills vBCII, vDespAdu, vlII and VIOF from fields 1 to 4,
									// in that order.
									prods[prod].vBCII = campos[1].ToString();
									prods[prod].vDespAdu = campos[2].ToString();
									prods[prod].vlII = campos[3].ToString();
									prods[prod].VIOF = campos[4].ToString();
									break;

								case "S02":
									// The S records mirror the Q records for COFINS, with the same
									// field layouts.
									int.TryParse(campos[1].ToString(), out prods[prod].COFINSCST);
									prods[prod].vBCCOFINS = campos[2].ToString();
									prods[prod].pCOFINS = campos[3].ToString();
									prods[prod].vCOFINS = campos[4].ToString();
									break;

								case "S03":
									int.TryParse(campos[1].ToString(), out prods[prod].COFINSCST);
									prods[prod].vBCCOFINS = campos[2].ToString();
									prods[prod].pCOFINS = campos[3].ToString();
									prods[prod].vCOFINS = campos[4].ToString();
									break;

								case "S04":
									int.TryParse(campos[1].ToString(), out prods[prod].COFINSCST);
									break;

								case "S05":
									int.TryParse(campos[1].ToString(), out prods[prod].COFINSCST);
									prods[prod].vCOFINS = campos[2].ToString();
									break;

								case "S07":
									prods[prod].vBCCOFINS = campos[1].ToString();
									prods[prod].pCOFINS = campos[2].ToString();
									break;

								case "S09":
									prods[prod].vBCCOFINS = campos[1].ToString();
									prods[prod].pCOFINS = campos[2].ToString();
									prods[prod].vCOFINS = campos[3].ToString();
									break;

								case "UA":
									// UA reads fields 2 and 4 only.
									prods[prod].pIPIDevol = campos[2].ToString();
									prods[prod].vlIPIDevol = campos[4].ToString();
									break;

								case "NA":
									// The other layout adds vBCFCPUFDest at field 2 and shifts the
									// rest by one.
									if (Versao == "3.10")
									{
										prods[prod].vBCUFDest = campos[1].ToString();
										prods[prod].pFCPUFDest = campos[2].ToString();
										prods[prod].pICMSUFDest = campos[3].ToString();
										prods[prod].pICMSInter = campos[4].ToString();
										prods[prod].pICMSInterPart = campos[5].ToString();
										prods[prod].vFCPUFDest = campos[6].ToString();
										prods[prod].vICMSUFDest = campos[7].ToString();
										prods[prod].vICMSFRemet = campos[8].ToString();
									}
									else
									{
										prods[prod].vBCUFDest = campos[1].ToString();
										prods[prod].vBCFCPUFDest = campos[2].ToString();
										prods[prod].pFCPUFDest = campos[3].ToString();
										prods[prod].pICMSUFDest = campos[4].ToString();
										prods[prod].pICMSInter = campos[5].ToString();
										prods[prod].pICMSInterPart = campos[6].ToString();
										prods[prod].vFCPUFDest = campos[7].ToString();
										prods[prod].vICMSUFDest = campos[8].ToString();
										prods[prod].vICMSFRemet = campos[9].ToString();
									}
									break;

								case "X":
									// The freight mode is parsed with TryParse, so an empty field
									// gives 0.
									int.TryParse(campos[1].ToString(), out frete.modFrete);
									break;

								case "X03":
									// X03 carrier data; a name that is empty or "0" later skips
									// the carrier registration.
									frete.xNome = campos[1].ToString();
									frete.IE = campos[2].ToString();
									frete.xEnder = campos[3].ToString();
									frete.xMun = campos[4].ToString();
									frete.UF = campos[5].ToString();
									break;

								case "X04":	
									// X04 and X05 both set the carrier document; the later one
									// wins.
									frete.CPF = campos[1].ToString();
									break;

								case "X05":
									frete.CPF = campos[1].ToString();
									break;

								case "X18":
									frete.placa = campos[1].ToString();
									frete.ufPlaca = campos[2].ToString();
									frete.RNTRC = campos[3].ToString();
									break;

								case "Y07":
									// Each Y07 adds one payment, growing pgs like the other
									// arrays.
									cp++;
									if (cp > 0)
									{
										Array.Resize(ref pgs, cp + 1);
									}
									pgs[cp] = new Pagamentos();
									pgs[cp].documento = campos[1].ToString();
									// The due date is parsed with Convert.ToDateTime in the
									// current culture and stored back as that culture's text. A
									// date that does not parse throws, the line goes to erros, and
									// the entry keeps its documento but no date or value.
									pgs[cp].data = Convert.ToDateTime(campos[2].ToString()).ToString();
									pgs[cp].valor = campos[3].ToString();
									break;

								case "YB":
									// YB sets tPag, vPag and indPag; YA01 sets tPag and vPag, and
									// a later record overwrites an earlier one.
									nfe.tPag = campos[1].ToString();
									nfe.vPag = campos[2].ToString();
									nfe.indPag = campos[3].ToString();
									break;

								case "YA01":
									nfe.tPag = campos[1].ToString();
									nfe.vPag = campos[2].ToString();
									// Payment type "99" reads a description from field 3; without
									// that field the description is empty.
									if (nfe.tPag == "99")
									{
										try
										{
											nfe.OutroPagto = campos[3].ToString();
										}
										catch
										{
											nfe.OutroPagto = "";
										}
									}
									break;
								case "W02":
									// W02 totals: the 3.10 layout reads fields 1 to 16 in order;
									// the other layout skips fields 4 to 7, 10, 11 and 18.
									if (Versao == "3.10")
									{
										tot.vBC = campos[1].ToString();
										tot.vICMS = campos[2].ToString();
										tot.vICMSDeson = campos[3].ToString();
										tot.vBCST = campos[4].ToString();
										tot.vST = campos[5].ToString();
										tot.vProd = campos[6].ToString();
										tot.vFrete = campos[7].ToString();
										tot.vSeg = campos[8].ToString();
										tot.vDesc = campos[9].ToString().Trim();
										tot.vII = campos[10].ToString();
										tot.vIPI = campos[11].ToString();
										tot.vPIS = campos[12].ToString();
										tot.vCOFINS = campos[13].ToString();
										tot.vOutro = campos[14].ToString().Trim();
										tot.vNF = campos[15].ToString();
										tot.vTotTrib = campos[16].ToString();
									}
									else
									{
										tot.vBC = campos[1].ToString();
										tot.vICMS = campos[2].ToString();
										tot.vICMSDeson = campos[3].ToString();
										tot.vBCST = campos[8].ToString();
										tot.vST = campos[9].ToString();
										tot.vProd = campos[12].ToString();
										tot.vFrete = campos[13].ToString();
										tot.vSeg = campos[14].ToString();
										tot.vDesc = campos[15].ToString().Trim();
										tot.vII = campos[16].ToString();
										tot.vIPI = campos[17].ToString();
										tot.vPIS = campos[19].ToString();
										tot.vCOFINS = campos[20].ToString();
										tot.vOutro = campos[21].ToString().Trim();
										tot.vNF = campos[22].ToString();
										tot.vTotTrib = campos[23].ToString();
									}
									break;

								case "W17":
									// W17 fills the issqn object field by field.
									issqn.vServ = campos[1].ToString();
									issqn.vBC = campos[2].ToString();
									issqn.vISSQN = campos[3].ToString();
									issqn.vPIS = campos[4].ToString();
									issqn.vCOFINS = campos[5].ToString();
									issqn.dCompet = campos[6].ToString();
									issqn.vDeducao = campos[7].ToString();
									issqn.vOutro = campos[8].ToString().Trim();
									issqn.vDescIncond = campos[9].ToString();
									issqn.vDescCond = campos[10].ToString();
									issqn.vISSRet = campos[11].ToString();
									issqn.cRegTrib = campos[12].ToString();
									break;

								case "X26":
									// The volume count turns a dot into a comma before
									// Convert.ToDecimal, so "1.5" reads as 1,5 in a comma culture.
									// An empty field throws, and no X26 field is stored.
									frete.qVol = Convert.ToDecimal(campos[1].ToString().Replace(".", ","));
									frete.esp = campos[2].ToString();
									frete.marca = campos[3].ToString();
									frete.nVol = campos[4].ToString();
									frete.pesoL = campos[5].ToString();
									frete.pesoB = campos[6].ToString();
									break;

								case "Z":
									// infCpl joins fields 1 and 2 with a space.
									nfe.infCpl = campos[1].ToString();
									nfe.infCpl = nfe.infCpl + " " + campos[2].ToString();
									break;

								case "ZA":
									// ZA fills the export state and place, both trimmed.
									nfe.UFSaidaPais = campos[1].ToString().Trim();
									nfe.xLocExporta = campos[2].ToString().Trim();
									break;

								default:
									break;
							}
						}
					}
					catch (Exception ex)
					{
						// The entry pairs the failing line's text with the exception message.
						erros += linha + " " + ex.Message + Environment.NewLine;
					}
				}
				// The invoice still in memory, the one after the final A record, is saved below
				// with the same steps as inside the loop.
				dadosArquivo.Close();

				// The same CNPJ check as at each A record.
				if (config.CNPJ != remet.CPF)
				{
					DialogResult res = MessageBox.Show("CNPJ da empresa difere do arquivo importado, deseja continuar?", "CNPJ da empresa difere do arquivo importado!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (res == DialogResult.Yes) // Yes
					{
						// This outer try turns an unexpected failure into a log message instead of
						// a status return.
						try
						{
							foreach (Produto prod1 in prods) // Cadastro dos produtos!
							{
								try
								{
									// Same 1/1000 price scaling as in the loop.
									float vUnCom = 0;
									float.TryParse(prod1.vUnCom, out vUnCom);
									if (vUnCom > 0)
									{
										vUnCom = vUnCom / 1000;
									}

									//name CSTs
									string vNameCST = prod1.CST.ToString();
									string vNameCST2 = prod1.CST.ToString();
									long id = 0;

									if (prod1.cProd.Trim() == "")
									{
										// Same code generation as in the loop: the current maximum
										// plus one.
										id = ConexaoS.Exec_MAX_Int("SELECT Max(Estoque_Itens.Numerico) AS MáxDeNumerico FROM Estoque_Itens;") + 1;
										prod1.cProd = id.ToString();
									}

									CadProduto(prod1.cProd.Trim(), prod1.xProd.Trim(), prod1.uCom.Trim(), vUnCom, prod1.CST.ToString().Trim(), prod1.NCM.Trim(), vNameCST.Trim(), vNameCST2.Trim(), prod1.CST.ToString().Trim(), prod1.vBCICMS.Trim(), prod1.pICMS.Trim(),
										prod1.PISCST.ToString().Trim(), prod1.CSTIPI.Trim(), prod1.vBCPIS.Trim(), prod1.pPIS.Trim(), prod1.COFINSCST.ToString().Trim(), prod1.vBCCOFINS.Trim(), prod1.pCOFINS.Trim(),
										"0", "0", "0", prod1.CFOP.Trim(), prod1.CEST, prod1.cEAN.Trim(), prod1.vProd.Trim(), prod1.cProdANP.Trim(), prod1.TipoEstoque, prod1.cProdANVISA,
										prod1.cBenef, prod1.indEscala, prod1.CNPJFab);

								}
								catch (Exception f)
								{
									MessageBox.Show(f.ToString());
								}
							}

							//cadastra o cliente
							try
							{
								string endereco = dest.xLgr.Trim() + ", " + dest.nro.Trim() + " " + dest.xCPL.Trim();

								CadCliente(dest.xNome.Trim(), dest.IE.Trim(), dest.CPF.Trim(), endereco.Trim(), dest.xBairro.Trim(), dest.cMun.Trim(), dest.CEP.Trim(), dest.email.Trim(), dest.fone, dest.xMun, dest.UF, dest.ISUF, dest.IndIEDest);

								transporte = 0;
								if (frete.xNome.Length > 0 && frete.xNome.Trim() != "0") cadastraTransporte(frete.xNome.Trim(), frete.xEnder.Trim(), frete.IE.Trim(), frete.xMun.Trim(), frete.CPF.Trim(), frete.UF.Trim());
								if (frete.esp != "0")
								{
									cadastraEspecie(frete.esp);
								}

								InsereNFe(nfe.nNF, dest.CPF, dest.xNome, nfe.cUF, nfe.cUF, nfe.Natureza, nfe.dhEmissao,
									nfe.dhSaida, "0", tot.vOutro, tot.vDesc, tot.vFrete, tot.vSeg, "0", frete.modFrete, frete.pesoB.Trim(), frete.pesoL.Trim(), frete.qVol, nfe.serie, nfe.tpNF, frete.esp, nfe.infCpl, nfe.tpEmissao, dest.IndIEDest, nfe.finNFe.ToString(), frete.marca, frete.placa, frete.ufPlaca, nfe.indPres.ToString(), nfe.idFinal.ToString(), tot.vNF, nfe.IEST, dest.cPais, dest.xPais, nfe.UFSaidaPais, nfe.xLocExporta, nfe.SerieVirtual, nfe.indPag, nfe.tPag, nfe.OutroPagto);

							}
							catch (Exception ex)
							{
								verificaNf = false;
								erros += "Nota " + nfe.nNF + ": " + ex.Message + Environment.NewLine;
							}

							// As at each A record, the second pass depends on verificaNf after the
							// header step.
							if (verificaNf)
							{
								foreach (Produto prod1 in prods) // Cadastro dos produtos!
								{
									try
									{
										#region DIVERSOS

										if (ImpostosEdit.mudaImpostos)
										{
											if (ImpostosEdit.mudaICMS)
											{
												int.TryParse(ImpostosEdit.CSTICMS, out prod1.CST);
												prod1.pRedBC = ImpostosEdit.BCICMS;
												prod1.pICMS = ImpostosEdit.PERICMS;
												prod1.vBCICMS = calculaImposto(prod1.vProd, ImpostosEdit.BCICMS).ToString().Replace(".", ",");
												prod1.vICMS = calculaImposto(prod1.vBCICMS, ImpostosEdit.PERICMS).ToString().Replace(".", ",");
											}

											if (ImpostosEdit.mudaICMSST)
											{
												int.TryParse(ImpostosEdit.CSTICMS, out prod1.CST);
												prod1.pICMSST = ImpostosEdit.PERICMSST;
												prod1.pRedBCST = ImpostosEdit.PREDBCST;
												prod1.vBCST = calculaImposto(prod1.vProd, ImpostosEdit.BCICMSST).ToString().Replace(".", ",");
												prod1.vICMSST = calculaImposto(prod1.vBCST, ImpostosEdit.PREDBCST).ToString().Replace(".", ",");
												prod1.vBCST = (Convert.ToDecimal(prod1.vBCST) - Convert.ToDecimal(prod1.vICMSST)).ToString();
												prod1.vICMSST = (Convert.ToDecimal(calculaImposto(prod1.vBCST, ImpostosEdit.PERICMSST).ToString().Replace(".", ",")) - Convert.ToDecimal(prod1.vICMS.Replace(".", ","))).ToString();

												if (Convert.ToDecimal(prod1.vICMSST) < 0)
												{
													prod1.vICMSST = "0";
												}
											}

											if (ImpostosEdit.mudaIPI)
											{
												prod1.CSTIPI = ImpostosEdit.CSTIPI;
												prod1.pIPI = ImpostosEdit.PERCIPI;
												prod1.vBCIPI = calculaImposto(prod1.vProd, ImpostosEdit.BCIPI).ToString().Replace(".", ",");
												prod1.vlIPI = calculaImposto(prod1.vBCIPI, ImpostosEdit.PERCIPI).ToString().Replace(".", ",");
											}

											if (ImpostosEdit.mudaPIS)
											{
												int.TryParse(ImpostosEdit.CSTPIS, out prod1.PISCST);
												prod1.pPIS = ImpostosEdit.PERCPIS;
												prod1.vBCPIS = calculaImposto(prod1.vProd, ImpostosEdit.BCPIS).ToString().Replace(".", ",");
												prod1.vPIS = calculaImposto(prod1.vBCPIS, ImpostosEdit.PERCPIS).ToString().Replace(".", ",");
											}

											if (ImpostosEdit.mudaCOFINS)
											{
												int.TryParse(ImpostosEdit.CSTCOFINS, out prod1.COFINSCST);
												prod1.pCOFINS = ImpostosEdit.PERCCOFINS;
												prod1.vBCCOFINS = calculaImposto(prod1.vProd, ImpostosEdit.BCCOFINS).ToString().Replace(".", ",");
												prod1.vCOFINS = calculaImposto(prod1.vBCCOFINS, ImpostosEdit.PERCCOFINS).ToString().Replace(".", ",");
											}

										}
										#endregion
										InsereProduto(id.ToString().Trim(), prod1.cProd.Trim(), prod1.qCom.Trim(), prod1.vUnCom.Trim(), prod1.vProd.Trim(), prod1.xProd.Trim(), prod1.CST.ToString().Trim(),
											prod1.orig.ToString().Trim(), prod1.modBC.ToString().Trim(), prod1.pRedBC.Trim(), prod1.vBCICMS.Trim(), prod1.pICMS.Trim(), prod1.vICMS.Trim(), prod1.modBCST.ToString().Trim(),
											prod1.pMVAST.Trim(), prod1.vBCST.Trim(), prod1.pICMSST.Trim(), prod1.vICMSST.Trim(), prod1.pRedBCST.Trim(), prod1.CSTIPI.Trim(), "0", prod1.vBCIPI.Trim(), prod1.pIPI.Trim(),
											prod1.vlIPI.Trim(), prod1.PISCST.ToString().Trim(), "0", prod1.vBCPIS.Trim(), prod1.pPIS.Trim(), prod1.vPIS.Trim(), "0", "0", "0", "0", prod1.COFINSCST.ToString().Trim(),
											"0", prod1.vBCCOFINS.Trim(), prod1.pCOFINS.Trim(), prod1.vCOFINS.Trim(), "0", "0", "0", "0", prod1.CFOP.Trim(), prod1.cProd.Trim(),
											prod1.vFrete.Trim(), prod1.vSeg.Trim(), prod1.vDesc.Trim(), prod1.vOutro.Trim(), "0", "0", prod1.codEnq.Trim(), prod1.vBCII, prod1.vlII, prod1.vDespAdu, prod1.VIOF, prod1.nDI, prod1.dDI,
											prod1.xLocalDesemb, prod1.UFDesemb, prod1.dDesemb, prod1.cExportador, prod1.nAdicao, prod1.nSeqAdicC, prod1.cFabricante, prod1.vDescDI, prod1.infAdProd, prod1.vBCUFDest, prod1.pFCPUFDest,
											prod1.pICMSUFDest, prod1.pICMSInter, prod1.pICMSInterPart, prod1.vFCPUFDest, prod1.vICMSUFDest, prod1.vICMSFRemet, prod1.xPed, prod1.cEAN.Trim(), prod1.pCredSN, prod1.vCredICMSSN,
											prod1.vlTotalTrib, prod1.nItemPed, prod1.NCM,prod1.uTrib,prod1.qTrib,prod1.vUnTrib,prod1.vICMSDeson,prod1.motDesICMS,prod1.nLote,prod1.qLote,prod1.dFab,prod1.dVal,prod1.vPMC,prod1.vFCPSTRet,prod1.pFCPSTRet,
											prod1.vBCFCPSTRet,prod1.tpViaTransp,prod1.vAFRMM,prod1.tpIntermedio,prod1.CNPJ,prod1.UFTerceiro,prod1.indTot.ToString(), prod1.pFCP, prod1.vFCP, 
											prod1.pFCPST, prod1.vFCPST, prod1.pFCPSTRet, prod1.vFCPSTRet, prod1.nDraw.Trim(), prod1.nRe.Trim(), prod1.chNFe.Trim(), prod1.pIPIDevol, prod1.vlIPIDevol, prod1.nFCI,
											prod1.pDif, prod1.vICMSDif, prod1.cBenef
											);
									}

									catch (Exception f)
									{
										MessageBox.Show(f.ToString());
									}
								}
								#region Grava NFE Critica
								// Dates, then receipts, then keys, then payments, as in the loop.
								AtualizaData(nfe.nNF, nfe.dhEmissao, nfe.dhSaida, nfe.serie.ToString());
								if (ecf > -1)
								{
									foreach (CupomRef Cupom in Cupons)
									{
										try
										{
											insereCupomRef(Cupom.mod, Cupom.nECF, Cupom.nCOO, nfe.nNF, Cupom.Tipo, Cupom.ChaveEletronica, Cupom.UF, Cupom.AnoMes, Cupom.CNPJemit, Cupom.IEemit, Cupom.serie, Cupom.NF);
										}
										catch (Exception f)
										{
											MessageBox.Show(f.ToString());
										}
									}
								}
								if (refNFe >= 0)
								{
									foreach (NFeRef NFeRef in NFeRefs)
									{
										try
										{
											// Unlike the saves inside the loop, each referenced
											// key here has its own try.
											insereNFeRef(nfe.nNF, NFeRef.ChaveEletronica, nfe.serie);
										}
										catch (Exception f)
										{
											MessageBox.Show(f.ToString());
										}
									}
								}

								// Installments are numbered from 1 as in the loop.
								int j = 1;
								foreach (Pagamentos pag in pgs)
								{
									try
									{
										string data = contarData(nfe.dhEmissao, pag.data);
										updateNFePagamento(data, j.ToString());
										inserePagamentos(numNf, pag.valor, pag.data, pag.documento, j.ToString(), nfe.serie);
										j++;
									}
									catch (Exception f)
									{
										Console.WriteLine(f.ToString());
									}
								}
								#endregion
							}
							// The success text is returned only on these paths. If the user
							// declines, execution falls through to the final return with Retorno
							// unchanged.
							// The timestamp uses the current culture format.
							Retorno = "Arquivo: " + caminho + (erros == "" ? " Importado com Sucesso as " : " Importado com erros as ") + DateTime.Now.ToString() + Environment.NewLine + erros;

							// Returning here ends the import for the confirmed path.
							return Retorno;
						}
						catch (Exception e)
						{
							// log.Text is replaced by the exception text, and execution reaches
							// the final return, whose Retorno button1 then appends to the log.
							log.Text = e.ToString();
						}
					}
				}
				else
				{
					// No prompt when the issuer matches.
					try
					{
						foreach (Produto prod1 in prods) // Cadastro dos produtos!
						{
							try
							{
								float vUnCom = 0;
								float.TryParse(prod1.vUnCom, out vUnCom);
								if (vUnCom > 0)
								{
									vUnCom = vUnCom / 1000;
								}

								//name CSTs
								string vNameCST = prod1.CST.ToString();
								string vNameCST2 = prod1.CST.ToString();
								long id = 0;

								if (prod1.cProd.Trim() == "")
								{
									id = ConexaoS.Exec_MAX_Int("SELECT Max(Estoque_Itens.Numerico) AS MáxDeNumerico FROM Estoque_Itens;") + 1;
									prod1.cProd = id.ToString();
								}

								CadProduto(prod1.cProd.Trim(), prod1.xProd.Trim(), prod1.uCom.Trim(), vUnCom, prod1.CST.ToString().Trim(), prod1.NCM.Trim(), vNameCST.Trim(), vNameCST2.Trim(), prod1.CST.ToString().Trim(), prod1.vBCICMS.Trim(), prod1.pICMS.Trim(),
									prod1.PISCST.ToString().Trim(), prod1.CSTIPI.Trim(), prod1.vBCPIS.Trim(), prod1.pPIS.Trim(), prod1.COFINSCST.ToString().Trim(), prod1.vBCCOFINS.Trim(), prod1.pCOFINS.Trim(),
									"0", "0", "0", prod1.CFOP.Trim(), prod1.CEST, prod1.cEAN.Trim(), prod1.vProd.Trim(), prod1.cProdANP.Trim(), prod1.TipoEstoque, prod1.cProdANVISA,
									prod1.cBenef, prod1.indEscala, prod1.CNPJFab);

							}
							catch (Exception f)
							{
								MessageBox.Show(f.ToString());
							}
						}

						//cadastra o cliente
						try
						{
							string endereco = dest.xLgr.Trim() + ", " + dest.nro.Trim() + " " + dest.xCPL.Trim();

							CadCliente(dest.xNome.Trim(), dest.IE.Trim(), dest.CPF.Trim(), endereco.Trim(), dest.xBairro.Trim(), dest.cMun.Trim(), dest.CEP.Trim(), dest.email.Trim(), dest.fone, dest.xMun, dest.UF, dest.ISUF, dest.IndIEDest);


							transporte = 0;
							if (frete.xNome.Length > 0 && frete.xNome.Trim() != "0") cadastraTransporte(frete.xNome.Trim(), frete.xEnder.Trim(), frete.IE.Trim(), frete.xMun.Trim(), frete.CPF.Trim(), frete.UF.Trim());
							if (frete.esp != "0")
							{
								cadastraEspecie(frete.esp);
							}

							InsereNFe(nfe.nNF, dest.CPF, dest.xNome, nfe.cUF, nfe.cUF, nfe.Natureza, nfe.dhEmissao,
								nfe.dhSaida, "0", tot.vOutro, tot.vDesc, tot.vFrete, tot.vSeg, "0", frete.modFrete, frete.pesoB.Trim(), frete.pesoL.Trim(), frete.qVol, nfe.serie, nfe.tpNF, frete.esp, nfe.infCpl, nfe.tpEmissao, dest.IndIEDest, nfe.finNFe.ToString(), frete.marca, frete.placa, frete.ufPlaca, nfe.indPres.ToString(), nfe.idFinal.ToString(), tot.vNF, nfe.IEST, dest.cPais, dest.xPais, nfe.UFSaidaPais, nfe.xLocExporta, nfe.SerieVirtual, nfe.indPag, nfe.tPag, nfe.OutroPagto);

						}
						catch (Exception ex)
						{
							verificaNf = false;
							erros += "Nota " + nfe.nNF + ": " + ex.Message + Environment.NewLine;
						}

						// Same gate as in the confirmed path.
						if (verificaNf)
						{
							foreach (Produto prod1 in prods) // Cadastro dos produtos!
							{
								try
								{
									#region DIVERSOS

									if (ImpostosEdit.mudaImpostos)
									{
										if (ImpostosEdit.mudaICMS)
										{
											int.TryParse(ImpostosEdit.CSTICMS, out prod1.CST);
											prod1.pRedBC = ImpostosEdit.BCICMS;
											prod1.pICMS = ImpostosEdit.PERICMS;
											prod1.vBCICMS = calculaImposto(prod1.vProd, ImpostosEdit.BCICMS).ToString().Replace(".", ",");
											prod1.vICMS = calculaImposto(prod1.vBCICMS, ImpostosEdit.PERICMS).ToString().Replace(".", ",");
										}

										if (ImpostosEdit.mudaICMSST)
										{
											int.TryParse(ImpostosEdit.CSTICMS, out prod1.CST);
											prod1.pICMSST = ImpostosEdit.PERICMSST;
											prod1.pRedBCST = ImpostosEdit.PREDBCST;
											prod1.vBCST = calculaImposto(prod1.vProd, ImpostosEdit.BCICMSST).ToString().Replace(".", ",");
											prod1.vICMSST = calculaImposto(prod1.vBCST, ImpostosEdit.PREDBCST).ToString().Replace(".", ",");
											prod1.vBCST = (Convert.ToDecimal(prod1.vBCST) - Convert.ToDecimal(prod1.vICMSST)).ToString();
											prod1.vICMSST = (Convert.ToDecimal(calculaImposto(prod1.vBCST, ImpostosEdit.PERICMSST).ToString().Replace(".", ",")) - Convert.ToDecimal(prod1.vICMS.Replace(".", ","))).ToString();

											if (Convert.ToDecimal(prod1.vICMSST) < 0)
											{
												prod1.vICMSST = "0";
											}
										}

										if (ImpostosEdit.mudaIPI)
										{
											prod1.CSTIPI = ImpostosEdit.CSTIPI;
											prod1.pIPI = ImpostosEdit.PERCIPI;
											prod1.vBCIPI = calculaImposto(prod1.vProd, ImpostosEdit.BCIPI).ToString().Replace(".", ",");
											prod1.vlIPI = calculaImposto(prod1.vBCIPI, ImpostosEdit.PERCIPI).ToString().Replace(".", ",");
										}

										if (ImpostosEdit.mudaPIS)
										{
											int.TryParse(ImpostosEdit.CSTPIS, out prod1.PISCST);
											prod1.pPIS = ImpostosEdit.PERCPIS;
											prod1.vBCPIS = calculaImposto(prod1.vProd, ImpostosEdit.BCPIS).ToString().Replace(".", ",");
											prod1.vPIS = calculaImposto(prod1.vBCPIS, ImpostosEdit.PERCPIS).ToString().Replace(".", ",");
										}

										if (ImpostosEdit.mudaCOFINS)
										{
											int.TryParse(ImpostosEdit.CSTCOFINS, out prod1.COFINSCST);
											prod1.pCOFINS = ImpostosEdit.PERCCOFINS;
											prod1.vBCCOFINS = calculaImposto(prod1.vProd, ImpostosEdit.BCCOFINS).ToString().Replace(".", ",");
											prod1.vCOFINS = calculaImposto(prod1.vBCCOFINS, ImpostosEdit.PERCCOFINS).ToString().Replace(".", ",");
										}
									}
									#endregion
									InsereProduto(id.ToString().Trim(), prod1.cProd.Trim(), prod1.qCom.Trim(), prod1.vUnCom.Trim(), prod1.vProd.Trim(), prod1.xProd.Trim(), prod1.CST.ToString().Trim(),
										prod1.orig.ToString().Trim(), prod1.modBC.ToString().Trim(), prod1.pRedBC.Trim(), prod1.vBCICMS.Trim(), prod1.pICMS.Trim(), prod1.vICMS.Trim(), prod1.modBCST.ToString().Trim(),
										prod1.pMVAST.Trim(), prod1.vBCST.Trim(), prod1.pICMSST.Trim(), prod1.vICMSST.Trim(), prod1.pRedBCST.Trim(), prod1.CSTIPI.Trim(), "0", prod1.vBCIPI.Trim(), prod1.pIPI.Trim(),
										prod1.vlIPI.Trim(), prod1.PISCST.ToString().Trim(), "0", prod1.vBCPIS.Trim(), prod1.pPIS.Trim(), prod1.vPIS.Trim(), "0", "0", "0", "0", prod1.COFINSCST.ToString().Trim(),
										"0", prod1.vBCCOFINS.Trim(), prod1.pCOFINS.Trim(), prod1.vCOFINS.Trim(), "0", "0", "0", "0", prod1.CFOP.Trim(), prod1.cProd.Trim(),
										prod1.vFrete.Trim(), prod1.vSeg.Trim(), prod1.vDesc.Trim(), prod1.vOutro.Trim(), "0", "0", prod1.codEnq.Trim(), prod1.vBCII, prod1.vlII, prod1.vDespAdu, prod1.VIOF, prod1.nDI, prod1.dDI,
										prod1.xLocalDesemb, prod1.UFDesemb, prod1.dDesemb, prod1.cExportador, prod1.nAdicao, prod1.nSeqAdicC, prod1.cFabricante, prod1.vDescDI, prod1.infAdProd, prod1.vBCUFDest, prod1.pFCPUFDest,
										prod1.pICMSUFDest, prod1.pICMSInter, prod1.pICMSInterPart, prod1.vFCPUFDest, prod1.vICMSUFDest, prod1.vICMSFRemet, prod1.xPed, prod1.cEAN.Trim(), prod1.pCredSN, prod1.vCredICMSSN,
										prod1.vlTotalTrib, prod1.nItemPed, prod1.NCM,prod1.uTrib,prod1.qTrib,prod1.vUnTrib,prod1.vICMSDeson,prod1.motDesICMS,prod1.nLote,prod1.qLote,prod1.dFab,prod1.dVal,prod1.vPMC,prod1.vFCPSTRet,prod1.pFCPSTRet,
										prod1.vBCFCPSTRet,prod1.tpViaTransp,prod1.vAFRMM,prod1.tpIntermedio,prod1.CNPJ,prod1.UFTerceiro,prod1.indTot.ToString(), prod1.pFCP, prod1.vFCP, prod1.pFCPST, prod1.vFCPST, prod1.pFCPSTRet, 
										prod1.vFCPSTRet, prod1.nDraw.Trim(), prod1.nRe.Trim(), prod1.chNFe.Trim(), prod1.pIPIDevol, prod1.vlIPIDevol, prod1.nFCI, prod1.pDif, prod1.vICMSDif, prod1.cBenef
										);
								}

								catch (Exception f)
								{
									MessageBox.Show(f.ToString());
								}
							}
							#region Grava NFE NÃO Critica
							// From here the steps match the confirmed path.
							AtualizaData(nfe.nNF, nfe.dhEmissao, nfe.dhSaida, nfe.serie.ToString());
							if (ecf > -1)
							{
								foreach (CupomRef Cupom in Cupons)
								{
									try
									{
										insereCupomRef(Cupom.mod, Cupom.nECF, Cupom.nCOO, nfe.nNF, Cupom.Tipo, Cupom.ChaveEletronica, Cupom.UF, Cupom.AnoMes, Cupom.CNPJemit, Cupom.IEemit, Cupom.serie, Cupom.NF);
									}
									catch (Exception f)
									{
										MessageBox.Show(f.ToString());
									}
								}
							}
							if (refNFe >= 0)
							{
								foreach (NFeRef NFeRef in NFeRefs)
								{
									try
									{
										insereNFeRef(nfe.nNF, NFeRef.ChaveEletronica, nfe.serie);
									}
									catch (Exception f)
									{
										MessageBox.Show(f.ToString());
									}
								}
							}
							int j = 1;
							foreach (Pagamentos pag in pgs)
							{
								try
								{
									string data = contarData(nfe.dhEmissao, pag.data);
									updateNFePagamento(data, j.ToString());
									inserePagamentos(numNf, pag.valor, pag.data, pag.documento, j.ToString(), nfe.serie);
									j++;
								}
								catch (Exception f)
								{
									Console.WriteLine(f.ToString());
								}
							}
							#endregion
						}
						// For a file named nota.txt with no errors the status reads "Arquivo:
						// nota.txt Importado com Sucesso as " followed by the current time and a
						// line break; with errors it says "Importado com erros" and lists them
						// after the break.
						Retorno = "Arquivo: " + caminho + (erros == "" ? " Importado com Sucesso as " : " Importado com erros as ") + DateTime.Now.ToString() + Environment.NewLine + erros;

						return Retorno;
					}
					catch (Exception e)
					{
						// As above, the log is overwritten and the final return follows.
						log.Text = e.ToString();
					}
				}
			}
			catch (Exception e)
			{
				// Any failure outside the per-line handling, such as the file failing to open,
				// returns a status that names the error.
				Retorno = "Arquivo: " + caminho + " não importado: " + e.Message + Environment.NewLine;
				return Retorno;
			}
			// Reached only when a declined prompt or a caught failure skipped the returns above.
			return Retorno;
		}

	}
}
