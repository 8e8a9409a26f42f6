-- Schema of the DriverRepBrimeno database (PostgreSQL). Apply it to the database
-- "DriverRepBrimeno" as its owner: psql -d DriverRepBrimeno -f CriaDataBaseDriverRepBrimeno.sql
-- It can be applied again: it only creates what is missing.
-- Names are unquoted, so they fold to lower case and the code may spell them in any case.

-- ---------------------------------------------------------------------------------------------
-- Send queue, templates, punch records, paper and update status, coordination and maintenance.
-- ---------------------------------------------------------------------------------------------

-- Send requests per REP (emptied when the service starts and stops). TipoRegistro says what to
-- send; a job takes the oldest request not yet Iniciado and ends it with Enviado and Erro.
CREATE TABLE IF NOT EXISTS EnvioRep (
    ID serial PRIMARY KEY,
    Rep integer NOT NULL,
    TipoRegistro integer NOT NULL DEFAULT 0,
    AcaoTemplate varchar(1),
    empregadorID bigint NOT NULL DEFAULT 0,
    Iniciado boolean NOT NULL DEFAULT false,
    Enviado boolean NOT NULL DEFAULT false,
    Erro varchar(500),
    Cpf_responsavel varchar(255),
    ModeloFim integer NOT NULL DEFAULT 0,
    RepClient boolean NOT NULL DEFAULT false
);
CREATE INDEX IF NOT EXISTS ix_EnvioRep_Rep ON EnvioRep (Rep);

-- Templates to write to (Acao I), delete from (E) or read back from (R) a REP; Enviado marks the
-- rows handed to a job. Cartao is the id the REP knows the user by.
CREATE TABLE IF NOT EXISTS TemplatesEnvioRep (
    IdEnvioTemplate serial PRIMARY KEY,
    Rep integer NOT NULL,
    empregadorID integer NOT NULL DEFAULT 0,
    empregadoID integer NOT NULL DEFAULT 0,
    TipoTemplate integer NOT NULL DEFAULT 0,
    Acao varchar(1) NOT NULL,
    Enviado boolean NOT NULL DEFAULT false,
    Status integer NOT NULL DEFAULT 0,
    Nome varchar(52),
    Senha varchar(64),
    Cartao numeric(20) NOT NULL DEFAULT 0,
    Template1 text,
    Template2 text
);
CREATE INDEX IF NOT EXISTS ix_TemplatesEnvioRep_Rep ON TemplatesEnvioRep (Rep);
-- The templates each REP holds, as last read from it.
CREATE TABLE IF NOT EXISTS TemplatesREPAtualizado (LIKE TemplatesEnvioRep INCLUDING DEFAULTS);

-- Fingerprint templates per reader technology (hex text); EnviadoSenior once the HR server has them.
CREATE TABLE IF NOT EXISTS TemplatesNitgen (
    EmpregadoID integer NOT NULL DEFAULT 0,
    EmpregadorID integer NOT NULL DEFAULT 0,
    IdBiometrico bigint NOT NULL DEFAULT 0,
    TipoTemplate integer NOT NULL DEFAULT 0,
    NivelSeguranca integer NOT NULL DEFAULT 0,
    Pis varchar(12),
    Senha varchar(64),
    Template1 text,
    Template2 text,
    EnviadoSenior boolean NOT NULL DEFAULT false,
    DataCadastro timestamp NOT NULL DEFAULT localtimestamp
);
CREATE TABLE IF NOT EXISTS TemplatesCama (LIKE TemplatesNitgen INCLUDING DEFAULTS);
CREATE TABLE IF NOT EXISTS TemplatesSagem (LIKE TemplatesNitgen INCLUDING DEFAULTS);

-- Sending schedule of templates read from REPs: the times (programmed mode) and the blocked ranges
-- (automatic mode), four slots each.
CREATE TABLE IF NOT EXISTS HorarioEnvioTemplate (Codigo integer PRIMARY KEY, Horario time NOT NULL);
CREATE TABLE IF NOT EXISTS RestricoesEnvioTemplate (Codigo integer PRIMARY KEY, Inicio time NOT NULL, Final time NOT NULL);

