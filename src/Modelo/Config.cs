/*
 * Plain field holders for one imported invoice: the series settings, header, recipient and sender,
 * freight, items, tax groups, referenced documents, payments and totals. They have no behaviour.
 * Each class is a set of public fields whose initializers give the values that apply when nothing
 * is assigned. Most amounts and codes are kept as text, often "0", and are converted only where
 * the writers parse them, such as formataCpf, regra3 or calculaImposto. ImpostosEdit is the
 * exception: its fields are static and so shared by the whole program.
 */
using System;

namespace ImportaNFe.Modelo
{
    /// <summary>
    /// Serie decides whether montaNumNf remaps series, and only the value 1 turns remapping on.
    /// Serie4 to Serie7 are compared with serie.ToString(), so "05" never matches series 5.
    /// </summary>
    class Config
    {
        /// <summary>
        /// Any value other than 1 leaves the series alone, except that montaNumNf still turns a
        /// series of two or more digits into 8.
        /// </summary>
        public Int64 Serie = 0;
        public Int64 Numero = 0;
        public string CNPJ = "";
        /// <summary>
        /// Serie4 is checked after Serie7, Serie6 and Serie5, so when two settings hold the same
        /// text the higher target wins: Serie7 = Serie4 = "10" maps series 10 to 7.
        /// </summary>
        public string Serie4 = "";
        public string Serie5 = "";
        public string Serie6 = "";
        public string Serie7 = "";
    }

     /// <summary>
     /// The same twelve fields, in the same order, as the parameters of insereCupomRef, all as
     /// text. An empty NF becomes 0 there.
     /// </summary>
     class CupomRef
    {
        public string mod = "";
        public string nECF = "";
        public string nCOO = "";
        public string CodigoNFe = "";
        public string Tipo = "";
        public string ChaveEletronica = "";
        public string UF = "";
        public string AnoMes = "";
        public string CNPJemit = "";
        public string IEemit = "";
        public string serie = "";
        public string NF = "";
    }

    /// <summary>
    /// Every field starts as "0" except email. If passed unchanged, CPF "0" goes through formataCpf
    /// to "000.000.000-00" and CEP "0" through formataCep to "00.000-000", so customers never
    /// filled in share that CPF key in CadCliente.
    /// </summary>
    class Destinatario
    {
        public string xNome = "0";
        public string Fantasia = "0";
        public string IE = "0";
        public string IndIEDest = "0";
        public string ISUF = "0";
        public string IM = "0";
        public string CPF = "0";
        public string idEstrangeiro = "0";
        public string email = "";
        public string xLgr = "0";
        public string nro = "0";
        public string xCPL = "0";
        public string xBairro = "0";
        public string cMun = "0";
        public string xMun = "0";
        public string UF = "0";
        public string CEP = "0";
        public string cPais = "0";
        public string xPais = "0";
        public string fone = "0";
    }

    /// <summary>
    /// Carries the values InsereNFe takes for freight (modFrete, qVol, pesoB, pesoL, esp, marca,
    /// placa, ufPlaca) and the six cadastraTransporte takes. cadastraTransporte matches on both
    /// name and CPF.
    /// </summary>
    class Frete
    {
        public Int32 modFrete = 0;
        public string xNome = "0";
        /// <summary>
        /// IE and CPF start as "" rather than "0", so an unset carrier CPF is looked up in
        /// cadastraTransporte as an empty string.
        /// </summary>
        public string IE = "";
        public string xMun = "0";
        public string UF = "0";
        public string xEnder = "0";
        public string CPF = "";
        
        /// <summary>
        /// With no initializer, a decimal field starts at 0. Its type matches the decimal qVol
        /// parameter of InsereNFe.
        /// </summary>
        public Decimal qVol;
        public string nVol = "0";
        public string esp = "0";
        public string marca = "0";
        public string pesoL = "0";
        public string pesoB = "0";
        public string placa = "";
        public string ufPlaca = "";
        public string RNTRC = "";
    }

