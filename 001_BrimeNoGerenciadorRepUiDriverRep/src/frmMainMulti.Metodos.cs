/*
 * Private helpers of the multi-employer main form that connect its grids, labels and combo boxes
 * to the domain layer for deleting and querying REPs, employees, AFD files and REP groups. State
 * passes through form fields: choosing an employer sets _empregadorId, and the grid selections set
 * _empregadoEnt and _repEnt, which the delete and query helpers read, so those setters must run
 * first. Data calls share one error pattern: AppBrimenoException goes to the "Politica Erro
 * Tratado" policy and is shown in a dialog, while any other exception goes to "Politica Ui", which
 * may have it rethrown. Permission checks test one bit of the thread principal's cadastro mask and
 * are skipped when _temOperador is false.
 */
using System;
using System.Windows.Forms;
using BrimeNo.Framework.Core;
using BrimeNo.Framework.Seguranca.Bi;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System.Threading;
using BrimeNo.Framework.Comunicacao;
using System.Management;
using Empregado = BrimeNo.GerenciadorRep.Bi.Entidade.Empregado;
using Empregador = BrimeNo.GerenciadorRep.Bi.Entidade.Empregador;
using TipoTerminal = BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    public partial class frmMainMulti : Form
    {
        #region Métodos privados

        #region ===[ Métodos de Exclusão ]===
        /// <summary>
        /// Exclui o Rep selecionado.
        /// </summary>
        /// <returns>TRUE Deletado FALSE Caso Contrário.</returns>
        private bool ExcluirRep()
        {
            // Stays 0 if the first domain call throws, so a failure before the count is assigned
            // makes the method return false.
            int resultado = 0;

            try
            {
                TipoTerminal tipoTerminalBi = new TipoTerminal();
                // Only this call's count decides the return value; the status and AFD-table
                // removals below do not change it, so if one of them throws after this succeeds,
                // the error dialog appears and the method still returns true.
                resultado = tipoTerminalBi.ExcluirRepPorEmpregador(_repEnt);

                StatusAtualizacao statusAtuaBi = new StatusAtualizacao();
                // Removes the status rows keyed by the same RepId, after the REP itself has been
                // deleted.
                statusAtuaBi.ExluirStatusAtualizacaoNoBDByRepId(_repEnt.RepId);

                var repAfdEnt = new BrimeNo.GerenciadorRep.Bi.Entidade.RepAFD();
                // The per-REP AFD table name pads the id to four digits: RepId 7 gives AFD_0007
                // and RepId 123 gives AFD_0123; PadLeft never truncates, so RepId 12345 gives
                // AFD_12345.
                repAfdEnt.nomeTabela = "AFD_" + _repEnt.RepId.ToString().PadLeft(4, '0');

                // Static call, unlike the instance-based domain calls above; the entity it
                // receives carries only the table name.
                BrimeNo.GerenciadorRep.Bi.Dominio.RepAFD.ExcluirTabelaREPAFD(repAfdEnt);
            }
            catch (AppBrimenoException appException)
            {
                // The policy's return value is ignored here, so unlike the general handler below
                // this branch never reaches a throw statement and always goes on to the error
                // dialog.
                ExceptionPolicy.HandleException(appException, "Politica Erro Tratado");

                string titulo = Properties.Resources.errEXCLUIR;
                // The text expects InnerException to be set and to hold a mensagem entry in its
                // Data; that entry and the exception's own Message fill the two placeholders of
                // the resource string.
                string msg = string.Format(Properties.Resources.errACONTECEU_ERRO, appException.InnerException.Data["mensagem"].ToString(), appException.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                // SetarMensagem is called with the form's caption, a title, a message kind and the
                // detail just before ShowDialog is handed the shared _mensagem field; every dialog
                // in this file follows this same order.
                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);
            }
            catch (Exception ex)
            {
                // The policy decides whether the exception propagates; when it returns true the
                // bare throw below rethrows it with its original stack trace.
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                if (rethrow)
                {
                    throw;
                }

                string titulo = Properties.Resources.errEXCLUIR;
                string msg = string.Format(Properties.Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);
            }

            // A positive count means at least one REP row was removed; zero, or a handled
            // exception before the assignment, yields false.
            if (resultado > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion ===[ Fim Métodos de Exclusão ]===

        #region ===[ Métodos de Consulta ]===
        /// <summary>
        /// Verificar se tem pelomenos 1 Rep Cadastrado
        /// </summary>
        /// <returns></returns>
        private bool VerificarPelosMenosUmRepCadastrado()
        {
            int resultado = 0;

            try
            {
                TipoTerminal tipoTerminalBi = new TipoTerminal();
                // The domain call returns a count, and any value above zero means at least one REP
                // is registered.
                resultado = tipoTerminalBi.VerificarPelosMenosUmRepCadastrado();
            }
            catch (AppBrimenoException appException)
            {
                ExceptionPolicy.HandleException(appException, "Politica Erro Tratado");

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_ERRO, appException.InnerException.Data["mensagem"].ToString(), appException.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);

                // Unlike ExcluirRep, the handlers return false at once, so a query failure never
                // reaches the no-REP warning further down.
                return false;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                if (rethrow)
                {
                    throw;
                }

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }

            if (resultado > 0)
            {
                return true;
            }
            else
            {
                // A zero count is a normal outcome: a warning dialog asks the user to register a
                // REP and false is returned, so callers can stop on false without showing another
                // message.
                string msg = Properties.Resources.msgAVISO_CADASTRAR_REP;
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }
        }

        /// <summary>
        /// Verificar se tem pelomenos 1 Rep Bio Cadastrado
        /// </summary>
        /// <returns></returns>
        private bool VerificarPelosMenosUmRepBioCadastrado()
        {
            int resultado = 0;

            try
            {
                TipoTerminal tipoTerminalBi = new TipoTerminal();
                // Same flow as VerificarPelosMenosUmRepCadastrado, but counting Bio REPs and
                // warning with the BIO resource text when there are none.
                resultado = tipoTerminalBi.VerificarPelosMenosUmRepBioCadastrado();
            }
            catch (AppBrimenoException appException)
            {
                ExceptionPolicy.HandleException(appException, "Politica Erro Tratado");

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_ERRO, appException.InnerException.Data["mensagem"].ToString(), appException.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                if (rethrow)
                {
                    throw;
                }

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }

            if (resultado > 0)
            {
                return true;
            }
            else
            {
                string msg = Properties.Resources.msgAVISO_CADASTRAR_REP_BIO;
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }
        }

        /// <summary>
        /// Counts REPs for the employer in _empregadorId, so SetarEmpregadorComAssociados must have
        /// run first; a zero count reuses the same warning text as the check without an employer
        /// filter.
        /// </summary>
        private bool VerificarPelosMenosUmRepCadastradoPorEmpregador()
        {
            int resultado = 0;

            try
            {
                TipoTerminal tipoTerminalBi = new TipoTerminal();
                resultado = tipoTerminalBi.VerificarPelosMenosUmRepCadastradoPorEmpregador(_empregadorId);
            }
            catch (AppBrimenoException appException)
            {
                ExceptionPolicy.HandleException(appException, "Politica Erro Tratado");

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_ERRO, appException.InnerException.Data["mensagem"].ToString(), appException.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                // Same rethrow rule as the other general handlers: only a true result from the
                // policy lets the exception leave this method.
                if (rethrow) { throw; }

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }

            if (resultado > 0)
            {
                return true;
            }
            else
            {
                string msg = Properties.Resources.msgAVISO_CADASTRAR_REP;
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }
        }

        /// <summary>
        /// Plus counterpart of the per-employer check, also scoped by _empregadorId, warning with
        /// the PLUS resource text when none exist.
        /// </summary>
        private bool VerificarPelosMenosUmRepPlusCadastradoPorEmpregador()
        {
            int resultado = 0;

            try
            {
                TipoTerminal tipoTerminalBi = new TipoTerminal();
                resultado = tipoTerminalBi.VerificarPelosMenosUmRepPlusCadastradoPorEmpregador(_empregadorId);
            }
            catch (AppBrimenoException appException)
            {
                ExceptionPolicy.HandleException(appException, "Politica Erro Tratado");

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_ERRO, appException.InnerException.Data["mensagem"].ToString(), appException.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                if (rethrow) { throw; }

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }

            if (resultado > 0)
            {
                return true;
            }
            else
            {
                string msg = Properties.Resources.msgAVISO_CADASTRAR_REP_PLUS;
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                fMsg.ShowDialog(_mensagem, this);

                return false;
            }
        }

        /// <summary>
        /// Atualiza os dados do grid de arquivos de Bilhetes
        /// </summary>
        private void AtualizarListaArquivo()
        {
            try
            {
                BrimeNo.GerenciadorRep.Bi.Dominio.ArquivoBilhete arquivoBilheteBi = new BrimeNo.GerenciadorRep.Bi.Dominio.ArquivoBilhete();
                // Replaces _listaArquivo with the AFD files of the current employer; on a handled
                // error the assignment never happens, so the previous list stays in place.
                _listaArquivo = arquivoBilheteBi.PesquisarArquivoAFDPorEmpregador(_empregadorId);
            }
            catch (AppBrimenoException appException)
            {
                ExceptionPolicy.HandleException(appException, "Politica Erro Tratado");
                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_ERRO, appException.InnerException.Data["mensagem"].ToString(), appException.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                if (rethrow) { throw; }

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();
                
                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);
            }
        }

        /// <summary>
        /// Exclui o arquivo AFD
        /// </summary>
        /// <returns>TRUE Deletado FALSE Caso Contrário</returns>
        private bool ExcluirArquivo()
        {
            int resultado = 0;

            try
            {
                BrimeNo.GerenciadorRep.Bi.Dominio.ArquivoBilhete arquivoBilheteBi = new BrimeNo.GerenciadorRep.Bi.Dominio.ArquivoBilhete();
                // Deletes the file described by _arquivoEnt, which the caller must set beforehand;
                // the returned count becomes the result below.
                resultado = arquivoBilheteBi.ExcluirArquivoAFDPorEmpregador(_arquivoEnt);
            }
            catch (AppBrimenoException appException)
            {
                ExceptionPolicy.HandleException(appException, "Politica Erro Tratado");

                string titulo = Properties.Resources.errEXCLUIR;
                string msg = string.Format(Properties.Resources.errACONTECEU_ERRO, appException.InnerException.Data["mensagem"].ToString(), appException.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                if (rethrow) { throw; }

                string titulo = Properties.Resources.errEXCLUIR;
                string msg = string.Format(Properties.Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);
            }

            // Any count above zero means the file was deleted; zero or a handled exception gives
            // false.
            if (resultado > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Verifica se o usuário tem permissão
        /// </summary>
        /// <param name="permissao">Privilégio</param>
        /// <returns>true Sim false não</returns>
        private bool TemPrivilegio(byte permissao)
        {
            // Starts at 0 so that a failed principal lookup leaves no bit set and every permission
            // test below fails.
            long privilegiosCadastro = 0;
            try
            {
                // The cast throws if the thread principal is not a Principal, and reading the
                // property throws if no principal is set; both land in the catch with the mask
                // still 0.
                Principal tp_user = (Principal)(System.Threading.Thread.CurrentPrincipal);
                privilegiosCadastro = tp_user.PrivilegiosCadastro;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                if (rethrow) { throw; }

                string titulo = Properties.Resources.errCONSULTAR;
                // Uses the UI error resource with a single placeholder for the exception message.
                string msg = string.Format(Properties.Resources.errACONTECEU_ERRO_UI, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);
            }

           

            // Tests a single bit: permissao 3 gives mask 8, and a mask of 13 (binary 1101) passes
            // because 13 & 8 is 8, while permissao 1 gives mask 2 and fails because 13 & 2 is 0.
            // Only values 0 to 62 map to a bit inside a long.
            if ((privilegiosCadastro & (long)System.Math.Pow(2, permissao)) != System.Math.Pow(2, permissao))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Without an operator (_temOperador false) deletion is allowed without reading the
        /// principal; otherwise the privilege bit decides, and a refusal shows the delete-specific
        /// warning before returning false.
        /// </summary>
        private bool GerenciarPrivilegioExcluir(byte privilegio)
        {
            bool temPermicao = false;

            if (_temOperador)
            {
                if (TemPrivilegio(privilegio))
                {
                    temPermicao = true;
                }
                else
                {
                    string msg = Properties.Resources.msgNAO_TEM_PRIVILEGIO_EXCLUIR;
                    frmMensagem fMsg = new frmMensagem();
                    SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                    fMsg.ShowDialog(_mensagem, this);
                }
            }
            else
            {
                // No operator mode grants the permission outright, so TemPrivilegio is never
                // called on this path.
                temPermicao = true;
            }

            return temPermicao;
        }

        /// <summary>
        /// Same gate as GerenciarPrivilegioExcluir, differing only in the edit-specific refusal
        /// message.
        /// </summary>
        private bool GerenciarPrivilegioEditar(byte privilegio)
        {
            bool temPermicao = false;

            if (_temOperador)
            {
                if (TemPrivilegio(privilegio))
                {
                    temPermicao = true;
                }
                else
                {
                    string msg = Properties.Resources.msgNAO_TEM_PRIVILEGIO_EDITAR;
                    frmMensagem fMsg = new frmMensagem();
                    SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                    fMsg.ShowDialog(_mensagem, this);
                }
            }
            else
            {
                temPermicao = true;
            }

            return temPermicao;
        }

        /// <summary>
        /// Same gate for menu items, with the menu-specific refusal message.
        /// </summary>
        private bool GerenciarPrivilegioAcessoMenu(byte privilegio)
        {
            bool temPermicao = false;

            if (_temOperador)
            {
                if (TemPrivilegio(privilegio))
                {
                    temPermicao = true;
                }
                else
                {
                    string msg = Properties.Resources.msgNAO_TEM_PRIVILEGIO_ITEM_MENU;
                    frmMensagem fMsg = new frmMensagem();
                    SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                    fMsg.ShowDialog(_mensagem, this);
                }
            }
            else
            {
                temPermicao = true;
            }

            return temPermicao;
        }

        /// <summary>
        /// Same gate for inclusion, with the include-specific refusal message.
        /// </summary>
        private bool GerenciarPrivilegioIncluir(byte privilegio)
        {
            bool temPermicao = false;

            if (_temOperador)
            {
                if (TemPrivilegio(privilegio))
                {
                    temPermicao = true;
                }
                else
                {
                    string msg = Properties.Resources.msgNAO_TEM_PRIVILEGIO_INCLUIR;
                    frmMensagem fMsg = new frmMensagem();
                    SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                    fMsg.ShowDialog(_mensagem, this);
                }
            }
            else
            {
                temPermicao = true;
            }

            return temPermicao;
        }

        /// <summary>
        /// Same gate for communication, but mostrarMensagem false makes a refusal silent, so the
        /// caller receives false with no dialog.
        /// </summary>
        private bool GerenciarPrivilegioComunicacao(byte privilegio, bool mostrarMensagem)
        {
            bool temPermicao = false;

            if (_temOperador)
            {
                if (TemPrivilegio(privilegio))
                {
                    temPermicao = true;
                }
                else
                {
                    if (mostrarMensagem)
                    {
                        string msg = Properties.Resources.msgNAO_TEM_PRIVILEGIO_COMUNICACAO;
                        frmMensagem fMsg = new frmMensagem();
                        SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                        fMsg.ShowDialog(_mensagem, this);
                    }
                }
            }
            else
            {
                temPermicao = true;
            }

            return temPermicao;
        }

        private void SetarEmpregadorComAssociados(Empregador empregadorEnt)
        {
            // Set first because AtualizarListaArquivo and the per-employer checks read
            // _empregadorId, and all the refresh calls below run after it.
            _empregadorId = empregadorEnt.EmpregadorId;
            lblEmpregador.Text = empregadorEnt.EmpregadorDesc;
            lblTxtRazaoSocial.Text = empregadorEnt.RazaoSocial;
            lblTxtCei.Text = empregadorEnt.Cei;

            // isCnpj picks both the caption and the value under it: the CNPJ caption with Cnpj,
            // otherwise the CPF caption with Cpf.
            if (empregadorEnt.isCnpj)
            {
                lblCnpj.Text = Properties.Resources.msgCNPG;
                lblTxtCnpj.Text = empregadorEnt.Cnpj;
            }
            else
            {
                lblCnpj.Text = Properties.Resources.msgCPF;
                lblTxtCnpj.Text = empregadorEnt.Cpf;
            }

            // Reloads listaEmpregado before the count and the grid below read it.
            AtualizarEmpregado();

            // When the reload leaves listaEmpregado null, QtdEmpregadosGrid keeps its previous
            // value and the count label shows that older number.
            if (listaEmpregado != null)
            {
                QtdEmpregadosGrid = listaEmpregado.Count;
            }

            PreencherGridEmpregados();

            //Atualiza listagem dos Reps deste Empregador
            AtualizarListaRep();
            // PreencherGridRep binds _listaRep, refreshed just above, and already reloads the file
            // list when that list is not null, so the explicit AtualizarListaArquivo call after it
            // fetches the same list again and its result is what remains in _listaArquivo.
            PreencherGridRep();

            /////////Atualiza listagem dos Arquivos deste Empregador
            AtualizarListaArquivo();

            ////////Atualizar Status dos Empregados
            AtualizarListaStatusEmpregado();
            
        }

        private bool NaoExisteEmpregadorCadastrado(AssociadoEmpregador associadosEmpregador)
        {
            // Returns true only when the employer combo is empty, after showing a warning; callers
            // treat true as the signal to abort.
            bool naoExiste = false;
            string msg = "";

            if (cboMainEmpregador.Items.Count == 0)
            {
                // Each AssociadoEmpregador value selects the warning for the screen that needs an
                // employer; any other value leaves msg as initialized, and the dialog is still
                // shown.
                switch (associadosEmpregador)
                {
                    case AssociadoEmpregador.empregados:
                        msg = Properties.Resources.msgCADASTRAR_PELOS_MENOS_UM_EMPREGADOR;
                        break;

                    case AssociadoEmpregador.rep:
                        msg = Properties.Resources.msgCADASTRAR_PELOS_MENOS_UM_EMPREGADOR_BIS;
                        break;

                    case AssociadoEmpregador.arquivo:
                        msg = Properties.Resources.msgCADASTRAR_PELOS_MENOS_UM_EMPREGADOR_TRIS;
                        break;

                    case AssociadoEmpregador.grupoRep:
                        msg = Properties.Resources.msgCADASTRAR_PELOS_MENOS_UM_EMPREGADOR_GRUPO;
                        break;

                    case AssociadoEmpregador.grupoRepXempregado:
                        msg = Properties.Resources.msgCADASTRAR_PELOS_MENOS_UM_EMPREGADOR_GRUPOxEMP;
                        break;

                    default:
                        break;
                }

                frmMensagem fMsg = new frmMensagem();
                SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                fMsg.ShowDialog(_mensagem, this);

                naoExiste = true;
            }

            return naoExiste;
        }

        private bool NaoExisteGrupoCadastrado(int empregadorId)
        {
            // No try/catch here, so a failure in the group lookup propagates to the caller, and a
            // null list would throw at Count.
            var listagrupoRep = GrupoRepBI.PesquisarGrupoPorEmpregador(empregadorId);

            // Zero groups for the employer shows the register-a-group warning and returns true,
            // meaning the caller should not continue.
            if (listagrupoRep.Count == 0)
            {
                string msg = Properties.Resources.msgCADASTRAR_PELOS_MENOS_UM_GRUPO_REP;
                frmMensagem fMsg = new frmMensagem();
                SetarMensagem(Text, msg, TipoMensagem.Aviso, null);
                fMsg.ShowDialog(_mensagem, this);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Método que limpa os dados do empregador:
        /// </summary>
        private void LimparTodosDadosEmpregador()
        {
            // Clears only the value labels; the caption in lblCnpj and _empregadorId keep their
            // current values.
            lblTxtRazaoSocial.Text = "";
            lblEmpregador.Text = "";
            lblTxtCei.Text = "";
            lblTxtCnpj.Text = "";
        }

        /// <summary>
        /// Obtém o usuario selecionado na lista de usuarios
        /// </summary>
        /// <param name="linha">A linha do grid</param>
        private void SetarEmpregado(int linha)
        {
            // -1 is used when column 0 holds DBNull, and the loop then matches only an employee
            // whose id is -1.
            int matricula = -1;

            if (dgvListaAcesso.Rows[linha].Cells[0].Value != DBNull.Value)
            {
                matricula = (int)dgvListaAcesso.Rows[linha].Cells[0].Value;
            }

            // Linear search through listaEmpregado by id; with no match _empregadoEnt keeps what
            // it held before, and AvisarExclusaoEmpregado would then name that earlier employee.
            foreach (Empregado item in listaEmpregado)
            {
                if (item.EmpregadoId == matricula)
                {
                    _empregadoEnt = item;
                    // Stamps the current employer on the entity held in _empregadoEnt before later
                    // flows such as AvisarExclusaoEmpregado use it.
                    _empregadoEnt.EmpregadorId = _empregadorId;
                    break;
                }
            }
        }

        /// <summary>
        /// Preencher Grid com a lista de Empregados
        /// </summary>
        private void PreencherGridEmpregados()
        {
            try
            {
                // Built from QtdEmpregadosGrid as set by SetarEmpregadorComAssociados; it is not
                // recomputed from listaEmpregado here.
                lblTotUsuarios.Text = QtdEmpregadosGrid + " usuários na base de dados.";

                // Turning off column generation keeps the designer-defined columns, whose indices
                // the width code below depends on.
                dgvListaAcesso.AutoGenerateColumns = false;
                dgvListaAcesso.DataSource = listaEmpregado;
                

                // Column layout is applied only while an employer is selected in the combo.
                if (this.cboMainEmpregador.SelectedItem != null)
                {
                    BrimeNo.GerenciadorRep.Bi.Dominio.RepBase repBaseBi = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();
                    SortableBindingList<BrimeNo.GerenciadorRep.Bi.Entidade.RepBase> listaReps = repBaseBi.PesquisarRepsNaoPlusPorEmpregador(((Empregador)cboMainEmpregador.SelectedItem).EmpregadorId);
                    SortableBindingList<BrimeNo.GerenciadorRep.Bi.Entidade.RepBase> listaRepsPlus = repBaseBi.PesquisarRepsPlusPorEmpregador(((Empregador)cboMainEmpregador.SelectedItem).EmpregadorId);

                    // Widths are fractions of the grid's current width: at 1000 pixels column 1
                    // gets 200, column 2 gets 130, columns 3 and 4 get 140 each and columns 6 and
                    // 7 get 160 each, 930 in all; column 0 is not resized.
                    dgvListaAcesso.Columns[1].Width = (int)(dgvListaAcesso.Width * 0.2);
                    dgvListaAcesso.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    dgvListaAcesso.Columns[2].Width = (int)(dgvListaAcesso.Width * 0.13);
                    dgvListaAcesso.Columns[2].Visible = true;
                    dgvListaAcesso.Columns[3].Visible = true;
                    dgvListaAcesso.Columns[4].Visible = true;
                    dgvListaAcesso.Columns[3].Width = (int)(dgvListaAcesso.Width * 0.14);
                    dgvListaAcesso.Columns[4].Width = (int)(dgvListaAcesso.Width * 0.14);
                    // Column 5 is hidden; this block indexes up to column 7, and a grid with fewer
                    // columns would throw into the catch below.
                    dgvListaAcesso.Columns[5].Visible = false;

                    
                    dgvListaAcesso.Columns[6].Width = (int)(dgvListaAcesso.Width * 0.16);
                    dgvListaAcesso.Columns[7].Width = (int)(dgvListaAcesso.Width * 0.16);
                }

            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                if (rethrow)
                {
                    throw;
                }

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);
            }

        }

        /// <summary>
        /// Exibir mensagem para o usuário confirmar se deseja excluir o empregado
        /// </summary>
        private void AvisarExclusaoEmpregado()
        {
            frmMensagem fMsg = new frmMensagem();
            // Reads _empregadoEnt, so SetarEmpregado must have selected an employee first.
            string msg = string.Format(Properties.Resources.msgAVISO_EXCLUIR_USUARIO, _empregadoEnt.Nome);
            SetarMensagem(Text, msg, TipoMensagem.Confirmacao, null);
            // Only a Yes result proceeds; any other dialog result leaves data and grid untouched.
            DialogResult result = fMsg.ShowDialog(_mensagem, this);

            if (result.Equals(DialogResult.Yes))
            {
                ///Mostra a tela com o form antes de fazer a exclusão
                this.Update();

                // On success the completion dialog is shown before the reload, then the employee
                // list and grid are refreshed and MultiGerenciadorBI is told to refresh the main
                // screen; a false result shows nothing here.
                if (ExcluirEmpregado())
                {
                    msg = Properties.Resources.msgAVISO_EXCLUSAO_REALIZADA;
                    fMsg = new frmMensagem();
                    SetarMensagem(Text, msg, TipoMensagem.Concluido, null);
                    fMsg.ShowDialog(_mensagem, this);
                    AtualizarEmpregado();
                    PreencherGridEmpregados();

                    MultiGerenciadorBI.AtualizaEmpregado(); ////Atualiza a tela principal
                }
            }
        }

        private void PreencherGridRep()
        {
            try
            {
                // Count is never negative, so this acts as a null check alone; an empty list still
                // binds and still triggers the file refresh.
                if (_listaRep != null && _listaRep.Count >= 0)
                {
                    dgvRep.AutoGenerateColumns = false;
                    dgvRep.DataSource = _listaRep;

                    AtualizarListaArquivo();
                }

                // The REP combo is cleared even when _listaRep is null, so it never keeps REPs
                // from a previous list.
                cboRep.Items.Clear();

                if (_listaRep != null)
                {
                    foreach (BrimeNo.GerenciadorRep.Bi.Entidade.RepBase rep in _listaRep)
                    {
                        cboRep.Items.Add(rep);
                    }
                }

                if (cboRep.Items.Count > 0)
                {
                    // Moving from no selection to index 0 raises the combo's SelectedIndexChanged
                    // event, as in any WinForms ComboBox; an empty list leaves no selection.
                    cboRep.SelectedIndex = 0;
                }
           }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");

                if (rethrow) { throw;}

                string titulo = Properties.Resources.errCONSULTAR;
                string msg = string.Format(Properties.Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem fMsg = new frmMensagem();

                SetarMensagem(Text, titulo, TipoMensagem.Erro, msg);
                fMsg.ShowDialog(_mensagem, this);
            }
        }

        /// <summary>
        /// Obtém o REP selecionado na lista de REPs
        /// </summary>
        /// <param name="linha">A linha do grid</param>
        private void SetarRep(int linha)
        {
            // Same lookup as SetarEmpregado but over dgvRep and _listaRep; it sets _repEnt, which
            // ExcluirRep reads, and with no match the previous _repEnt stays.
            int matricula = -1;

            if (dgvRep.Rows[linha].Cells[0].Value != DBNull.Value)
            {
                matricula = (int)dgvRep.Rows[linha].Cells[0].Value;
            }

            foreach (BrimeNo.GerenciadorRep.Bi.Entidade.RepBase item in _listaRep)
            {
                if (item.RepId == matricula)
                {
                    _repEnt = item;
                    // Attaches the current employer, since ExcluirRep passes _repEnt to the
                    // per-employer delete call.
                    _repEnt.EmpregadorId = _empregadorId;
                    break;
                }
            }
        }
        #endregion ===[ Fim Métodos de Consulta ]===

        #endregion ===[ Fim Métodos privados ]===
    }
}
