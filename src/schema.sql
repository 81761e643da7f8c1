-- Schema of the company database that ImportaNFe reads and writes (MariaDB in MSSQL mode).
-- Instalments: N = 12 (CondicaoPagamento1..12 and Numero/Vencimento/Valor1..12).

CREATE TABLE CD_Configura (
    Serie BIGINT, Numero BIGINT, CNPJ VARCHAR(18), Serie4 VARCHAR(3), Serie5 VARCHAR(3), Serie6 VARCHAR(3),
    Serie7 VARCHAR(3), naoPreencheDataSaida INT, FATURA_MODSERIAL VARCHAR(3)
);
INSERT INTO CD_Configura (Serie, Numero, CNPJ, Serie4, Serie5, Serie6, Serie7, naoPreencheDataSaida, FATURA_MODSERIAL)
VALUES (1, 1, '', '', '', '', '', 0, '551');

-- Products: the columns after cProd follow the arguments of CadProduto in their order.
CREATE TABLE Estoque_Itens (
    Numerico BIGINT PRIMARY KEY, cProd VARCHAR(20), xProd VARCHAR(120), uCom VARCHAR(3), vUnCom DOUBLE, CST VARCHAR(64), NCM VARCHAR(64),
    vNameCST VARCHAR(64), vNameCST2 VARCHAR(64), CSTICMS VARCHAR(64), vBCICMS VARCHAR(64), pICMS VARCHAR(64), PISCST VARCHAR(64),
    CSTIPI VARCHAR(64), vBCPIS VARCHAR(64), pPIS VARCHAR(64), COFINSCST VARCHAR(64), vBCCOFINS VARCHAR(64), pCOFINS VARCHAR(64),
    reservado1 VARCHAR(64), reservado2 VARCHAR(64), reservado3 VARCHAR(64), CFOP VARCHAR(64), CEST VARCHAR(64), cEAN VARCHAR(64),
    vProd VARCHAR(64), cProdANP VARCHAR(64), TipoEstoque VARCHAR(64), cProdANVISA VARCHAR(64), cBenef VARCHAR(64), indEscala VARCHAR(64),
    CNPJFab VARCHAR(64)
);

CREATE TABLE CD_Clientes (
    Codigo INT AUTO_INCREMENT PRIMARY KEY, xNome VARCHAR(100), IE VARCHAR(20), CPF VARCHAR(18), Endereco VARCHAR(200),
    xBairro VARCHAR(64), cMun VARCHAR(7), CEP VARCHAR(10), email VARCHAR(100), fone VARCHAR(20), xMun VARCHAR(64),
    UF VARCHAR(2), ISUF VARCHAR(20), IndIEDest VARCHAR(2)
);

CREATE TABLE CD_Transportadoras (
    Codigo INT AUTO_INCREMENT PRIMARY KEY, xNome VARCHAR(100), xEnder VARCHAR(100), IE VARCHAR(20), xMun VARCHAR(64),
    CPF VARCHAR(18), UF VARCHAR(2)
);

CREATE TABLE CD_Especies (Codigo INT AUTO_INCREMENT PRIMARY KEY, Descricao VARCHAR(64));

CREATE TABLE Faturamento_NotaFiscal (
    Código BIGINT PRIMARY KEY, nNF VARCHAR(9), CPF VARCHAR(18), xNome VARCHAR(100), cUF VARCHAR(2), cUFDest VARCHAR(2),
    Natureza VARCHAR(64), reservado1 VARCHAR(20), vOutro VARCHAR(20), vDesc VARCHAR(20), vFrete VARCHAR(20), vSeg VARCHAR(20),
    reservado2 VARCHAR(20), modFrete INT, pesoB VARCHAR(20), pesoL VARCHAR(20), qVol DECIMAL(15,4), serie INT, tpNF INT,
    esp VARCHAR(64), infCpl VARCHAR(5000), tpEmissao INT, IndIEDest VARCHAR(2), finNFe VARCHAR(2), marca VARCHAR(64),
    placa VARCHAR(8), ufPlaca VARCHAR(2), indPres VARCHAR(2), idFinal VARCHAR(2), vNF VARCHAR(20), IEST VARCHAR(20),
    cPais VARCHAR(4), xPais VARCHAR(64), UFSaidaPais VARCHAR(2), xLocExporta VARCHAR(64), SerieVirtual VARCHAR(3),
    indPag VARCHAR(2), tPag VARCHAR(2), OutroPagto VARCHAR(64), cfop VARCHAR(4), transporte INT,
    DataEmissao DATETIME, DataSaida DATETIME,
    CondicaoPagamento1 INT, CondicaoPagamento2 INT, CondicaoPagamento3 INT, CondicaoPagamento4 INT, CondicaoPagamento5 INT, CondicaoPagamento6 INT, 
    CondicaoPagamento7 INT, CondicaoPagamento8 INT, CondicaoPagamento9 INT, CondicaoPagamento10 INT, CondicaoPagamento11 INT, CondicaoPagamento12 INT
);