    /// <summary>
    /// Amounts here are float, whereas the partilha fields of Produto are text.
    /// </summary>
    class ICMS_PARTILHA
    {
        public float vBCUFDest = 0;
        public float pFCPUFDest = 0;
        public float pICMSInter = 0;
        public float pICMSInterPart = 0;
        public float vFCPUFDest = 0;
        public float vICMSUFDest = 0;
        public float vICMSRemet = 0;
    }

    /// <summary>
    /// Every field is static, so there is one copy for the program whatever number of instances is
    /// created. Values stay set across invoices until they are assigned again, and the mudaX flags
    /// start false.
    /// </summary>
    public class ImpostosEdit
    {
        public ImpostosEdit() { }
        public static string CSTICMS = "", CSTIPI = "", CSTCOFINS = "", CSTPIS = "";
        public static string BCICMS = "", BCICMSST = "", BCIPI = "", BCCOFINS = "", BCPIS = "";
        public static string PERICMS = "", PERICMSST = "", PREDBCST="", PERCIPI = "", PERCCOFINS = "", PERCPIS = "";
        public static bool mudaImpostos = false, mudaICMS = false, mudaICMSST = false, mudaIPI = false, mudaPIS = false, mudaCOFINS = false;
    }

    class ISSQN
    {
        /// <summary>
        /// Text amounts default to "0". The four int fields start at 0.
        /// </summary>
        public string vBC = "0", vAliq = "0", vISSQN = "0", cMunFG = "0", vServ = "0", vDeducao = "0";
        public string cListServ = "0", vOutro ="0",vDescIncond = "0", vDescCond = "0", vISSRet = "0", indISS = "0";
        public string cServico = "0", vPIS = "0", vCOFINS = "0", dCompet = "0", cRegTrib = "0";
        public string cMun = "0", vBCRet = "0", pICMSRet = "0", CFOP = "0";

        public int cPais = 0, nProcesso = 0, indIncentivo = 0, cMunFG_ISS = 0;


    }

    /// <summary>
    /// Holds the header values for InsereNFe and AtualizaData. The constructor, not the
    /// initializers, decides the effective defaults of the fields it names.
    /// </summary>
    class NFe
    {
        public string chaveAcesso = "0";
        public string cfop = "0";
        public string cUF = "0";
        public string cNF = "0";
        public string Natureza = "0";
        /// <summary>
        /// indPag is "01" from both the initializer and the constructor. tPag and vPag are not
        /// touched by the constructor and keep "01" and "0".
        /// </summary>
        public string indPag = "01";
        public string tPag = "01";
        public string vPag = "0";
        public string OutroPagto = "";
        
        public int modelo = 0;
        /// <summary>
        /// If passed to montaNumNf unchanged, a value of two or more digits becomes 8 unless Config
        /// remaps it.
        /// </summary>
        public int serie = 0;
        public string SerieVirtual = "";
        public string nNF =  "";
        public string IEST = "";
        /// <summary>
        /// The constructor sets both dates to "". Passed as is to AtualizaData, an empty dhSaida is
        /// written as NULL, but an empty dhEmissao fails to parse, so neither date is written.
        /// </summary>
        public string dhEmissao = "0";
        public string dhSaida = "0";
        public int tpNF = 0;
        public int idDest = 0;
        public int cMunFG = 0;
        public int tpImp = 0;
        public int tpEmissao = 0;
        public int cdV = 0;
        public int tpAmb = 0;
        public int finNFe = 0;
        public int idFinal = 0;
        public int indPres = 0;
        public int procEmi = 0; //Processo emissão 0 - Emissão De NF-e com aplicativo do contribuinte; 
        public string verProc = "0";
        public string dhCont = "0";
        public string xJust = "0";
        
        public string infAdFisco = "0";
        public string infCpl = "0";

        //exporta
        public string UFSaidaPais = "";
        public string xLocExporta = "";