-- Punch records (AFD lines, NSR first). RepAFD names each REP's table: AFD_ and the RepId padded
-- to four digits (made and dropped at run time, like ColetaAFD), or ColetaAFD when collection is
-- unified. dtRegistro is yyMMddHHmm; LeitorSenior the REP's reader on the HR server; EnviadoSenior:
-- forwarded to the HR server; Processado: read for template recovery.
CREATE TABLE IF NOT EXISTS RepAFD (repID integer PRIMARY KEY, nomeTabela varchar(20) NOT NULL);
CREATE TABLE IF NOT EXISTS ColetaAFD (
    RepId integer NOT NULL,
    NSR integer NOT NULL,
    tipoRegistro varchar(1),
    dadosRegistro varchar(400),
    dtRegistro varchar(10),
    LeitorSenior integer NOT NULL DEFAULT 0,
    EnviadoSenior boolean NOT NULL DEFAULT false,
    Processado boolean NOT NULL DEFAULT false,
    PRIMARY KEY (RepId, NSR)
);

-- AFD files generated per employer and REP, and the Telematica CFG file per REP.
CREATE TABLE IF NOT EXISTS ArquivoBilhete (
    ArquivoId serial PRIMARY KEY,
    EmpregadorId integer NOT NULL,
    RepId integer NOT NULL,
    NomeArquivo varchar(255),
    DataGeracao timestamp
);
CREATE TABLE IF NOT EXISTS ArquivoCFG (ID serial PRIMARY KEY, RepId integer NOT NULL, NomeEmpresa varchar(150), CFG text);

-- Last paper status read from each REP's printers, and the employee changes not yet sent to a REP.
CREATE TABLE IF NOT EXISTS StatusPapel (
    RepId integer NOT NULL,
    StatusImpressora1 integer NOT NULL DEFAULT 0,
    StatusImpressora2 integer NOT NULL DEFAULT 0,
    StatusImpressoraRepPlus1 integer NOT NULL DEFAULT 0,
    MsgImpressora1 varchar(100),
    MsgImpressora2 varchar(100)
);
CREATE TABLE IF NOT EXISTS LogEmpregados (
    RepId integer NOT NULL,
    EmpregadoId integer NOT NULL,
    EmpregadorId integer NOT NULL,
    DataAtualizacao timestamp NOT NULL DEFAULT localtimestamp
);

-- Between the service and the managers: the REPs in use and by which machine, and the refreshes
-- each manager still has to do.
CREATE TABLE IF NOT EXISTS RepComunicacao (RepId integer PRIMARY KEY, NomeMaquina varchar(100) NOT NULL, DataUso timestamp NOT NULL);
CREATE TABLE IF NOT EXISTS MultiGerenciador (
    NomeMaquina varchar(100) PRIMARY KEY,
    AtualizaEmpregado boolean NOT NULL DEFAULT false,
    AtualizaEmpregador boolean NOT NULL DEFAULT false,
    AtualizaRep boolean NOT NULL DEFAULT false,
    AtualizaArquivoAFD boolean NOT NULL DEFAULT false
);

-- Backup when the manager closes (to the Backup folder next to the program), and the version of
-- this schema.
CREATE TABLE IF NOT EXISTS ManutencaoDB (ManutencaoHabilitada boolean NOT NULL DEFAULT true);
INSERT INTO ManutencaoDB (ManutencaoHabilitada) SELECT true WHERE NOT EXISTS (SELECT 1 FROM ManutencaoDB);
CREATE TABLE IF NOT EXISTS VersaoBD (Versao varchar(20) NOT NULL);
INSERT INTO VersaoBD (Versao) SELECT '2.0.0.0' WHERE NOT EXISTS (SELECT 1 FROM VersaoBD);
UPDATE VersaoBD SET Versao = '2.0.0.0';