-- Items: the columns after NotaFiscal follow the arguments of InsereProduto in their order.
CREATE TABLE Faturamento_NotaFiscal_Itens (
    NotaFiscal BIGINT,
    id VARCHAR(64), cProd VARCHAR(64), qCom VARCHAR(64), vUnCom VARCHAR(64), vProd VARCHAR(64), xProd VARCHAR(120),
    CST VARCHAR(64), orig VARCHAR(64), modBC VARCHAR(64), pRedBC VARCHAR(64), vBCICMS VARCHAR(64), pICMS VARCHAR(64),
    vICMS VARCHAR(64), modBCST VARCHAR(64), pMVAST VARCHAR(64), vBCST VARCHAR(64), pICMSST VARCHAR(64), vICMSST VARCHAR(64),
    pRedBCST VARCHAR(64), CSTIPI VARCHAR(64), reservado1 VARCHAR(64), vBCIPI VARCHAR(64), pIPI VARCHAR(64), vlIPI VARCHAR(64),
    PISCST VARCHAR(64), reservado2 VARCHAR(64), vBCPIS VARCHAR(64), pPIS VARCHAR(64), vPIS VARCHAR(64), reservado3 VARCHAR(64),
    reservado4 VARCHAR(64), reservado5 VARCHAR(64), reservado6 VARCHAR(64), COFINSCST VARCHAR(64), reservado7 VARCHAR(64), vBCCOFINS VARCHAR(64),
    pCOFINS VARCHAR(64), vCOFINS VARCHAR(64), reservado8 VARCHAR(64), reservado9 VARCHAR(64), reservado10 VARCHAR(64), reservado11 VARCHAR(64),
    CFOP VARCHAR(64), cProd2 VARCHAR(64), vFrete VARCHAR(64), vSeg VARCHAR(64), vDesc VARCHAR(64), vOutro VARCHAR(64),
    reservado12 VARCHAR(64), reservado13 VARCHAR(64), codEnq VARCHAR(64), vBCII VARCHAR(64), vlII VARCHAR(64), vDespAdu VARCHAR(64),
    VIOF VARCHAR(64), nDI VARCHAR(64), dDI VARCHAR(64), xLocalDesemb VARCHAR(64), UFDesemb VARCHAR(64), dDesemb VARCHAR(64),
    cExportador VARCHAR(64), nAdicao VARCHAR(64), nSeqAdicC VARCHAR(64), cFabricante VARCHAR(64), vDescDI VARCHAR(64), infAdProd VARCHAR(500),
    vBCUFDest VARCHAR(64), pFCPUFDest VARCHAR(64), pICMSUFDest VARCHAR(64), pICMSInter VARCHAR(64), pICMSInterPart VARCHAR(64), vFCPUFDest VARCHAR(64),
    vICMSUFDest VARCHAR(64), vICMSFRemet VARCHAR(64), xPed VARCHAR(64), cEAN VARCHAR(64), pCredSN VARCHAR(64), vCredICMSSN VARCHAR(64),
    vlTotalTrib VARCHAR(64), nItemPed VARCHAR(64), NCM VARCHAR(64), uTrib VARCHAR(64), qTrib VARCHAR(64), vUnTrib VARCHAR(64),
    vICMSDeson VARCHAR(64), motDesICMS VARCHAR(64), nLote VARCHAR(64), qLote VARCHAR(64), dFab VARCHAR(64), dVal VARCHAR(64),
    vPMC VARCHAR(64), vFCPSTRet VARCHAR(64), pFCPSTRet VARCHAR(64), vBCFCPSTRet VARCHAR(64), tpViaTransp VARCHAR(64), vAFRMM VARCHAR(64),
    tpIntermedio VARCHAR(64), CNPJ VARCHAR(64), UFTerceiro VARCHAR(64), indTot VARCHAR(64), pFCP VARCHAR(64), vFCP VARCHAR(64),
    pFCPST VARCHAR(64), vFCPST VARCHAR(64), pFCPSTRet2 VARCHAR(64), vFCPSTRet2 VARCHAR(64), nDraw VARCHAR(64), nRe VARCHAR(64),
    chNFe VARCHAR(64), pIPIDevol VARCHAR(64), vlIPIDevol VARCHAR(64), nFCI VARCHAR(64), pDif VARCHAR(64), vICMSDif VARCHAR(64),
    cBenef VARCHAR(64)
);

CREATE TABLE Faturamento_NotaFiscal_Vencimento (
    NotaFiscal BIGINT PRIMARY KEY,
    Numero1 VARCHAR(10), Vencimento1 VARCHAR(30), Valor1 VARCHAR(20),
    Numero2 VARCHAR(10), Vencimento2 VARCHAR(30), Valor2 VARCHAR(20),
    Numero3 VARCHAR(10), Vencimento3 VARCHAR(30), Valor3 VARCHAR(20),
    Numero4 VARCHAR(10), Vencimento4 VARCHAR(30), Valor4 VARCHAR(20),
    Numero5 VARCHAR(10), Vencimento5 VARCHAR(30), Valor5 VARCHAR(20),
    Numero6 VARCHAR(10), Vencimento6 VARCHAR(30), Valor6 VARCHAR(20),
    Numero7 VARCHAR(10), Vencimento7 VARCHAR(30), Valor7 VARCHAR(20),
    Numero8 VARCHAR(10), Vencimento8 VARCHAR(30), Valor8 VARCHAR(20),
    Numero9 VARCHAR(10), Vencimento9 VARCHAR(30), Valor9 VARCHAR(20),
    Numero10 VARCHAR(10), Vencimento10 VARCHAR(30), Valor10 VARCHAR(20),
    Numero11 VARCHAR(10), Vencimento11 VARCHAR(30), Valor11 VARCHAR(20),
    Numero12 VARCHAR(10), Vencimento12 VARCHAR(30), Valor12 VARCHAR(20)
);

CREATE TABLE Faturamento_NotaFiscal_Referencia (
    Codigo INT AUTO_INCREMENT PRIMARY KEY, CodigoNFe BIGINT, Tipo INT, ChaveEletronica VARCHAR(44), UF INT, AnoMes VARCHAR(4),
    CNPJemit VARCHAR(14), IEemit VARCHAR(20), [mod] VARCHAR(2), serie VARCHAR(3), NF INT, nECF VARCHAR(20), COO VARCHAR(20)
);

CREATE TABLE Faturamento_NotaFiscal_numero (Numero BIGINT PRIMARY KEY);