        /// <summary>
        /// This runs after the field initializers, so chaveAcesso, cUF, cNF, Natureza, nNF,
        /// dhEmissao, dhSaida, verProc, dhCont and xJust start as "" rather than "0". cfop, vPag,
        /// infAdFisco and infCpl keep "0".
        /// </summary>
        public NFe()
        {
            this.chaveAcesso = "";
            this.cUF = "";
            this.cNF = "";
            this.Natureza = "";
            this.indPag = "01";
            this.modelo = 0;
            this.serie = 0;
            this.nNF = "";
            this.dhEmissao = "";
            this.dhSaida = "";
            this.tpNF = 0;
            this.idDest = 0;
            this.cMunFG = 0;
            this.tpImp = 0;
            this.tpEmissao = 0;
            this.cdV = 0;
            this.tpAmb = 0;
            this.finNFe = 0;
            this.idFinal = 0;
            this.indPres = 0;
            this.procEmi = 0;
            this.verProc = "";
            this.dhCont = "";
            this.xJust = "";
        }
    }

    /// <summary>
    /// Field for field the same as CupomRef. insereNFeRef takes only CodigoNFe, ChaveEletronica and
    /// serie, and its serie is an int, so this text has to be converted first.
    /// </summary>
    class NFeRef
    {
        public string mod = "";
        public string nECF = "";
        public string nCOO = "";
        public string CodigoNFe = "";
        public string Tipo = "";
        public string ChaveEletronica = "";
        public string UF = "";
        public string AnoMes = "";
        public string CNPJemit = "";
        public string IEemit = "";
        public string serie = "";
        public string NF = "";
    }

    /// <summary>
    /// All text. If passed to inserePagamentos, a valor with a dot gets a comma, and a documento
    /// used as Numero is cut to 10 characters.
    /// </summary>
    public class Pagamentos
    {
        public string documento = "";
        public string data = "";
        public string valor = "";
    }

    /// <summary>
    /// One invoice item. Quantities and amounts are text, and only the item number and the origin,
    /// CST, base-mode and indTot codes are int.
    /// </summary>
    class Produto
    {
        public string TipoEstoque = "0";
        public int nrItem = 0;

        public string infAdProd = "0";
        public string cProd = "0";
        public string cEAN = "";
        public string xProd = "0";
        public string NCM = "0";
        public string cBenef = "";
        public string EXTIPI = "0";
        public string CFOP = "0";
        public string uCom = "UN"; // usar UN pois tem produto que n vem UND no xml
        public string qCom = "0";
        public string vUnCom = "0";
        public string vProd = "0";
        public string cEANTrib = "";
        public string uTrib = "UN";
        public string qTrib = "0";
        public string vUnTrib = "0";
        public string vFrete = "0";
        public string vSeg = "0";
        public string vDesc = "0";
        public string vOutro = "0";
        public int indTot = 0;
        public string xPed = "0";
        public string nItemPed = "0";

        public string nFCI = "";

        public string nLote = "";
        public string qLote = "0";
        public string dFab = "";
        public string dVal = "";
        public string cAgreg = "";
        public string cProdANVISA = "";
        public string vPMC = "";

        public string NVE = "0";
        public string CEST = "";

        //Produto Importado 
        public string nDI = "0";
        public string dDI = "0";
        public string xLocalDesemb = "0";
        public string UFDesemb = "0";
        public string dDesemb = "0";
        public string tpViaTransp = "0";
        public string vAFRMM = "0";
        public string tpIntermedio = "0";
        public string CNPJ = "0";
        public string UFTerceiro = "0";
        public string cExportador = "0";
        public string nAdicao = "0"; //adição
        public string nSeqAdicC = "0"; //sequencial
        public string cFabricante = "0";
        public string vDescDI = "0";

        //importação de drawback
        public string nDraw = "0";

        public string nRe = "";
        public string chNFe = "";
        public string qExport = "";

        //Produtos arma e veiculos
        public string indEscala = "0"; // 0 = N S = S
        public string CNPJFab = "0";

        //combustivel
        public string cProdANP = "0";
        public string pMixGN = "0";

        //--------fim combustivel

        // usado em veiculo novo tb*/
        public string CODIF = "0";
        public string vlTotalTrib = "0";