-- The manager's operators: CPF (11 digits), SHA-256 of the password (hex) and the bit mask of the
-- screens each may use (bit n: privilege n of Bi.Controller.enmPrivilegios/Privilegio).
CREATE TABLE IF NOT EXISTS Operador (
    OperadorId serial PRIMARY KEY,
    Nome varchar(100) NOT NULL,
    Cpf varchar(11) NOT NULL UNIQUE,
    Senha varchar(64) NOT NULL,
    PrivilegiosCadastro bigint NOT NULL DEFAULT 0
);

-- Settings of the link to the HR server (one row; CpfResponsavel is stored encrypted).
CREATE TABLE IF NOT EXISTS Senior (
    InterfaceHabilitada boolean,
    Porta integer,
    IP varchar(50),
    DriverID integer,
    CaminhoCer varchar(255),
    EnvioAutomatico boolean,
    GerarLogs boolean,
    CpfResponsavel varchar(255)
);
INSERT INTO Senior (InterfaceHabilitada, EnvioAutomatico, GerarLogs)
SELECT false, false, false WHERE NOT EXISTS (SELECT 1 FROM Senior);

-- The server's connection list under the names the pool monitor's query uses.
CREATE SCHEMA IF NOT EXISTS sys;
CREATE OR REPLACE VIEW sys.sysprocesses AS
    SELECT datid::int AS dbid, usename::text AS loginame FROM pg_stat_activity WHERE datid IS NOT NULL;
CREATE OR REPLACE FUNCTION db_name(int) RETURNS text LANGUAGE sql STABLE
    AS $$ SELECT datname::text FROM pg_database WHERE oid = $1::oid $$;

-- ---------------------------------------------------------------------------------------------
-- REPs, employers, employees, groups, readers, card formats and settings.
-- ---------------------------------------------------------------------------------------------

-- REP models (TerminalId). 5 is "none selected".
CREATE TABLE IF NOT EXISTS TipoTerminal (
    TerminalId integer PRIMARY KEY,
    Descricao varchar(100) NOT NULL
);
INSERT INTO TipoTerminal (TerminalId, Descricao) VALUES
    (1, 'REP Bio'), (2, 'REP Barras'), (3, 'REP Prox'), (4, 'REP Magnetico'), (5, 'Nao selecionado'),
    (6, 'REP Bio Barras'), (7, 'REP Bio Prox'), (8, 'Inner Ponto Bio'), (9, 'Inner Ponto Barras'),
    (10, 'Inner Ponto Prox'), (11, 'Inner Ponto Bio Barras'), (12, 'Inner Ponto Bio Prox'),
    (13, 'Inner Rep Plus LFD'), (14, 'Inner Rep Plus Bio Prox'), (15, 'Inner Rep Plus Bio Barras'),
    (16, 'Inner Rep Plus LFD Demo'), (17, 'Inner Rep Plus LC'), (18, 'Inner Rep Plus LC Demo'),
    (19, 'Inner Rep Plus'), (20, 'Inner Rep Plus Demo'), (21, 'Task Inova3'), (22, 'Task Inova3 Bio Prox'),
    (23, 'Task Inova3 Bio Barras'), (24, 'Inner 373 LFD'), (25, 'Inner 373 LC'), (26, 'Inner Rep Plus LM'),
    (27, 'Inner Rep Plus Demo LM'), (28, 'Task Inova4 LM'), (29, 'Task Inova4 LFD'), (30, 'Task Inova4 373 LM'),
    (31, 'Task Inova4 373 LFD'), (32, 'Inner 373 LM'), (33, 'Inner Ponto4 LFD'), (34, 'Inner Ponto4 LC'),
    (35, 'Inner Ponto4 LM')
ON CONFLICT (TerminalId) DO NOTHING;

CREATE TABLE IF NOT EXISTS Empregador (
    EmpregadorId serial PRIMARY KEY,
    EmpregadorDesc varchar(150),
    RazaoSocial varchar(150),
    Cnpj varchar(18),
    Cpf varchar(14),
    isCnpj boolean NOT NULL DEFAULT false,
    Cei varchar(14),
    Local varchar(150)
);

