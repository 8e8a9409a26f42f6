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

-- AFD files generated per employer and REP, their schedule, and the Telematica CFG file per REP.
CREATE TABLE IF NOT EXISTS ArquivoBilhete (
    ArquivoId serial PRIMARY KEY,
    EmpregadorId integer NOT NULL,
    RepId integer NOT NULL,
    NomeArquivo varchar(255),
    DataGeracao timestamp
);
CREATE TABLE IF NOT EXISTS HorarioGerarArquivoAFD (Habilitado boolean NOT NULL DEFAULT false, Horario time NOT NULL DEFAULT '00:00');
INSERT INTO HorarioGerarArquivoAFD (Habilitado) SELECT false WHERE NOT EXISTS (SELECT 1 FROM HorarioGerarArquivoAFD);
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

-- Backup when the manager closes (an empty path means the Backup folder next to the program), and
-- the version of this schema.
CREATE TABLE IF NOT EXISTS ManutencaoDB (ManutencaoHabilitada boolean NOT NULL DEFAULT true, CaminhoBackup varchar(255));
INSERT INTO ManutencaoDB (ManutencaoHabilitada) SELECT true WHERE NOT EXISTS (SELECT 1 FROM ManutencaoDB);
CREATE TABLE IF NOT EXISTS VersaoBD (Versao varchar(20) NOT NULL);
INSERT INTO VersaoBD (Versao) SELECT '2.0.0.0' WHERE NOT EXISTS (SELECT 1 FROM VersaoBD);
UPDATE VersaoBD SET Versao = '2.0.0.0';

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
