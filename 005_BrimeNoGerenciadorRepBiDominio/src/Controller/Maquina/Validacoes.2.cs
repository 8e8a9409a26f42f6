/*
 * Tests and reports the device connection and queues pending send records (EnvioRep) through the
 * EnvioREP store. TestarConexao runs TestarConexaoListener or TestarConexaoSocket depending on
 * repClient and stores the result in RepEnt.Online. It then notifies GerenciadorMeldaLix and
 * updates the terminal status through the shared terminal field. GerarEnvioRep and the private
 * helpers queue configuration or template sends. Each of these goes through InserirEnvioRepSenior,
 * which takes the responsible CPF from the configuration and inserts only when no matching record
 * exists.
 */
using System;

//Classes específicas do projeto
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.MeldaLix;
using BrimeNo.IxvaTix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public class Validacoes
    {
        private TipoTerminal terminal = new TipoTerminal();
        private EnvioREP envio = new EnvioREP();

        /// <summary>
        /// Returns true when the connection object for the device's role already exists and is
        /// bound: the listener's Server socket when repClient is set, otherwise Cliente. A null
        /// RepEnt is not guarded and throws.
        /// </summary>
        public bool ExisteTesteConexao(RepUtilizado rep)
        {
            RepBase entRepAux = rep.RepEnt;

            if (entRepAux.repClient)
            {
                if (rep.Comunica.Listener != null && rep.Comunica.Listener.Server.IsBound)
                {
                    return true;
                }
            }
            else
            {
                if (rep.Comunica.Cliente != null && rep.Comunica.Cliente.IsBound)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when a new test succeeds. False covers three cases the caller cannot
        /// tell apart: an already bound connection (the same check as ExisteTesteConexao), a failed
        /// test, or any exception.
        /// </summary>
        public bool TestarConexao(RepUtilizado rep)
        {
            try
            {
                bool respostaOK = false;
                bool testaConexao = false;
                RepBase entRepAux = rep.RepEnt;
                
                //Testa de acordo com o tipo de cliente
                if (entRepAux.repClient)
                {                                        
                    if (rep.Comunica.Listener != null && rep.Comunica.Listener.Server.IsBound)
                    {
                        return false;
                    }
                    testaConexao = rep.Comunica.TestarConexaoListener(entRepAux);
                }
                else
                {
                    if (rep.Comunica.Cliente != null && rep.Comunica.Cliente.IsBound)
                    {
                        return false;
                    }
                    testaConexao = rep.Comunica.TestarConexaoSocket(entRepAux);
                }

                // Online is set to 2 on success and 3 on failure. StatusEnviado is cleared only
                // when Online actually changes, so NotificarEvento sees false on a transition;
                // otherwise the flag keeps its previous value.
                if (testaConexao)
                {
                    SeniorLogs.getInstance().GravarLog("Rep Conectado!", entRepAux.RepIdSenior);
                    if (entRepAux.Online != 2)
                    {
                        entRepAux.StatusEnviado = false;
                    }
                    entRepAux.Online = 2;
                    respostaOK = true;
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("Rep desconectado!", entRepAux.RepIdSenior);
                    if (entRepAux.Online != 3)
                    {
                        entRepAux.StatusEnviado = false;
                    }
                    entRepAux.Online = 3;
                }
                
                GerenciadorMeldaLix.getInstance().NotificarEvento(entRepAux, Convert.ToByte(entRepAux.Online));

                // This is set true after the notification whatever the outcome, so within this
                // method the false written above reaches only NotificarEvento.
                entRepAux.StatusEnviado = true;
                entRepAux.ConfiguracaoLeitorCpf = rep.ConfiguracaoLeitorCpf;
                // The update uses a fresh TipoTerminal that carries only RepId as the key, while
                // the shared terminal field performs it.
                TipoTerminal terminalAux = new TipoTerminal();
                terminalAux.RepId = rep.RepId;
                terminal.AtualizarRepStatusOnline(terminalAux, entRepAux.Online);
                return respostaOK;
            }
            catch (Exception)
            {
                // Every step after a failure is skipped, so Online may already be changed while
                // the terminal status is not updated.
                return false;
            }
        }

        /// <summary>
        /// Example: AcaoTemplate "M" with Erro "" deletes the sent templates and returns false.
        /// With Erro "timeout", Erro and Enviado are cleared and the record is requeued, returning
        /// true only if ExisteEnvioRep finds no match. AcaoTemplate "" or "R" returns false
        /// untouched. A null AcaoTemplate or Erro throws, because Equals is called on it.
        /// </summary>
        public bool ProcessoEnvioRepTemplates(EnvioRep enviado)
        {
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
                    if (!envio.ExisteEnvioRep(enviado))
                    {
                        envio.InserirEnvioREP(enviado);
                        return true;
                    }                    
                }
            }
            return false;
        }

        /// <summary>
        /// Queues a configuration send only when three things hold: there is no pending record for
        /// rep.RepId (Rep is 0) or the found one was already sent; Online is 2 or TipoConexaoDNS is
        /// 1; and RepEnt.RepAtualizado is false.
        /// </summary>
        public void GerarEnvioRep(RepUtilizado rep)
        {   
            //Rep online e desatualizado
            Bi.Entidade.EnvioRep envioAux = envio.PesquisarEnvioREPPorRep(rep.RepId);

            if (envioAux.Rep == 0 || envioAux.Enviado)
            {
                if (rep.RepEnt.Online == 2 || rep.RepEnt.TipoConexaoDNS == 1)
                {
                        if (!rep.RepEnt.RepAtualizado)
                        {
                            InserirEnvioConfiguracoes(rep.RepEnt);
                        }
                }
            }
        }

        /// <summary>
        /// First clears every queued send and invalid template for the device. It then queues one
        /// type 4 send with action "M", but only if the technology query returns at least one
        /// template.
        /// </summary>
        private void GerarEnvioRepBiometria(EnvioREP envio, RepBase entRepAux)
        { 
            envio.ExcluirEnvioREPPorREP(entRepAux.RepId);
            envio.ExcluirTemplatesEnvioInvalidos(entRepAux.RepId);
            //Carregamento lista Empregado biometrica Senior
            SortableBindingList<UsuarioBio> listaEmpbioAux = new SortableBindingList<UsuarioBio>();
            listaEmpbioAux = CarregarListaBioConformeTecnologia(envio, entRepAux);
            if (listaEmpbioAux.Count > 0)//If para adicionar a lista de template nos envios
            {
                InserirEnvioRepSenior(entRepAux, 4, "M");
            }
        }

        /// <summary>
        /// TecnologiaBiometrica is first translated through the tecnologiaBioSeniorBrimeno table.
        /// The values 4 and 5 pick dedicated queries, and any other value uses the generic query,
        /// which is the only one that also filters by TerminalId.
        /// </summary>
        private SortableBindingList<UsuarioBio> CarregarListaBioConformeTecnologia(EnvioREP envio, RepBase entRepAux)
        {
            SortableBindingList<UsuarioBio> listaEmpbioAux = new SortableBindingList<UsuarioBio>();

            if (GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[entRepAux.TecnologiaBiometrica] == 4)//Camapi 
            {
                listaEmpbioAux = envio.PesquisarEnvioTemplatesCamaREPPorRepSenior(entRepAux.RepId);
            }
            else if (GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[entRepAux.TecnologiaBiometrica] == 5)//Sagem
            {
                listaEmpbioAux = envio.PesquisarEnvioTemplatesSagemREPPorRepSenior(entRepAux.RepId);

            }
            else
            {             
                listaEmpbioAux = envio.PesquisarEnvioTemplatesREPPorRepSenior(entRepAux.RepId, entRepAux.TerminalId);
            }
            return listaEmpbioAux;
        }

        /// <summary>
        /// Acts only when Online equals TipoEventoSenior.RepOnline and TecnologiaBiometrica is
        /// above zero; in that case it deletes the device's queued sends and fills a new EnvioRep.
        /// </summary>
        private void VerificarTemplateEnvio(RepBase RepAux)//Controle para enviar templates
        {            
            EnvioREP envioRep = new EnvioREP();
            try
            {
                if (RepAux.Online == Convert.ToByte(TipoEventoSenior.RepOnline) && RepAux.TecnologiaBiometrica > 0)
                {
                    EnvioRep envioAux = new EnvioRep();
                    if (envioAux.Rep == 0 || envioAux.Enviado)
                    {
                        envioAux = new EnvioRep();
                        ConfigSenior configAux = MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();

                        envioRep.ExcluirEnvioREPPorREP(RepAux.RepId);

                        envioAux.empregadorID = RepAux.EmpregadorId;
                        envioAux.Rep = RepAux.RepId;
                        envioAux.Cpf_responsavel = configAux.CpfResponsavel;
                        envioAux.Enviado = false;
                    }
                }
            }
            catch
            {
                // Any failure, including the configuration lookup, is reported by notifying with
                // 3, the same value TestarConexao stores in Online after a failed test.
                GerenciadorMeldaLix.getInstance().NotificarEvento(RepAux, 3);
            }
        }

        /// <summary>
        /// When TipoConexaoDNS is 1, record type 2 is queued; every other value queues type 1. Both
        /// cases use an empty template action.
        /// </summary>
        private void InserirEnvioConfiguracoes(RepBase entRepAux)
        {
            if (entRepAux.TipoConexaoDNS == 1)
            {
                InserirEnvioRepSenior(entRepAux, 2, "");
            }
            else
            { //ENVIAR RELÓGIO
                InserirEnvioRepSenior(entRepAux, 1, "");
            }
        }


        /// <summary>
        /// Uses its own new EnvioREP rather than the shared envio field. A record that
        /// ExisteEnvioRep reports as present is not inserted again, and the built record is
        /// returned either way.
        /// </summary>
        private EnvioRep InserirEnvioRepSenior(RepBase entRepAux, int TipoDados, string AcaoTemplate)
        {
            EnvioRep envioAux = new EnvioRep();
            EnvioREP uEnviorep = new EnvioREP();
            envioAux = new EnvioRep();
            envioAux.empregadorID = entRepAux.EmpregadorId;
            envioAux.Rep = entRepAux.RepId;
            envioAux.TipoRegistro = TipoDados;
            envioAux.AcaoTemplate = AcaoTemplate;
            envioAux.Enviado = false;

            ConfigSenior configAux = MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
            envioAux.Cpf_responsavel = configAux.CpfResponsavel;

            if (!uEnviorep.ExisteEnvioRep(envioAux))
            {
                uEnviorep.InserirEnvioREP(envioAux);
            }
            return envioAux;
        }
    }
}