-- A REP (time clock). RepIdSenior is the HR server's device id; Descricao is the entity's Desc.
CREATE TABLE IF NOT EXISTS RepBase (
    RepId serial PRIMARY KEY,
    RepIdSenior integer NOT NULL DEFAULT 0,
    RepIdLeitoraSenior integer NOT NULL DEFAULT 0,
    EmpregadorId integer NOT NULL DEFAULT 0,
    grupoId integer NOT NULL DEFAULT 0,
    TerminalId integer NOT NULL DEFAULT 5,
    Descricao varchar(100),
    CAEPF varchar(14),
    Ip varchar(50),
    Host varchar(100),
    TipoConexao integer NOT NULL DEFAULT 0,
    ChaveComunicacao varchar(50),
    FormatoCartaoId integer NOT NULL DEFAULT 0,
    FormatoCartaoProxId integer NOT NULL DEFAULT 0,
    Ativo boolean NOT NULL DEFAULT true,
    Online integer NOT NULL DEFAULT 0,
    StatusEnviado boolean NOT NULL DEFAULT false,
    Sincronizado boolean NOT NULL DEFAULT false,
    RepAtualizado boolean NOT NULL DEFAULT false,
    ProcessandoLista boolean NOT NULL DEFAULT false,
    EstadoEnvioTemplate integer NOT NULL DEFAULT 0,
    Serial varchar(50),
    VersaoFWCompleto varchar(50),
    ModeloFim integer NOT NULL DEFAULT 0,
    TecnologiaBiometrica integer NOT NULL DEFAULT 0,
    TecnologiaCartaoProx integer NOT NULL DEFAULT 0,
    ConfiguracaoLeitorCpf varchar(14),
    ConfiguracaoLeitorDataHora timestamp,
    DuplaVerificacao boolean NOT NULL DEFAULT false,
    idLeitorFacialSenior integer NOT NULL DEFAULT 0,
    numeroSerieFacial varchar(50),
    NsrInicial integer NOT NULL DEFAULT 0,
    UltimoNSR integer NOT NULL DEFAULT 0,
    DataInicioRep timestamp,
    Gmt integer NOT NULL DEFAULT 0
);
CREATE INDEX IF NOT EXISTS ix_RepBase_RepIdSenior ON RepBase (RepIdSenior);

-- The configuration of a REP (passwords, port, network, DST); a REP has one, the newest counts.
CREATE TABLE IF NOT EXISTS ConfiguracaoGeral (
    ConfiguracaoId serial PRIMARY KEY,
    RepId integer NOT NULL,
    Local varchar(150),
    SenhaComunic varchar(20),
    SenhaRelogio varchar(20),
    SenhaBio varchar(20),
    SenhaEmpregado varchar(20),
    Porta integer NOT NULL DEFAULT 51000,
    Numero integer NOT NULL DEFAULT 1,
    repClient boolean NOT NULL DEFAULT false,
    redeRemota boolean NOT NULL DEFAULT false,
    portaVariavel boolean NOT NULL DEFAULT false,
    ipServidor varchar(50),
    portaServidor integer NOT NULL DEFAULT 0,
    nomeServidor varchar(100),
    mascaraRede varchar(50),
    Gateway varchar(50),
    DNS varchar(100),
    TipoConexaoDNS integer NOT NULL DEFAULT 0,
    NomeRep varchar(100),
    intervaloConexao integer NOT NULL DEFAULT 0,
    tempoEspera integer NOT NULL DEFAULT 0,
    InicioHorVerao timestamp,
    FimHorVerao timestamp
);
CREATE INDEX IF NOT EXISTS ix_ConfiguracaoGeral_RepId ON ConfiguracaoGeral (RepId);

