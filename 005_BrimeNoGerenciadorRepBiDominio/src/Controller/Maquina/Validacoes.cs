/*
 * Decides and records whether a REP device is online and queues pending sends for it.
 * TestarConexao chooses the listener test or the outbound test from TesteComunicacao according to
 * repClient, and skips when a test already holds a bound socket. It maps the result to REP_ONLINE
 * or REP_OFFLINE, notifies an event only when the status changed, and persists the status.
 * GerarEnvioRep and ProcessoEnvioRepTemplates create EnvioRep records through EnvioREP, checking
 * ExisteEnvioRep first so that a matching record is not inserted twice.
 */
using System;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.MeldaLix;
using BrimeNo.IxvaTix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public class Validacoes
    {
        private const int REP_ONLINE = 2;

        private const int REP_OFFLINE = 3;

        /// <summary>
        /// TipoConexaoDNS value that counts the rep as reachable for sends whatever Online says,
        /// and that makes the configuration send queue all employees.
        /// </summary>
        private const int CONEXAO_DNS = 1;

        /// <summary>
        /// TipoRegistro values written into queued EnvioRep records.
        /// </summary>
        private const int ENVIO_CONFIGURACOES = 1;

        private const int ENVIO_TODOS_EMPREGADOS = 2;

        private TipoTerminal terminal = new TipoTerminal();

        private EnvioREP envio = new EnvioREP();

        /// <summary>
        /// True while a connection test for this rep still holds a bound socket: the Listener for
        /// repClient devices, otherwise the outbound Cliente.
        /// </summary>
        public bool ExisteTesteConexao(RepUtilizado rep)
        {
            BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repConecta = rep.RepEnt;
            if (repConecta.repClient)
            {
                if ((rep.Comunica.Listener != null && rep.Comunica.Listener.Server.IsBound))
                {
                    return true;
                }
            }
            else
            {
                if ((rep.Comunica.Cliente != null && rep.Comunica.Cliente.IsBound))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Returns false without testing or updating the status when a test is already running for
        /// this rep.
        /// </summary>
        public bool TestarConexao(RepUtilizado rep)
        {
            try
            {
                Boolean conectado = false;
                bool conexaoAlterada = false;
                bool boolConexao = false;
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repConecta = rep.RepEnt;
                if (repConecta.repClient)
                {
                    if ((rep.Comunica.Listener != null && rep.Comunica.Listener.Server.IsBound))
                    {
                        return false;
                    }
                    boolConexao = rep.Comunica.TestarConexaoListener(repConecta);
                    
                }
                else
                {
                    if ((rep.Comunica.Cliente != null && rep.Comunica.Cliente.IsBound))
                    {
                        return false;
                    }
                    boolConexao = rep.Comunica.TestarConexaoSocket(repConecta);
                }
                
                
                if (boolConexao)
                {
                    SeniorLogs.getInstance().GravarLog("Rep Conectado!", repConecta.RepIdSenior);
                    // Example: a rep stored as REP_OFFLINE (3) that now connects sets
                    // conexaoAlterada, so NotificarEvento runs once for that transition; a rep
                    // already at 2 raises no event.
                    if (repConecta.Online != REP_ONLINE)
                    {
                        conexaoAlterada = true;
                    }
                    repConecta.Online = REP_ONLINE;
                    conectado = true;
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("Rep desconectado!", repConecta.RepIdSenior);
                    if (repConecta.Online != REP_OFFLINE)
                    {
                        conexaoAlterada = true;
                    }
                    repConecta.Online = REP_OFFLINE;
                }

                if (conexaoAlterada)
                {
                    // The notification result is kept in StatusEnviado; Online is passed as a
                    // byte, either 2 or 3.
                    repConecta.StatusEnviado = GerenciadorMeldaLix.getInstance().NotificarEvento(repConecta, Convert.ToByte(repConecta.Online));
                }
                repConecta.ConfiguracaoLeitorCpf = rep.ConfiguracaoLeitorCpf;
                        
                // A new TipoTerminal carrying only RepId is the key for storing the status, which
                // is written on every test, changed or not.
                BrimeNo.GerenciadorRep.Bi.Entidade.TipoTerminal pe = new BrimeNo.GerenciadorRep.Bi.Entidade.TipoTerminal();
                pe.RepId = rep.RepId;

                terminal.AtualizarRepStatusOnline(pe, repConecta.Online);

                return conectado;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as not connected; steps completed before
                // it, such as setting Online, remain in effect.
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Processo de envio de pendentes de templates do Rep
        /// </summary>
        public bool ProcessoEnvioRepTemplates(EnvioRep enviado)
        {
            // Handles only template actions other than empty and "R". An empty Erro means the
            // record went through, so its templates are deleted and nothing is queued. A record
            // with an error is reset to unsent and requeued unless a matching record exists; the
            // method returns true only when it inserted one.
            if (enviado != null && !enviado.AcaoTemplate.Equals("") && !enviado.AcaoTemplate.Equals("R"))
            {
                if (enviado.Erro.Equals(""))
                {
                    envio.ExcluirTemplatesEnviadosSenior(enviado);
                    return false;
                }
                else
                {
                    enviado.Erro = "";
                    enviado.Enviado = false;
                }


                if (!envio.ExisteEnvioRep(enviado))
                {
                    envio.InserirEnvioREP(enviado);
                    return true;
                }
            }

            return false;
        }

        public void GerarEnvioRep(RepUtilizado rep)
        {

            EnvioRep envioPend = envio.PesquisarEnvioREPPorRep(rep.RepId);
            // A new send is allowed when the stored pending record has Rep equal to 0 or is
            // already marked Enviado.
            bool pendenteEnviar = ((envioPend.Rep == 0) || (envioPend.Enviado));
            // DNS-type reps count as reachable even when Online is not REP_ONLINE.
            bool repConectado = ((rep.RepEnt.Online == REP_ONLINE) || (rep.RepEnt.TipoConexaoDNS == CONEXAO_DNS));

            if (pendenteEnviar && repConectado)
            {
                // Nothing is queued while the in-memory rep is already updated or is processing
                // its list.
                if (!rep.RepEnt.RepAtualizado && !rep.RepEnt.ProcessandoLista)
                {
                    BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repBanco = new RepBase().PesquisarRepPorIDRepSenior(rep.RepId);
                    // When the stored row already marks RepAtualizado, the in-memory copy is
                    // synced and the state moves to EstadoProcessoAutomatico without queuing
                    // anything.
                    if (repBanco != null && repBanco.RepAtualizado)
                    {
                        rep.RepEnt.RepAtualizado = true;
                        rep.EstadoAtual = MaquinaUtils.Estados.EstadoProcessoAutomatico;
                        SeniorLogs.getInstance().GravarLog("[GerarEnvioRep] Banco ja marca RepAtualizado=1. Nenhum EnvioRep criado.", rep.RepIdSenior);
                        return;
                    }

                    BrimeNo.GerenciadorRep.Da.RepBase repBaseMem = new BrimeNo.GerenciadorRep.Da.RepBase();
                    bool listaProcessandoBloqueio;
                    bool dataAlterada;
                    repBaseMem.PesquisarSituacaoListaSenior(rep.RepId, out listaProcessandoBloqueio, out dataAlterada);
                    // While the employee list is marked as processing, this call queues nothing.
                    if (listaProcessandoBloqueio)
                    {
                        SeniorLogs.getInstance().GravarLog("[GerarEnvioRep] Lista de empregados da Senior em processamento. Envio de empregados adiado.", rep.RepIdSenior);
                        return;
                    }

                    InserirEnvioConfiguracoes(rep.RepEnt);
                }
            }
        }

        /// <summary>
        /// DNS reps queue all employees (2); every other rep queues configurations (1).
        /// </summary>
        private void InserirEnvioConfiguracoes(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRepAux)
        {
            if (entRepAux.TipoConexaoDNS == CONEXAO_DNS)
            {
                InserirEnvioRepSenior(entRepAux, ENVIO_TODOS_EMPREGADOS, "");
            }
            else
            {
                InserirEnvioRepSenior(entRepAux, ENVIO_CONFIGURACOES, "");
            }
        }

        /// <summary>
        /// Builds an unsent record for the rep that carries the responsible CPF from the current
        /// configuration. It is inserted only when ExisteEnvioRep finds no match, and the built
        /// record is returned in both cases.
        /// </summary>
        private EnvioRep InserirEnvioRepSenior(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRepAux, int TipoDados, string AcaoTemplate)
        {
            EnvioRep rep = new EnvioRep();
            EnvioREP bll = new EnvioREP();
            rep = new EnvioRep();
            rep.empregadorID = entRepAux.EmpregadorId;
            rep.Rep = entRepAux.RepId;
            rep.TipoRegistro = TipoDados;
            rep.AcaoTemplate = AcaoTemplate;
            rep.Enviado = false;

            ConfigSenior config = BrimeNo.MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
            rep.Cpf_responsavel = config.CpfResponsavel;

            if (!bll.ExisteEnvioRep(rep))
            {
                bll.InserirEnvioREP(rep);
            }

            return rep;
        }


    }
}