        //icms
        public string pFCP = "0";
        public string vFCP = "0";
        public string vBCFCP = "0";
        public string vBCFCPST = "0";
        public string pFCPST = "0";
        public string vFCPST = "0";
        public string pST = "0";
        public string vBCFCPSTRet = "0";
        public string pFCPSTRet = "0";
        public string vFCPSTRet = "0";
        public int orig = 0;
        /// <summary>
        /// Unlike most fields here, several codes have non-zero defaults: CST 102, CSTIPI "52",
        /// codEnq "999", PISCST and COFINSCST 7. An item that never sets them keeps these values.
        /// </summary>
        public int CST = 102;
        public int modBC = 0; //0=Margem Valor Agregado (%);3=Valor da Operação.
        public int modBCST = 0; // 0 = Preço tabelado ou máximo sugerido; 4 = Margem de Valor Agregado (%)
        public string pICMS = "0";
        public string vBCICMS = "0";
        public string vICMS = "0";
        public string pRedBCST = "0";
        public string vBCST = "0";
        public string pICMSST = "0";
        public string vICMSST = "0";
        public string pCredSN = "0";
        public string vCredICMSSN = "0";

        public string pMVAST = "0";
        public string pRedBC = "0";
        public string vICMSDeson = "0";
        public string motDesICMS = "0";
        public string pDif = "0";
        public string vICMSDif = "0"; // usado em diferimento total sem vlr normal do icms

        //ipi
        public string CSTIPI = "52";
        public string vlIPI = "0"; // combustivel zfm
        public string vBCIPI = "0";
        public string pIPI = "0";
        public string codEnq = "999";

        public string vlIPIDevol = "0"; // usado em devolucao
        public string pIPIDevol = "0";

        //II
        public string vBCII = "0";
        public string vBCAduaneira = "0";
        public string vDespAdu = "0";
        public string vlII = "0";
        public string VIOF = "0";

        //pis
        public int PISCST = 7;
        public string vBCPIS = "0";
        public string pPIS = "0";
        public string vPIS = "0";

        //cofins
        public int COFINSCST = 7;
        public string vBCCOFINS = "0";
        public string pCOFINS = "0";
        public string vCOFINS = "0";

        // Partilha
        public string vBCUFDest = "0";
        /// <summary>
        /// Text versions of the amounts that ICMS_PARTILHA holds as float.
        /// </summary>
        public string vBCFCPUFDest = "0";
        public string pFCPUFDest = "0";
        public string pICMSUFDest = "0";
        public string pICMSInter = "0";
        public string pICMSInterPart = "0";
        public string vFCPUFDest = "0";
        public string vICMSUFDest = "0";
        public string vICMSFRemet = "0";
    }

    /// <summary>
    /// Shares most fields with Destinatario and adds IEEST, CNAE and CRT, but has no email, ISUF or
    /// IndIEDest.
    /// </summary>
    class Remetente
    {
        public string xNome = "0";
        public string Fantasia = "0";
        public string IE = "0";
        public string IEEST = "0";
        public string IM = "0";
        public string CNAE = "0";

        public string CRT = "0";
        public string CPF = "0";
        public string xLgr = "0";
        public string nro = "0";
        public string xCPL = "0";
        public string xBairro = "0";
        public string cMun = "0";
        public string xMun = "0";
        public string UF = "0";
        public string CEP = "0";
        public string cPais = "0";
        public string xPais = "0";
        public string fone = "0";
    }

    /// <summary>
    /// Invoice totals as text, each "0" until assigned. "0" is one of the spellings regra3 treats
    /// as zero without parsing.
    /// </summary>
    class Totais
    {
        public string vBC = "0";
        public string vICMS = "0";
        public string vICMSDeson = "0";
        public string vBCST = "0";
        public string vST = "0";
        public string vProd = "0";
        public string vFrete = "0";
        public string vSeg = "0";
        public string vDesc = "0";
        public string vII = "0";
        public string vIPI = "0";
        public string vPIS = "0";
        public string vCOFINS = "0";
        public string vOutro = "0";
        public string vNF = "0";
        public string vTotTrib = "0";
        public string vFCPUFDest = "0";
        public string vICMSUFRemet = "0";

        //ISSQN
        public string vServ = "0";
        public string vBCISS = "0";
        public string vISS = "0";
        public string vPIS_ISS = "0";
        public string vCOFINS_ISS = "0";
        public string dCompet = "0";
        public string vDeducao = "0";
        public string vOutro_ISS = "0";
        public string vDescIncond = "0";
        public string vDescCond = "0";
        public string vISSRet = "0";
        public string cRegTrib = "0";
    } 
}