-- Biometric adjustments; the row marked Recomendado is the one new REP Plus configurations take.
CREATE TABLE IF NOT EXISTS AjusteBiometrico (
    AjusteBiometricoId serial PRIMARY KEY,
    BioDescricao varchar(100),
    Recomendado boolean NOT NULL DEFAULT false,
    BioCaptura integer NOT NULL DEFAULT 0,
    BioFiltro integer NOT NULL DEFAULT 0,
    BioIdent integer NOT NULL DEFAULT 0,
    BioVerif integer NOT NULL DEFAULT 0,
    BioLeitor integer NOT NULL DEFAULT 0,
    BioTimeOut integer NOT NULL DEFAULT 0,
    BioDedoDuplicado integer NOT NULL DEFAULT 0,
    BioIdentCama integer NOT NULL DEFAULT 0,
    BioTimeOutCama integer NOT NULL DEFAULT 0,
    IdentSagem integer NOT NULL DEFAULT 0,
    VerifSagem integer NOT NULL DEFAULT 0,
    TimeoutSagem integer NOT NULL DEFAULT 0,
    DedoDuplicadoSagem integer NOT NULL DEFAULT 0,
    AdvancedMadchine integer NOT NULL DEFAULT 0
);
INSERT INTO AjusteBiometrico (BioDescricao, Recomendado, BioCaptura, BioFiltro, BioIdent, BioVerif, BioLeitor,
    BioTimeOut, BioDedoDuplicado, BioIdentCama, BioTimeOutCama, IdentSagem, VerifSagem, TimeoutSagem,
    DedoDuplicadoSagem, AdvancedMadchine)
SELECT 'Recomendado', true, 0, 0, 8, 5, 0, 10, 0, 5, 10, 5, 5, 10, 0, 0
WHERE NOT EXISTS (SELECT 1 FROM AjusteBiometrico WHERE Recomendado);

-- The biometric adjustment of a REP configuration and its reader type (BioLFD or FFD is 1).
CREATE TABLE IF NOT EXISTS ConfiguracoesBio (
    ConfiguracaoId integer PRIMARY KEY,
    AjusteBiometricoId integer NOT NULL,
    BioLFD integer NOT NULL DEFAULT 0,
    FFD integer NOT NULL DEFAULT 0
);

-- Card formats offered per list (Tipo 0 Inner Rep, 1 REP Plus bar code, 2 REP Plus proximity), in
-- the order of the screen's lists; and the format each REP configuration keeps per list.
CREATE TABLE IF NOT EXISTS FormatoCartao (
    Tipo integer NOT NULL,
    Ordem integer NOT NULL,
    formatoCartaoID integer NOT NULL,
    formatoCartao varchar(50),
    numDigitosFixos integer NOT NULL DEFAULT 0,
    PRIMARY KEY (Tipo, formatoCartaoID)
);
INSERT INTO FormatoCartao (Tipo, Ordem, formatoCartaoID, formatoCartao, numDigitosFixos) VALUES
    (0, 0, 0, 'Livre', 0), (0, 1, 1, 'Abatrack 14 digitos', 0), (0, 2, 2, 'Wiegand 26 bits', 0),
    (0, 3, 3, 'Barras 2 de 5 intercalado', 0), (0, 4, 4, 'Barras 3 de 9', 0), (0, 5, 5, 'Barras EAN 13', 0),
    (0, 6, 6, 'Barras 10 digitos', 0), (0, 7, 7, 'Abatrack 10 digitos', 0), (0, 8, 8, 'Telematica', 0),
    (1, 0, 0, 'Livre', 0), (1, 1, 3, 'Barras 2 de 5 intercalado', 0), (1, 2, 4, 'Barras 3 de 9', 0),
    (1, 3, 5, 'Barras EAN 13', 0), (1, 4, 6, 'Barras 10 digitos', 0), (1, 5, 8, 'Telematica', 0),
    (2, 0, 7, 'Abatrack livre', 0), (2, 1, 1, 'Abatrack 14 digitos', 0), (2, 2, 2, 'Wiegand 26 bits', 0)
ON CONFLICT (Tipo, formatoCartaoID) DO NOTHING;
CREATE TABLE IF NOT EXISTS FormatoCartaoConfiguracao (
    ConfiguracaoId integer NOT NULL,
    Tipo integer NOT NULL,
    formatoCartaoID integer NOT NULL,
    formatoCartao varchar(50),
    numDigitosFixos integer NOT NULL DEFAULT 0,
    PRIMARY KEY (ConfiguracaoId, Tipo)
);

