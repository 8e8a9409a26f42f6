/*
 * Reads and writes REP rows for the forms and jobs, and holds one REP's connection and device data
 * as properties. Every look-up starts from SqlRep, which joins each REP row to its model's
 * description and to its highest-numbered ConfiguracaoGeral row, and LerRep turns each result row
 * into an Entidade.RepBase. The single-REP look-ups go through PesquisarUm, which also copies the
 * found row onto this object with Carregar. The list look-ups return entities only and leave this
 * object's properties as they were. Updates and deletes are parameterized statements run through
 * the AcessoDados helpers; some span several tables in one command.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.GerenciadorRep.Da;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// A REP as the forms and the jobs use it: its connection data, and the look-ups and updates of
    /// the REP rows. A look-up of one REP returns the row and also copies it onto this object.
    /// </summary>
    public class RepBase : AcessoDados
    {
        /// <summary>
        /// The REP row with its newest configuration row and its model's description.
        /// </summary>
        internal const string SqlRep =
            "SELECT r.RepId, r.RepIdSenior, r.RepIdLeitoraSenior, r.EmpregadorId, r.grupoId, r.TerminalId, r.Descricao, r.CAEPF,"
            + " r.Ip, r.Host, r.TipoConexao, r.ChaveComunicacao, r.FormatoCartaoId, r.FormatoCartaoProxId, r.Ativo, r.Online,"
            + " r.StatusEnviado, r.Sincronizado, r.RepAtualizado, r.ProcessandoLista, r.EstadoEnvioTemplate, t.Descricao AS Modelo,"
            + " r.Serial, r.VersaoFWCompleto, r.ModeloFim, r.TecnologiaBiometrica, r.TecnologiaCartaoProx, r.ConfiguracaoLeitorCpf,"
            + " r.ConfiguracaoLeitorDataHora, r.DuplaVerificacao, r.idLeitorFacialSenior, r.numeroSerieFacial, r.NsrInicial,"
            + " r.UltimoNSR, r.DataInicioRep, r.Gmt, c.ConfiguracaoId, c.Local, c.SenhaComunic, c.SenhaRelogio, c.SenhaBio,"
            + " c.SenhaEmpregado, c.Porta, c.Numero, c.repClient, c.redeRemota, c.portaVariavel, c.ipServidor, c.portaServidor,"
            + " c.nomeServidor, c.mascaraRede, c.Gateway, c.DNS, c.TipoConexaoDNS, c.NomeRep, c.intervaloConexao, c.tempoEspera,"
            + " c.InicioHorVerao, c.FimHorVerao"
            + " FROM RepBase r"
            + " LEFT JOIN TipoTerminal t ON t.TerminalId = r.TerminalId"
            + " LEFT JOIN ConfiguracaoGeral c ON c.ConfiguracaoId = (SELECT MAX(g.ConfiguracaoId) FROM ConfiguracaoGeral g WHERE g.RepId = r.RepId)";

        /// <summary>
        /// The models that are REP Plus (MaquinaUtils.isRepPlus: 13 to 19 and 24 on).
        /// </summary>
        internal const string SqlRepPlus = "(r.TerminalId BETWEEN 13 AND 19 OR r.TerminalId >= 24)";

        #region construtores
        /// <summary>
        /// Every other constructor chains down to this one, so each RepBase starts with a non-null
        /// model object, an empty job queue and its own send queue, whatever overload built it.
        /// </summary>
        public RepBase()
        {
            TipoTerminal = new TipoTerminal();
            TarefaAbstrata = new List<Controller.Maquina.TarefaAbstrata>();
            EnvioRep = new EnvioREP();
        }

        /// <summary>
        /// Sets only the address, port and terminal number. The richer overloads add their fields
        /// after this runs, so a value they set overrides nothing here.
        /// </summary>
        public RepBase(string ip, int porta, ushort numero, bool manual)
            : this()
        {
            IpAddress = ip;
            Port = porta;
            NumTerminal = numero;
        }

        /// <summary>
        /// The REP the communication screen works with; the dial-up data is not used over TCP.
        /// </summary>
        public RepBase(string ip, int porta, ushort numero, bool manual, string host, int tipoConexaoId, string linhaDiscagem,
            string codigoDiscagemDiretaADistancia, int gmt, string desc)
            : this(ip, porta, numero, manual)
        {
            Host = host;
            TipoConexao = tipoConexaoId;
            Gmt = gmt;
            Desc = desc;
        }

        public RepBase(string ip, int porta, ushort numero, ushort terminalId, string chaveComunicacao, Empregador empregador,
            string local, string senhaRelogio, string senhaComunic, string senhaBio)
            : this(ip, porta, numero, false)
        {
            TipoTerminalId = terminalId;
            ChaveComunicacao = chaveComunicacao;
            Empregador = empregador;
            Local = local;
            SenhaRelogio = senhaRelogio;
            SenhaComunic = senhaComunic;
            SenhaBio = senhaBio;
        }

        public RepBase(string ip, int porta, ushort numero, ushort terminalId, string chaveComunicacao, Empregador empregador,
            string local, string desc, string senhaRelogio, string senhaComunic, string senhaBio, string host, int tipoConexao)
            : this(ip, porta, numero, terminalId, chaveComunicacao, empregador, local, senhaRelogio, senhaComunic, senhaBio)
        {
            Desc = desc;
            Host = host;
            TipoConexao = tipoConexao;
        }

        public RepBase(string ip, int porta, ushort numero, ushort terminalId, string chaveComunicacao, Empregador empregador,
            string local, string senhaRelogio, string senhaComunic, string senhaBio, string host, int tipoConexao,
            string nomeServidor, string dNS, int tipoConexaoDNS, string nomeRep)
            : this(ip, porta, numero, terminalId, chaveComunicacao, empregador, local, senhaRelogio, senhaComunic, senhaBio)
        {
            Host = host;
            TipoConexao = tipoConexao;
            this.nomeServidor = nomeServidor;
            DNS = dNS;
            TipoConexaoDNS = tipoConexaoDNS;
            NomeRep = nomeRep;
        }

        /// <summary>
        /// Passes 0 as the terminal id to the chained overload, so TipoTerminalId is 0 until a
        /// caller sets it. The server port, wait time and responsible CPF are set only by this
        /// overload.
        /// </summary>
        public RepBase(string ip, int porta, ushort numero, string chaveComunicacao, Empregador empregador, string local,
            string senhaRelogio, string senhaComunic, string senhaBio, bool repClient, int portaServidor, int tempoEspera,
            string cpfResponsavel)
            : this(ip, porta, numero, 0, chaveComunicacao, empregador, local, senhaRelogio, senhaComunic, senhaBio)
        {
            this.repClient = repClient;
            this.portaServidor = portaServidor;
            this.tempoEspera = tempoEspera;
            CpfResponsavel = cpfResponsavel;
        }
        #endregion

        #region propriedades
        public int RepId { get; set; }
        public int RepIdSenior { get; set; }
        public int RepIdLeitoraSenior { get; set; }
        public int TipoTerminalId { get; set; }
        public TipoTerminal TipoTerminal { get; set; }
        public Empregador Empregador { get; set; }
        public int grupoId { get; set; }
        public int ConfiguracaoId { get; set; }
        public string Desc { get; set; }
        public string Local { get; set; }

        /// <summary>
        /// The open connection to the device, when a job has one; the forms close it.
        /// </summary>
        public ClienteRep ClienteSocket { get; set; }
        public string IpAddress { get; set; }
        public string Host { get; set; }
        /// <summary>
        /// 0 by IP, 2 by host name.
        /// </summary>
        public int TipoConexao { get; set; }
        public int Port { get; set; }
        public ushort NumTerminal { get; set; }
        public string ChaveComunicacao { get; set; }
        public string SenhaComunic { get; set; }
        public string SenhaRelogio { get; set; }
        public string SenhaBio { get; set; }
        public string SenhaEmpregado { get; set; }
        public string CpfResponsavel { get; set; }
        public string ConfiguracaoLeitorCpf { get; set; }
        public DateTime ConfiguracaoLeitorDataHora { get; set; }
        public bool duplaVerificacao { get; set; }
        public int Gmt { get; set; }

        public bool repClient { get; set; }
        public bool redeRemota { get; set; }
        public bool PortaVariavel { get; set; }
        public string ipServidor { get; set; }
        public int portaServidor { get; set; }
        public string nomeServidor { get; set; }
        public string mascaraRede { get; set; }
        public string Gateway { get; set; }
        public string DNS { get; set; }
        public int TipoConexaoDNS { get; set; }
        public string NomeRep { get; set; }
        public int intervaloConexao { get; set; }
        public int tempoEspera { get; set; }

        public bool Sincronizado { get; set; }
        public string Serial { get; set; }
        public int VersaoFW { get; set; }
        public string VersaoFWCompleto { get; set; }

        /// <summary>
        /// Sets VersaoFW as the service reads it: the number before the first dot of
        /// VersaoFWCompleto, 0 when it has none. The jobs send employees by CPF from version 5 on.
        /// </summary>
        public void LerVersaoFirmware()
        {
            // Takes the text before the first dot. "5.2.10" gives 5. Null or empty text splits
            // into one empty piece, which fails to parse and gives 0. "v5.1" also gives 0, because
            // "v5" is not a number.
            int versao;
            VersaoFW = int.TryParse((VersaoFWCompleto ?? "").Split('.')[0], out versao) ? versao : 0;
        }
        public int ModeloFim { get; set; }
        public int TecnologiaBio { get; set; }

        /// <summary>
        /// The REP's queue of jobs; the head runs first.
        /// </summary>
        public List<Controller.Maquina.TarefaAbstrata> TarefaAbstrata { get; set; }

        /// <summary>
        /// The send queue, where the service reads this REP's pending requests.
        /// </summary>
        public EnvioREP EnvioRep { get; set; }
        #endregion

        #region Pesquisas
        public Entidade.RepBase PesquisarRepPorID(int repId)
        {
            // Goes through PesquisarUm, so this object is overwritten even when no row has the id.
            return PesquisarUm(SqlRep + " WHERE r.RepId = @RepId", ValidaInteiro("@RepId", repId));
        }

        /// <summary>
        /// The REP by its own id (the notifications carry it).
        /// </summary>
        public Entidade.RepBase PesquisarRepPorIDRepSenior(int repId)
        {
            // Filters on the RepId column, the same column PesquisarRepPorID uses, and copies the
            // result onto this object in the same way.
            return PesquisarRepPorID(repId);
        }

        /// <summary>
        /// The REP by the HR server's device id; an empty REP (RepId 0) when none has it.
        /// </summary>
        public Entidade.RepBase PesquisarRepPorIDSenior(int dispositivo)
        {
            // Several rows may share a device id. Active rows sort first, then the highest RepId.
            // For example, with RepIds 3 (inactive), 8 (active) and 10 (inactive), LIMIT 1 returns
            // 8. Without an active row, it returns 10.
            return PesquisarUm(SqlRep + " WHERE r.RepIdSenior = @RepIdSenior ORDER BY r.Ativo DESC, r.RepId DESC LIMIT 1",
                ValidaInteiro("@RepIdSenior", dispositivo));
        }

        private Entidade.RepBase PesquisarUm(string sql, DbParameter parametro)
        {
            // With no matching row, an empty entity is used. Carregar still runs, so a missed
            // look-up replaces this object's ids, address and passwords with the empty entity's
            // values rather than keeping the previous REP's data.
            List<Entidade.RepBase> lista = Consultar(sql, LerRep, parametro);
            Entidade.RepBase rep = lista.Count > 0 ? lista[0] : new Entidade.RepBase();
            Carregar(rep);
            return rep;
        }

        public List<Entidade.RepBase> PesquisarRepsSenior(bool ativos)
        {
            // Passes the flag as a BIT parameter, so the same query returns either the active or
            // the inactive REPs, ordered by RepId. Nothing is copied onto this object.
            return Consultar(SqlRep + " WHERE r.Ativo = @Ativo ORDER BY r.RepId", LerRep, ValidaBIT("@Ativo", ativos));
        }

        public SortableBindingList<Entidade.RepBase> PesquisarRepsPorEmpregador(int empregadorId)
        {
            return PesquisarPorEmpregador("", empregadorId);
        }

        public SortableBindingList<Entidade.RepBase> PesquisarRepsPlusPorEmpregador(int empregadorId)
        {
            // Adds the REP Plus condition from SqlRepPlus. With it, TerminalId 19 or 24 is a Plus
            // model, while 12 or 20 is not.
            return PesquisarPorEmpregador(" AND " + SqlRepPlus, empregadorId);
        }

        public SortableBindingList<Entidade.RepBase> PesquisarRepsNaoPlusPorEmpregador(int empregadorId)
        {
            // Uses the negation of the same condition. A row whose TerminalId is NULL makes both
            // conditions unknown in SQL, so such a row appears in neither the Plus nor the
            // non-Plus list, only in the unfiltered one.
            return PesquisarPorEmpregador(" AND NOT " + SqlRepPlus, empregadorId);
        }

        private SortableBindingList<Entidade.RepBase> PesquisarPorEmpregador(string filtro, int empregadorId)
        {
            // The filter is placed between the employer condition and ORDER BY, so each caller's
            // filter text must begin with " AND". An empty filter gives the plain employer list.
            return Lista(Consultar(SqlRep + " WHERE r.EmpregadorId = @EmpregadorId" + filtro
                + " ORDER BY r.Descricao", LerRep, ValidaInteiro("@EmpregadorId", empregadorId)));
        }

        /// <summary>
        /// Whether the employer has a REP with a fingerprint reader.
        /// </summary>
        public static bool EmpregadorPossuiRepBIO(int empregadorId)
        {
            // The method is static, so it creates an instance only to reach the instance query
            // helpers. A REP counts when TecnologiaBiometrica is above 0.
            RepBase rep = new RepBase();
            return rep.ConsultarInteiro("SELECT COUNT(*) FROM RepBase WHERE EmpregadorId = @EmpregadorId AND TecnologiaBiometrica > 0",
                rep.ValidaInteiro("@EmpregadorId", empregadorId)) > 0;
        }

        /// <summary>
        /// How many configuration rows the REP has (one is expected).
        /// </summary>
        public int PesquisarRepConfigIdSenior(int repId)
        {
            // Counts every ConfiguracaoGeral row of the REP. SqlRep joins only the one with the
            // highest ConfiguracaoId, so any extra rows are never read by the look-ups.
            return ConsultarInteiro("SELECT COUNT(*) FROM ConfiguracaoGeral WHERE RepId = @RepId", ValidaInteiro("@RepId", repId));
        }

        /// <summary>
        /// The newest configuration id, that is the one the last insert made.
        /// </summary>
        public int PesquisarUltimoIdConfiguracaoGeral()
        {
            // The maximum is taken over the whole table, not per REP. The result is the latest
            // insert only if no other insert for any REP has happened since.
            return ConsultarInteiro("SELECT MAX(ConfiguracaoId) FROM ConfiguracaoGeral");
        }

        public int PesquisarUltimoIdConfiguracaoGeralSenior()
        {
            return PesquisarUltimoIdConfiguracaoGeral();
        }
        #endregion

        #region Atualizações
        public void AtualizarIP(Entidade.RepBase repEnt)
        {
            Executar("UPDATE RepBase SET Ip = @Ip WHERE RepId = @RepId", ValidaString("@Ip", repEnt.Ip), ValidaInteiro("@RepId", repEnt.RepId));
        }

        public void AtualizarRepSenior(Entidade.RepBase repEntidade)
        {
            // Delegates the whole update to a new TipoTerminal instance; this object's properties
            // are neither read nor changed here.
            new TipoTerminal().AtualizarRepSenior(repEntidade);
        }

        public void ConfirmarConfiguracoesLeitorCPFSenior(Entidade.RepBase repEnt)
        {
            Executar("UPDATE RepBase SET ConfiguracaoLeitorCpf = @Cpf, ConfiguracaoLeitorDataHora = @DataHora WHERE RepId = @RepId",
                ValidaString("@Cpf", repEnt.ConfiguracaoLeitorCpf), ValidaData("@DataHora", repEnt.ConfiguracaoLeitorDataHora),
                ValidaInteiro("@RepId", repEnt.RepId));
        }

        /// <summary>
        /// Registers the REP's facial reader (or its new serial number) and stores its id on the REP.
        /// </summary>
        public void CriarLeitorFacial(Entidade.RepBase entRep)
        {
            // The look-up result 0 is treated as "this REP has no facial reader row yet". An
            // existing row keeps its id and gets only the new serial number.
            int id = ConsultarInteiro("SELECT idLeitorFacial FROM LeitorFacial WHERE RepId = @RepId", ValidaInteiro("@RepId", entRep.RepId));
            if (id == 0)
            {
                // The insert returns the generated id, so the same variable holds the reader id on
                // both branches.
                id = ConsultarInteiro("INSERT INTO LeitorFacial (RepId, numeroSerie) VALUES (@RepId, @Serie) RETURNING idLeitorFacial",
                    ValidaInteiro("@RepId", entRep.RepId), ValidaString("@Serie", entRep.numeroSerieFacial));
            }
            else
            {
                Executar("UPDATE LeitorFacial SET numeroSerie = @Serie WHERE idLeitorFacial = @Id",
                    ValidaString("@Serie", entRep.numeroSerieFacial), ValidaInteiro("@Id", id));
            }
            // Writes the reader id and serial onto the REP row, then onto the entity, so the
            // caller's object matches the database without a new look-up.
            Executar("UPDATE RepBase SET idLeitorFacialSenior = @Id, numeroSerieFacial = @Serie WHERE RepId = @RepId",
                ValidaInteiro("@Id", id), ValidaString("@Serie", entRep.numeroSerieFacial), ValidaInteiro("@RepId", entRep.RepId));
            entRep.idLeitorFacialSenior = id;
        }

        /// <summary>
        /// The HR server removed the device.
        /// </summary>
        public void DesativarRepSenior(int deveciId)
        {
            // Matches on the HR server's device id, not on RepId. Every row with that device id is
            // deactivated, and nothing is deleted.
            Executar("UPDATE RepBase SET Ativo = false WHERE RepIdSenior = @RepIdSenior", ValidaInteiro("@RepIdSenior", deveciId));
        }

        /// <summary>
        /// Deactivates every REP whose device id is not in the comma list ("12,40") the HR server sent.
        /// </summary>
        public void DesativarRepsNaoRecebidosSenior(string deveciIdDispositivos)
        {
            // Each piece is trimmed before parsing, so "12, 40" works. An empty piece, as from ""
            // or "12,", makes int.Parse throw FormatException. In that case, the update is never
            // sent.
            List<int> ids = new List<int>();
            foreach (string id in deveciIdDispositivos.Split(','))
            {
                ids.Add(int.Parse(id.Trim()));
            }
            // Only active rows are touched. With "12,40", an active REP with device id 7 becomes
            // inactive, while those with 12 or 40 stay as they are.
            Executar("UPDATE RepBase SET Ativo = false WHERE Ativo AND NOT (RepIdSenior = ANY(@Ids))", ValidaListaInteiros("@Ids", ids.ToArray()));
        }

        /// <summary>
        /// Deletes the REP with its configuration, card formats and readers.
        /// </summary>
        public int ExcluirRepPorId(int repId, int empregadorId)
        {
            // The child tables are deleted first. Their subqueries find the configuration ids
            // through ConfiguracaoGeral, so those rows must still exist when the child deletes
            // run. The REP row itself is deleted only if it also belongs to the given employer.
            return Executar("DELETE FROM ConfiguracoesBio WHERE ConfiguracaoId IN (SELECT ConfiguracaoId FROM ConfiguracaoGeral WHERE RepId = @RepId);"
                + " DELETE FROM FormatoCartaoConfiguracao WHERE ConfiguracaoId IN (SELECT ConfiguracaoId FROM ConfiguracaoGeral WHERE RepId = @RepId);"
                + " DELETE FROM ConfiguracaoGeral WHERE RepId = @RepId;"
                + " DELETE FROM LeitorDispositivo WHERE RepId = @RepId;"
                + " DELETE FROM LeitorFacial WHERE RepId = @RepId;"
                + " DELETE FROM RepBase WHERE RepId = @RepId AND EmpregadorId = @EmpregadorId",
                ValidaInteiro("@RepId", repId), ValidaInteiro("@EmpregadorId", empregadorId));
        }

        /// <summary>
        /// Deletes the REP's configuration rows, so that a new one is made.
        /// </summary>
        public void RemoverRepConfigIdSenior(int repId)
        {
            // ConfiguracoesBio goes before ConfiguracaoGeral for the same reason as in
            // ExcluirRepPorId: its rows are found through the configuration ids.
            Executar("DELETE FROM ConfiguracoesBio WHERE ConfiguracaoId IN (SELECT ConfiguracaoId FROM ConfiguracaoGeral WHERE RepId = @RepId);"
                + " DELETE FROM ConfiguracaoGeral WHERE RepId = @RepId", ValidaInteiro("@RepId", repId));
        }
        #endregion

        /// <summary>
        /// Copies the row onto this object: ids, address, passwords, network, reader and device data.
        /// </summary>
        private void Carregar(Entidade.RepBase rep)
        {
            // ClienteSocket, TarefaAbstrata and EnvioRep are not assigned, so an open connection
            // and the queued jobs survive a reload. VersaoFW is not derived here either; call
            // LerVersaoFirmware after a look-up to refresh it.
            RepId = rep.RepId;
            RepIdSenior = rep.RepIdSenior;
            RepIdLeitoraSenior = rep.RepIdLeitoraSenior;
            TipoTerminalId = rep.TerminalId;
            // A new Empregador object is created on each load, carrying only the id. Other data of
            // a previously attached employer is dropped.
            Empregador = new Empregador();
            Empregador.EmpregadorId = rep.EmpregadorId;
            grupoId = rep.grupoId;
            ConfiguracaoId = rep.ConfiguracaoId;
            Desc = rep.Desc;
            Local = rep.Local;
            IpAddress = rep.Ip;
            Host = rep.Host;
            TipoConexao = rep.TipoConexao;
            // Port and terminal number come from the joined configuration row, not from the REP
            // row.
            Port = rep.Porta;
            NumTerminal = rep.Numero;
            ChaveComunicacao = rep.ChaveComunicacao;
            SenhaComunic = rep.SenhaComunic;
            SenhaRelogio = rep.SenhaRelogio;
            SenhaBio = rep.SenhaBio;
            SenhaEmpregado = rep.SenhaEmpregado;
            ConfiguracaoLeitorCpf = rep.ConfiguracaoLeitorCpf;
            ConfiguracaoLeitorDataHora = rep.ConfiguracaoLeitorDataHora;
            duplaVerificacao = rep.DuplaVerificacao;
            Gmt = rep.Gmt;
            repClient = rep.repClient;
            redeRemota = rep.redeRemota;
            PortaVariavel = rep.portaVariavel;
            ipServidor = rep.ipServidor;
            portaServidor = rep.portaServidor;
            nomeServidor = rep.nomeServidor;
            mascaraRede = rep.mascaraRede;
            Gateway = rep.Gateway;
            DNS = rep.DNS;
            TipoConexaoDNS = rep.TipoConexaoDNS;
            NomeRep = rep.NomeRep;
            intervaloConexao = rep.intervaloConexao;
            tempoEspera = rep.tempoEspera;
            Sincronizado = rep.Sincronizado;
            Serial = rep.Serial;
            VersaoFWCompleto = rep.VersaoFWCompleto;
            ModeloFim = rep.ModeloFim;
            TecnologiaBio = rep.TecnologiaBiometrica;
        }

        internal static Entidade.RepBase LerRep(DbDataReader dr)
        {
            // Each column name read here must match a name or alias selected by SqlRep. Any query
            // that reuses this reader must select the same columns.
            Entidade.RepBase rep = new Entidade.RepBase();
            rep.RepId = LerInteiro(dr, "RepId");
            rep.RepIdSenior = LerInteiro(dr, "RepIdSenior");
            rep.RepIdLeitoraSenior = LerInteiro(dr, "RepIdLeitoraSenior");
            rep.EmpregadorId = LerInteiro(dr, "EmpregadorId");
            rep.grupoId = LerInteiro(dr, "grupoId");
            rep.TerminalId = LerInteiro(dr, "TerminalId");
            rep.Desc = Texto(dr, "Descricao");
            rep.CAEPF = Texto(dr, "CAEPF");
            rep.Ip = Texto(dr, "Ip");
            rep.Host = Texto(dr, "Host");
            rep.TipoConexao = LerInteiro(dr, "TipoConexao");
            rep.ChaveComunicacao = Texto(dr, "ChaveComunicacao");
            rep.FormatoCartaoId = LerInteiro(dr, "FormatoCartaoId");
            rep.FormatoCartaoProxId = LerInteiro(dr, "FormatoCartaoProxId");
            rep.Ativo = LerBIT(dr, "Ativo");
            rep.Online = LerInteiro(dr, "Online");
            rep.StatusEnviado = LerBIT(dr, "StatusEnviado");
            rep.Sincronizado = LerBIT(dr, "Sincronizado");
            rep.RepAtualizado = LerBIT(dr, "RepAtualizado");
            rep.ProcessandoLista = LerBIT(dr, "ProcessandoLista");
            rep.EstadoEnvioTemplate = LerInteiro(dr, "EstadoEnvioTemplate");
            // Reads the model's description from the alias Modelo. This keeps it apart from the
            // REP's own Descricao, which is read into Desc.
            rep.Modelo = Texto(dr, "Modelo");
            rep.Serial = Texto(dr, "Serial");
            rep.VersaoFWCompleto = Texto(dr, "VersaoFWCompleto");
            rep.ModeloFim = LerInteiro(dr, "ModeloFim");
            rep.TecnologiaBiometrica = LerInteiro(dr, "TecnologiaBiometrica");
            rep.TecnologiaCartaoProx = LerInteiro(dr, "TecnologiaCartaoProx");
            rep.ConfiguracaoLeitorCpf = Texto(dr, "ConfiguracaoLeitorCpf");
            rep.ConfiguracaoLeitorDataHora = Data(dr, "ConfiguracaoLeitorDataHora");
            rep.DuplaVerificacao = LerBIT(dr, "DuplaVerificacao");
            rep.idLeitorFacialSenior = LerInteiro(dr, "idLeitorFacialSenior");
            rep.numeroSerieFacial = Texto(dr, "numeroSerieFacial");
            rep.NsrInicial = LerInteiro(dr, "NsrInicial");
            rep.UltimoNSR = LerInteiro(dr, "UltimoNSR");
            rep.DataInicioRep = Data(dr, "DataInicioRep");
            rep.Gmt = LerInteiro(dr, "Gmt");
            // From here on, the columns come from the LEFT JOIN on the newest configuration row. A
            // REP with no configuration row still yields a row, with these columns NULL.
            rep.ConfiguracaoId = LerInteiro(dr, "ConfiguracaoId");
            rep.Local = Texto(dr, "Local");
            rep.SenhaComunic = Texto(dr, "SenhaComunic");
            rep.SenhaRelogio = Texto(dr, "SenhaRelogio");
            rep.SenhaBio = Texto(dr, "SenhaBio");
            rep.SenhaEmpregado = Texto(dr, "SenhaEmpregado");
            rep.Porta = LerInteiro(dr, "Porta");
            // The terminal number property is a ushort, so the integer column is narrowed to 16
            // bits here.
            rep.Numero = (ushort)LerInteiro(dr, "Numero");
            rep.repClient = LerBIT(dr, "repClient");
            rep.redeRemota = LerBIT(dr, "redeRemota");
            rep.portaVariavel = LerBIT(dr, "portaVariavel");
            rep.ipServidor = Texto(dr, "ipServidor");
            rep.portaServidor = LerInteiro(dr, "portaServidor");
            rep.nomeServidor = Texto(dr, "nomeServidor");
            rep.mascaraRede = Texto(dr, "mascaraRede");
            rep.Gateway = Texto(dr, "Gateway");
            rep.DNS = Texto(dr, "DNS");
            rep.TipoConexaoDNS = LerInteiro(dr, "TipoConexaoDNS");
            rep.NomeRep = Texto(dr, "NomeRep");
            rep.intervaloConexao = LerInteiro(dr, "intervaloConexao");
            rep.tempoEspera = LerInteiro(dr, "tempoEspera");
            // The column names InicioHorVerao and FimHorVerao differ from the property names they
            // fill.
            rep.InicioHorarioVerao = Data(dr, "InicioHorVerao");
            rep.FimHorarioVerao = Data(dr, "FimHorVerao");
            return rep;
        }
    }
}