-- Readers of a REP as the HR server lists them.
CREATE TABLE IF NOT EXISTS LeitorDispositivo (
    LeitorId integer NOT NULL,
    LeitorSeniorId integer NOT NULL,
    RepId integer NOT NULL,
    IdTecnologiaBio integer NOT NULL DEFAULT 0,
    Descricao varchar(100),
    PRIMARY KEY (LeitorId, RepId)
);

-- Facial readers and the employees' cards each one holds.
CREATE TABLE IF NOT EXISTS LeitorFacial (
    idLeitorFacial serial PRIMARY KEY,
    RepId integer NOT NULL,
    numeroSerie varchar(50)
);
CREATE TABLE IF NOT EXISTS CartaoEmpregado (
    idLeitorFacial integer NOT NULL,
    EmpregadoId integer NOT NULL,
    EmpregadorId integer NOT NULL,
    Cartao varchar(20) NOT NULL,
    PRIMARY KEY (idLeitorFacial, EmpregadoId, Cartao)
);

-- Employees; card numbers are unsigned 64-bit, 0 when the employee has no such card.
CREATE TABLE IF NOT EXISTS Empregado (
    EmpregadoId serial PRIMARY KEY,
    EmpregadorId integer NOT NULL,
    PersonId varchar(50),
    Nome varchar(52),
    NomeExibicao varchar(12),
    Pis varchar(12),
    Cpf varchar(11),
    Cartao numeric(20) NOT NULL DEFAULT 0,
    CartaoBarras numeric(20) NOT NULL DEFAULT 0,
    CartaoProx numeric(20) NOT NULL DEFAULT 0,
    Teclado numeric(20) NOT NULL DEFAULT 0,
    Senha varchar(20),
    VerificaBiometria boolean NOT NULL DEFAULT false,
    AcaoImportacao integer NOT NULL DEFAULT 0
);
CREATE INDEX IF NOT EXISTS ix_Empregado_EmpregadorId ON Empregado (EmpregadorId);

-- Groups of REPs (one per REP from the HR side) and the employees each group holds.
CREATE TABLE IF NOT EXISTS GrupoRep (
    grupoID serial PRIMARY KEY,
    nomeGrupo varchar(100),
    descGrupo varchar(100),
    empregadorId integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS GrupoRepXempregados (
    grupoID integer NOT NULL,
    empregadoId integer NOT NULL,
    PRIMARY KEY (grupoID, empregadoId)
);

-- General settings (one row).
CREATE TABLE IF NOT EXISTS ConfiguracoesGerais (
    RedeRemota boolean NOT NULL DEFAULT false,
    GrupoEmpregados boolean NOT NULL DEFAULT true,
    DuasDigitais boolean NOT NULL DEFAULT false,
    PortaleitorFacial integer NOT NULL DEFAULT 0,
    UnificaColetaAFD boolean NOT NULL DEFAULT false,
    Modelo integer NOT NULL DEFAULT 0,
    TempoEnvioAutomatico integer NOT NULL DEFAULT 60
);
INSERT INTO ConfiguracoesGerais (RedeRemota)
SELECT false WHERE NOT EXISTS (SELECT 1 FROM ConfiguracoesGerais);

-- Automatic punch collection and paper check (one row); NomeMaquina is the machine that collects.
CREATE TABLE IF NOT EXISTS ColetaAutomatica (
    ColetaAutoHabilitada boolean NOT NULL DEFAULT true,
    ColetaProgHabilitada boolean NOT NULL DEFAULT false,
    ColetaAutoIntervaloIndex integer NOT NULL DEFAULT 26,
    NomeMaquina varchar(100),
    Servidor boolean NOT NULL DEFAULT true,
    VerificarStatusPapel boolean NOT NULL DEFAULT false,
    TempoEnvioStatusPapel integer NOT NULL DEFAULT 10
);
INSERT INTO ColetaAutomatica (ColetaAutoHabilitada)
SELECT true WHERE NOT EXISTS (SELECT 1 FROM ColetaAutomatica);
