/*
 * Handles device delete, insert and update messages. Each message runs on its own
 * above-normal-priority thread, which calls Recebeu on the message number, writes employer, REP,
 * configuration, reader and group records through the domain classes, and then calls Processou.
 * Insert and update share CarregarRep, which builds the employer and REP entity from the device
 * through MontaRepComEmpregador and ExtrairPropriedadesExtensiveis. They then take AtualizarRep or
 * the pair of InserirRep calls, depending on whether a stored RepId exists, and end with
 * FinalizarCadastroRep. An exception in any device stops that message's loop and is logged, so
 * Processou is not reached. Two static events with synchronized accessors let other code answer
 * REP update and dictionary requests.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using Tallania.Entidades;
using Tallania.Evento;
using BrimeNo.IxvaTix;
using BrimeNo.CallaRa;
using BrimeNo.IxvaTix.Properties;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ferramentas;
using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;


namespace BrimeNo.MeldaLix
{
	public class SeniorRep
	{
		/// <summary>
		/// Backing delegate for AtualizaTerminoNotificacoes; SolicitarAtualizacaoRep invokes it
		/// directly.
		/// </summary>
		private static EventHandler<NotificarSeniorEventArgs> SolReceberListaEmpregados;

		/// <summary>
		/// Backing delegate for SolicitaRepDicionario; SolicitaRepDicMaquina invokes it and reads
		/// the answer back from the event args.
		/// </summary>
		private static EventHandler<NotificarSeniorEventArgs> SolRepDicMaquina;

		/// <summary>
		/// Matches the property whose Identificacao upper-cases to "TIPO". Unlike the switch in
		/// ExtrairPropriedadesExtensiveis, it does not trim, so an identification with surrounding
		/// spaces is not matched here.
		/// </summary>
		private static Predicate<PropriedadesExtensiveis> procuraTipoAcesso=
			delegate(PropriedadesExtensiveis a)
				{
					return a.Identificacao.ToUpper() == "TIPO";
				};

		/// <summary>
		/// Synchronized accessors on a static event lock on the type, so subscriptions made from
		/// different threads cannot lose a handler during the read-modify-write of the delegate.
		/// </summary>
		public static event EventHandler<NotificarSeniorEventArgs> AtualizaTerminoNotificacoes
		{
		   [MethodImpl(MethodImplOptions.Synchronized)] add { SolReceberListaEmpregados += value; }
		   [MethodImpl(MethodImplOptions.Synchronized)] remove { SolReceberListaEmpregados -= value; }
		}

		public static event EventHandler<NotificarSeniorEventArgs> SolicitaRepDicionario
		{
		   [MethodImpl(MethodImplOptions.Synchronized)] add { SolRepDicMaquina += value; }
		   [MethodImpl(MethodImplOptions.Synchronized)] remove { SolRepDicMaquina -= value; }
		}		
		
		/// <summary>
		/// Returns as soon as the thread starts. The catch only covers creating or starting the
		/// thread; failures inside ExcluirDispositivo are logged on the worker thread.
		/// </summary>
		public void TratarExcluirDispositivoM05_33(ExcluirDispositivo e)
		{
			try
			{		
				Thread th = new Thread(new ParameterizedThreadStart(ExcluirDispositivo));
				th.Priority = ThreadPriority.AboveNormal;
				th.Start(e);				
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_EXCLUIR_DISPOSITIVO + erro.Message);
			}		
		}

		/// <summary>
		/// The message is marked received before the loop and processed only after every id
		/// succeeds. Each id is deactivated, announced through RaiseDesativarRep and logged, and a
		/// failure on one id skips the rest and Processou.
		/// </summary>
		private void ExcluirDispositivo(Object objeto)
		{
			ExcluirDispositivo excluirDispositivo = (ExcluirDispositivo)objeto;
			try
			{
				GerenciadorMeldaLix.getInstance().Recebeu(excluirDispositivo.NumeroMensagem);
				foreach (int deveciId in excluirDispositivo.Dispositivos)
				{
					GerenciadorRep.Bi.Dominio.RepBase repBageDa = new GerenciadorRep.Bi.Dominio.RepBase();
					repBageDa.DesativarRepSenior(deveciId);
					// Looks the REP up again by its external id to get the internal RepId that the
					// event carries.
					GerenciadorMeldaLix.getInstance().EventoSenior.RaiseDesativarRep(new GerenciadorRep.Bi.Dominio.RepBase().PesquisarRepPorIDSenior(deveciId).RepId);
					SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_EXCLUIR_DISPOSITIVO + deveciId.ToString());
				}

				GerenciadorMeldaLix.getInstance().Processou(excluirDispositivo.NumeroMensagem);
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_EXCLUIR_DISPOSITIVO + erro.Message);
			}

		}

		/// <summary>
		/// Same thread pattern as the delete handler; DispositivoInserir does the work and logs its
		/// own failures.
		/// </summary>
		public void TratarInserirDispositivoR00_04(InserirDispositivo e)
		{
			try
			{
				Thread th = new Thread(new ParameterizedThreadStart(DispositivoInserir));
				th.Priority = ThreadPriority.AboveNormal;
				th.Start(e);
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_INSERIR_DISPOSITIVO + erro.Message);
			}			
		}


		/// <summary>
		/// Unlike DispositivoAtualizar, this path sets Conectado, deactivates REPs missing from the
		/// list, skips devices with no CPF or CNPJ, and stores reader rows. After the loop it
		/// restarts the REPs. IniciarReps and RecebeuEquipamentos run only when the whole list was
		/// processed without an exception.
		/// </summary>
		private void DispositivoInserir(Object objeto)
		{
			try
			{	
				InserirDispositivo inserirDispositivo = (InserirDispositivo)objeto;
				GerenciadorMeldaLix.getInstance().Recebeu(inserirDispositivo.NumeroMensagem);
				GerenciadorMeldaLix.getInstance().Conectado = true;
				// Runs before the loop so that only REPs named in this message stay active. An
				// empty device list builds an empty id string, and nothing is deactivated.
				DesativarRepsNaoRecebidosSenior(inserirDispositivo.ListaDispositivos);

				ConfigSenior configSenior = new ConfigSenior();
				CallaRa.CallaRa callaRa = new CallaRa.CallaRa();
				// The configuration is read once and shared by every device in the message.
				configSenior = callaRa.PesquisarConfiguracoes();

				foreach (DispositivoGerenciador dispositivo in inserirDispositivo.ListaDispositivos)
				{
					RepBase entRep = new RepBase();
					GerenciadorRep.Bi.Dominio.RepBase domRep = new GerenciadorRep.Bi.Dominio.RepBase();
					// A device with both Cpf and Cnpj empty is logged and skipped. Otherwise
					// MontaRepComEmpregador would pass an empty string to Convert.ToUInt64, which
					// throws FormatException and would abort the rest of the list.
					if (dispositivo.Empresa.Cpf.Equals("") && dispositivo.Empresa.Cnpj.Equals(""))
					{
						SeniorLogs.getInstance().GravarLog("FALHA AO INSERIR DISPOSITIVO: DADOS DE EMPREGADOS NÃO FORAM RECEBIDOS. VERIFIQUE A EMPRESA E FILIAL CONFIGURADAS PARA ESTE DISPOSITIVO NO SISTEMA SENIOR.", dispositivo.DeveciId);
						continue;
					}

					// CarregarRep replaces both objects. The branch treats a nonzero domRep.RepId
					// as a REP already stored under this DeveciId.
					CarregarRep(dispositivo, out entRep, out domRep);
					if (domRep.RepId != 0)
						AtualizarRep(configSenior, dispositivo, entRep, domRep);
					else
					{
						// The status fields are set before the row is written, so a new REP starts
						// online with no template sent. Configuration is inserted only when the
						// row insert reports a positive count.
						IniciarEstatusRep(entRep);
						if (InserirRep(entRep))
							InserirRep(configSenior, dispositivo, entRep, domRep);
					}

					// Every DispositivoLeitor child is stored with the REP's internal id, the
					// parent's DeveciId as LeitorSeniorId and its own DeveciId as LeitorId. This
					// happens for both new and existing REPs, and other child types are skipped.
					GerenciadorRep.Bi.Dominio.LeitorDispositivo leitorDa = new GerenciadorRep.Bi.Dominio.LeitorDispositivo();
					foreach (Dispositivo dispLeitor in dispositivo.DispositivoFilho)
					{
						if (dispLeitor is DispositivoLeitor)
						{
							DispositivoLeitor leitor = (DispositivoLeitor)dispLeitor;
							BrimeNo.GerenciadorRep.Bi.Entidade.LeitorDispositivo leitorEnt = new GerenciadorRep.Bi.Entidade.LeitorDispositivo();
							leitorEnt.Descricao = dispLeitor.Descricao;
							leitorEnt.IdTecnologiaBio = (int)leitor.Tecnologia;
							leitorEnt.RepId = entRep.RepId;
							leitorEnt.LeitorSeniorId = dispositivo.DeveciId;
							leitorEnt.LeitorId = leitor.DeveciId	;

							leitorDa.InserirLeitorDispositivo(leitorEnt);
						}
					}
					// Runs for every device that was not skipped, even when the insert or update
					// above reported no rows.
					FinalizarCadastroRep(dispositivo, entRep);
				}

				// Processou is reached only after all devices are handled; the REPs are restarted
				// afterwards so they pick up the records just written.
				GerenciadorMeldaLix.getInstance().Processou(inserirDispositivo.NumeroMensagem);
				MeldaLix.getInstance().IniciarReps();
				GerenciadorMeldaLix.getInstance().RecebeuEquipamentos = true;
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_INSERIR_DISPOSITIVO + " - " + erro.Message);
			}
		}

		/// <summary>
		/// Clears Sincronizado for the REP, writes the daylight-saving window under
		/// entRep.ConfiguracaoId, then creates or updates the REP group. GravarHorarioVerao and
		/// GravarGrupoRep catch their own exceptions, so a failure in either does not stop the
		/// message.
		/// </summary>
		private void FinalizarCadastroRep(DispositivoGerenciador dispositivo, RepBase entRep)
		{
			GerenciadorRep.Bi.Entidade.TipoTerminal entTipoTerminal = new GerenciadorRep.Bi.Entidade.TipoTerminal();
			GerenciadorRep.Bi.Dominio.TipoTerminal tipoTerminalDa = new GerenciadorRep.Bi.Dominio.TipoTerminal();
			entTipoTerminal.RepId = entRep.RepId;
			entTipoTerminal.Sincronizado = false;
			tipoTerminalDa.AtualizarRepSincronizacao(entTipoTerminal);
			GravarHorarioVerao(dispositivo, entRep);
			GravarGrupoRep(dispositivo.DeveciId);
		}

		private void InserirRep(ConfigSenior configSenior, DispositivoGerenciador dispositivo, RepBase entRep, GerenciadorRep.Bi.Dominio.RepBase domRep)
		{
			if (InserirConfiguracoes(entRep))// inseriu configurações
			{
				GerenciadorRep.Bi.Dominio.RepBase domRepAux;
				DateTime gmt = DateTime.Now;
				gmt.ToUniversalTime().AddMinutes(entRep.Gmt);				

				domRepAux = new GerenciadorRep.Bi.Dominio.RepBase (entRep.Ip, entRep.Porta,entRep.Numero, entRep.ChaveComunicacao,
										  domRep.Empregador, entRep.Local,entRep.SenhaRelogio,entRep.SenhaComunic, entRep.SenhaBio, 
											entRep.repClient, entRep.portaServidor, entRep.tempoEspera,configSenior.CpfResponsavel);
				domRepAux.TipoTerminalId = entRep.TerminalId;
				entRep.ConfiguracaoId = domRep.PesquisarUltimoIdConfiguracaoGeralSenior();
				if (SeniorTerminal.getInstance().RepPlus(entRep.TerminalId))
					InserirConfiguracoesBio(entRep);
				SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_ATUALIZAR_DISPOSITIVO + " InserirRep", dispositivo.DeveciId);
				CriarLeitorFacial(entRep, domRep);
			}
		}

		/// <summary>
		/// Resets the status fields and updates the REP row. Only when that update succeeds does it
		/// make sure exactly one configuration exists and then update it. CriarLeitorFacial runs
		/// whether or not the update succeeded.
		/// </summary>
		private void AtualizarRep(ConfigSenior configSenior, DispositivoGerenciador dispositivo, RepBase entRep, GerenciadorRep.Bi.Dominio.RepBase domRep)
		{
			IniciarEstatusRep(entRep);
			if (AtualizarRepSenior(entRep, domRep))
			{
				GerenciadorRep.Bi.Dominio.RepBase domRepAux;
				DateTime gmt = DateTime.Now;
				gmt.ToUniversalTime().AddMinutes(entRep.Gmt);
				domRepAux = new GerenciadorRep.Bi.Dominio.RepBase (entRep.Ip, entRep.Porta,entRep.Numero, entRep.ChaveComunicacao,
										  domRep.Empregador, entRep.Local,entRep.SenhaRelogio,entRep.SenhaComunic,entRep.SenhaBio, 
											entRep.repClient, entRep.portaServidor, entRep.tempoEspera, configSenior.CpfResponsavel);
				domRepAux.TipoTerminalId = entRep.TerminalId;
				// May assign a new ConfiguracaoId. AtualizarConfiguracoes and, later,
				// GravarHorarioVerao use that id.
				TratarConfiguracaoID(entRep);
				if (AtualizarConfiguracoes(entRep))
					SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_ATUALIZAR_DISPOSITIVO + " AtualizarRep", dispositivo.DeveciId);
			}

			CriarLeitorFacial(entRep, domRep);			
		}

		/// <summary>
		/// Creates the facial reader only for TerminalId 28 through 35 inclusive, and only when
		/// numeroSerieFacial is neither null nor empty.
		/// </summary>
		private static void CriarLeitorFacial(RepBase entRep, GerenciadorRep.Bi.Dominio.RepBase domRep)
		{
			if (entRep.TerminalId >= 28 && entRep.TerminalId <= 35  && 
				entRep.numeroSerieFacial != null && !entRep.numeroSerieFacial.Equals(""))
				domRep.CriarLeitorFacial(entRep);
		}

		/// <summary>
		/// MontaRepComEmpregador adds exactly one REP to the employer, so index 0 is that REP. An
		/// existing employer is updated. A new one is inserted and then searched by CNPJ or CPF
		/// with its CEI, and the id found is copied to the REP. An invalid IP throws from
		/// MontaRepComEmpregador into the caller's catch, ending the message.
		/// </summary>
		private void CarregarRep(DispositivoGerenciador dispositivo, out RepBase entRep, out GerenciadorRep.Bi.Dominio.RepBase domRep)
		{
			GerenciadorRep.Bi.Entidade.Empregador empregadorEnt = new GerenciadorRep.Bi.Entidade.Empregador();
			GerenciadorRep.Bi.Dominio.Empregador empregadorDa = new GerenciadorRep.Bi.Dominio.Empregador();
			entRep = new RepBase();
			domRep = new GerenciadorRep.Bi.Dominio.RepBase();
			empregadorEnt = MontaRepComEmpregador(dispositivo);
			entRep = empregadorEnt.ListaRep[0];

			if (empregadorEnt.EmpregadorId != 0)
			{
				empregadorDa.AtualizarEmpregador(empregadorEnt);
				SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_ATUALIZAR_DISPOSITIVO + " CarregarRep", dispositivo.DeveciId);
			}
			else
			{
				if (empregadorEnt.EmpregadorId == 0)
					empregadorDa.InserirEmpregadorSenior(empregadorEnt);
				new GerenciadorRep.Bi.Entidade.Empregador();
				if (!empregadorEnt.Cnpj.Equals(""))
					empregadorDa.PesquisarEmpregadorPorCNPJ(empregadorEnt.Cnpj,empregadorEnt.Cei);
				else
					empregadorDa.PesquisarEmpregadorPorCPF(empregadorEnt.Cpf,empregadorEnt.Cei);
				// The id is read from empregadorDa after the search above, not from empregadorEnt.
				entRep.EmpregadorId = empregadorDa.EmpregadorId;
			}
			// Fills domRep for the stored REP with this external id; the caller uses domRep.RepId
			// to choose between update and insert.
			domRep.PesquisarRepPorIDSenior(entRep.RepIdSenior);			
		}

		/// <summary>
		/// Same thread pattern as the other handlers; DispositivoAtualizar logs its own failures.
		/// </summary>
		public void TratarAtualizarDispositivoM05_33(AtualizarDispositivo e)
		{
			try
			{
				Thread th = new Thread(new ParameterizedThreadStart(DispositivoAtualizar));
				th.Priority = ThreadPriority.AboveNormal;
				th.Start(e);
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_INSERIR_DISPOSITIVO + erro.Message);
			}			
		}

		/// <summary>
		/// Same insert-or-update per device as DispositivoInserir. It does not set Conectado,
		/// deactivate missing REPs, skip devices without CPF/CNPJ, store readers, or restart REPs.
		/// </summary>
		private void DispositivoAtualizar(Object objeto)
		{
			try
			{
				AtualizarDispositivo atualizarDispositivo = (AtualizarDispositivo)objeto;
				GerenciadorMeldaLix.getInstance().Recebeu(atualizarDispositivo.NumeroMensagem);

				IxvaTix.ConfigSenior configSenior = new IxvaTix.ConfigSenior();
				CallaRa.CallaRa callaRa = new CallaRa.CallaRa();
				configSenior = callaRa.PesquisarConfiguracoes();

				foreach (DispositivoGerenciador dispositivo in atualizarDispositivo.ListaDispositivos)
				{
					RepBase entRep = new RepBase();
					GerenciadorRep.Bi.Dominio.RepBase domRep = new GerenciadorRep.Bi.Dominio.RepBase();
					CarregarRep(dispositivo, out entRep, out domRep);
					if (domRep.RepId != 0)
						AtualizarRep(configSenior, dispositivo, entRep, domRep);
					else
					{
						IniciarEstatusRep(entRep);
						if (InserirRep(entRep))
							InserirRep(configSenior, dispositivo, entRep, domRep);
					}

					FinalizarCadastroRep(dispositivo, entRep);
				}
				GerenciadorMeldaLix.getInstance().Processou(atualizarDispositivo.NumeroMensagem);
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_INSERIR_DISPOSITIVO + " - " +erro.Message);
			}
		}

		/// <summary>
		/// Returns true only when InserirRepSenior reports a positive count; zero or a negative
		/// value gives false.
		/// </summary>
		public bool InserirRep(RepBase rep)
		{
			int ret = 0;
			bool inserido = false;
			BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal geral = new BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal();
			ret = geral.InserirRepSenior(rep);
			if (ret > 0)			
				inserido = true;
			return inserido;
		}

		/// <summary>
		/// Copies the two reader configuration fields from the stored REP onto the entity, so the
		/// update writes the stored values rather than those of the freshly built entity.
		/// </summary>
		public bool AtualizarRepSenior(RepBase rep, GerenciadorRep.Bi.Dominio.RepBase repDominio)
		{
			int ret = 0;
			bool Atualizado = false;
			rep.ConfiguracaoLeitorCpf = repDominio.ConfiguracaoLeitorCpf;
			rep.ConfiguracaoLeitorDataHora = repDominio.ConfiguracaoLeitorDataHora;

			GerenciadorRep.Bi.Dominio.TipoTerminal geral = new BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal();
			ret = geral.AtualizarRepSenior(rep);
			if (ret > 0)
				Atualizado = true;
			return Atualizado;		
		}

		/// <summary>
		/// Deletes the employer's REP groups first, then loads its REPs and employees before
		/// deleting them. Cards and the employer row follow. Any exception is logged with the
		/// employer description and stops the remaining steps.
		/// </summary>
		public void ExcluirEmpregador(GerenciadorRep.Bi.Entidade.Empregador empregadorEnt)
		{
			int ret = 0;
			try
			{
				GerenciadorRep.Bi.Dominio.Empregador empregadorDa = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregador();
				GerenciadorRep.Bi.Dominio.RepBase repDa = new GerenciadorRep.Bi.Dominio.RepBase();
				GerenciadorRep.Bi.Dominio.Empregado empregadoDa = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregado();
				GerenciadorRep.Bi.Dominio.CartaoEmpregado cartaoEmpregadoDa = new BrimeNo.GerenciadorRep.Bi.Dominio.CartaoEmpregado();

				BrimeNo.GerenciadorRep.Bi.Dominio.GrupoRepBI.ExcluirGrupoRepPorEmpregador(empregadorEnt.EmpregadorId);
				SortableBindingList<GerenciadorRep.Bi.Entidade.RepBase> resultado = repDa.PesquisarRepsPorEmpregador(empregadorEnt.EmpregadorId);
				SortableBindingList<GerenciadorRep.Bi.Entidade.Empregado> resultadoEmpregado = empregadoDa.PesquisarEmpregadosPorEmpregador(empregadorEnt.EmpregadorId);				

				foreach (GerenciadorRep.Bi.Entidade.RepBase entRep in resultado)
				{
					repDa.ExcluirRepPorId(entRep.RepId, empregadorEnt.EmpregadorId);
					// The per-REP AFD table name pads the id to four digits: RepId 7 gives
					// "AFD_0007". PadLeft never truncates, so 12345 gives "AFD_12345".
					GerenciadorRep.Bi.Dominio.RepAFD.ExcluirTabelaREPAFD(new GerenciadorRep.Bi.Entidade.RepAFD() { nomeTabela = "AFD_" + entRep.RepId.ToString().PadLeft(4, '0') });
					BrimeNo.GerenciadorRep.Bi.Dominio.StatusAtualizacao statusAtualizaca = new BrimeNo.GerenciadorRep.Bi.Dominio.StatusAtualizacao();
					statusAtualizaca.ExluirStatusAtualizacaoNoBDByRepId(entRep.RepId);
				}

				empregadoDa.ExcluirListaEmpregados(resultadoEmpregado);
				cartaoEmpregadoDa.ExcluirCartoesPorEmpregador(empregadorEnt);

				ret = ret + empregadorDa.ExcluirEmpregador(empregadorEnt);
				SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_EXCLUIR_EMPRESA + empregadorEnt.EmpregadorDesc);
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_EXCLUIR_EMPRESA + empregadorEnt.EmpregadorDesc + " - " + erro.Message);
			}
		}

		/// <summary>
		/// Builds an employer holding one REP from the device data, starting from the stored REP
		/// with the same DeveciId. An empty or invalid IP is logged and thrown as an exception.
		/// </summary>
		public GerenciadorRep.Bi.Entidade.Empregador MontaRepComEmpregador(DispositivoGerenciador e)
		{
			if (e.Ip != "" && Utils.isIPValido(e.Ip))
			{
				RepBase entRep = new RepBase();
				GerenciadorRep.Bi.Entidade.Empregador entEmpregador = new GerenciadorRep.Bi.Entidade.Empregador();
				GerenciadorRep.Bi.Dominio.RepBase repDominio = new GerenciadorRep.Bi.Dominio.RepBase();
				entRep = repDominio.PesquisarRepPorIDSenior(e.DeveciId);

				entRep.Desc = RemoverCaracteresInvalidos(e.Descricao);
				entRep.Local = RemoverCaracteresInvalidos(e.Empresa.Local);
				entRep.Gmt = (int)e.Gmt;
				entRep.Ip = e.Ip;
				entRep.InicioHorarioVerao = e.InicioHorarioVerao;
				entRep.FimHorarioVerao = e.FimHorarioVerao;
				entRep.Ativo = true;

				// StatusEnviado is cleared only when the stored Online value differs from Online,
				// so a REP that was already online keeps its sent flag.
				if (entRep.Online != Convert.ToByte(TipoEventoSenior.Online))
					entRep.StatusEnviado = false;

				entRep.Online = Convert.ToByte(TipoEventoSenior.Online);

				GerenciadorRep.Bi.Dominio.Empregador empregadorDa = new GerenciadorRep.Bi.Dominio.Empregador();
				ExtrairPropriedadesExtensiveis(e, entRep);
				entEmpregador.ListaRep.Add(entRep);

				// A CAEPF of 14 digits replaces the CEI on both the employer and the device
				// company, so the search below uses it. Otherwise the CEI is zero-padded to 12
				// characters, so "123" becomes "000000000123".
				if (validarCAEPF(entRep.CAEPF))
				{
					entEmpregador.Cei = entRep.CAEPF;
					e.Empresa.Cei = entRep.CAEPF;
				}
				else
					entEmpregador.Cei = e.Empresa.Cei.PadLeft(12, '0'); 

				// Convert.ToUInt64 drops leading zeros and the custom format restores them. CPF
				// "01234567890" becomes 1234567890 and then "012.345.678-90". CNPJ
				// "12345678000190" becomes "12.345.678/0001-90". Non-digit text throws
				// FormatException.
				if (e.Empresa.Cnpj.Equals(""))
					empregadorDa.PesquisarEmpregadorPorCPF(Convert.ToUInt64(e.Empresa.Cpf).ToString(@"000\.000\.000\-00"), e.Empresa.Cei.PadLeft(12, '0'));
				else
					empregadorDa.PesquisarEmpregadorPorCNPJ(Convert.ToUInt64(e.Empresa.Cnpj).ToString(@"00\.000\.000\/0000\-00"), e.Empresa.Cei.PadLeft(12, '0'));

				// Defaults for the passwords and the port. The second property pass replaces them
				// when the device sends its own values.
				entRep.SenhaBio = "123456";
				entRep.SenhaComunic = "123456";
				entRep.SenhaRelogio = "123456";
				entRep.Porta = Convert.ToInt32(51000);

				// Network defaults are written only for a REP with no stored row, so an existing
				// REP keeps its saved network settings.
				if (entRep.RepId == 0)
				{
					entRep.FormatoCartaoId = 0;
					entRep.FormatoCartaoProxId = 0;
					entRep.portaServidor = 61000;
					entRep.ipServidor = "192.168.0.1";		
					entRep.Gateway = "10.0.0.7";
					entRep.intervaloConexao = 5;
					entRep.mascaraRede = "255.0.0.0";
				}

				entRep.RepIdSenior = e.DeveciId;
				// Id of the first reader child, or 0 when the device has none.
				entRep.RepIdLeitoraSenior = BuscarLeitor(e);
				entRep.InicioHorarioVerao = e.InicioHorarioVerao;
				entRep.FimHorarioVerao = e.FimHorarioVerao;
				entRep.EmpregadorId = empregadorDa.EmpregadorId;

				if (!e.Empresa.Cnpj.Equals(""))
					entEmpregador.Cnpj = Convert.ToUInt64(e.Empresa.Cnpj).ToString(@"00\.000\.000\/0000\-00");
				else
					entEmpregador.Cpf = Convert.ToUInt64(e.Empresa.Cpf).ToString(@"000\.000\.000\-00");

				entEmpregador.EmpregadorDesc = RemoverCaracteresInvalidos(e.Empresa.RazaoSocial);
				entEmpregador.RazaoSocial = RemoverCaracteresInvalidos(e.Empresa.RazaoSocial);
				entEmpregador.Local = RemoverCaracteresInvalidos(e.Empresa.Local);
				entEmpregador.isCnpj = entEmpregador.Cnpj.Equals("") ? false : true;
				entEmpregador.EmpregadorId = empregadorDa.EmpregadorId;
				entRep.NsrInicial = 0;

				entRep.TipoConexaoDNS = 0;
				entRep.DNS = "";
				entRep.FormatoCartaoId = 0;
				entRep.FormatoCartaoProxId = 0;
				entRep.NomeRep = "";
				entRep.TecnologiaBiometrica = 0;
				// Default type, replaced by the TIPO property in the second pass when one is
				// present.
				entRep.TerminalId = 19;
				entRep.ChaveComunicacao = "**AUTENTICACAO**";

				entRep.DuplaVerificacao = false;
				ExtrairPropriedadesExtensiveis(e, entRep);

				// Reader children with Tecnologia 4 set TecnologiaBiometrica from TecnologiaBio.
				// Those with Tecnologia 2 or 3 set TecnologiaCartaoProx to that value. When
				// several readers match, the last one wins.
				for (int i = 0; i < e.DispositivoFilho.Count; i++)
				{
					if (e.DispositivoFilho[i] is DispositivoLeitor)
					{
						if (Convert.ToInt32((((DispositivoLeitor)e.DispositivoFilho[i]).Tecnologia)) == 4)
						{
							entRep.TecnologiaBiometrica = Convert.ToInt32(((DispositivoLeitor)e.DispositivoFilho[i]).TecnologiaBio);
						}
						else if (Convert.ToInt32((((DispositivoLeitor)e.DispositivoFilho[i]).Tecnologia)) == 2 || Convert.ToInt32((((DispositivoLeitor)e.DispositivoFilho[i]).Tecnologia)) == 3)
						{
							entRep.TecnologiaCartaoProx = Convert.ToInt32(((DispositivoLeitor)e.DispositivoFilho[i]).Tecnologia);
						}
					}
				}
				return entEmpregador;
			}
			string erroIP = "O Ip do Rep " + e.DeveciId + "( " + e.Descricao + " )  informado não é válido, por tanto ele não será cadastrado!";
			SeniorLogs.getInstance().GravarLog("exception", erroIP);
			throw new Exception(erroIP);						
		}

		/// <summary>
		/// Valid only when the value is non-null, exactly 14 characters long and accepted by
		/// Utils.isNumero.
		/// </summary>
		private bool validarCAEPF(string p)
		{
			return p != null && p.Length == 14 && Utils.isNumero(p);
		}

		/// <summary>
		/// Takes the first DispositivoLeitor child. When none exists it logs the device id and IP
		/// and returns 0.
		/// </summary>
		private int BuscarLeitor(DispositivoGerenciador gerenciador)
		{
			foreach (Dispositivo d in gerenciador.DispositivoFilho)
			{
				if (d is DispositivoLeitor)
				{
					return d.DeveciId;
				}
			}
			SeniorLogs.getInstance().GravarLog("exception", "Não existem leitores cadastrados para o dispositivo " + gerenciador.DeveciId + " de Ip: " + gerenciador.Ip);
			return 0;			
		}

		/// <summary>
		/// Keeps each UTF-16 unit that ValidarCaractere accepts. A lone surrogate unit makes
		/// char.ConvertToUtf32 throw ArgumentException, which escapes to the caller. For example,
		/// "Ação &amp; Cia" becomes "Ação  Cia": '&amp;' (38) is dropped, the accented letters stay
		/// and both spaces remain.
		/// </summary>
		private string RemoverCaracteresInvalidos(string str)
		{
			string result = "";
			for (int i = 0; i < str.Length; i++)
			{
				if (ValidarCaractere(str.Substring(i, 1)))
				{
					result = result + str.Substring(i, 1);
				}
			}
			return result;
		}

		/// <summary>
		/// Space (32) and 8 are always accepted. Anything below 44 or above 300 is rejected, as are
		/// 58–64, 91–96, 123–191, 208–209, 221–223 and the listed single codes. What remains is
		/// ',', '-', '.', '/', digits, ASCII letters and the remaining codes from 192 to 300.
		/// </summary>
		private bool ValidarCaractere(string caracter)
		{
			int unicode = char.ConvertToUtf32(caracter, 0);
			if (unicode == 32 || unicode == 8)
				return true;
			if (unicode < 44 || unicode > 300 ||
				(57 < unicode && unicode < 65) ||
				(90 < unicode && unicode < 97) ||
				(122 < unicode && unicode < 192) ||
				(207 < unicode && unicode < 210) ||
				(220 < unicode && unicode < 224) ||
				unicode == 198 || unicode == 230 || unicode == 241 ||
				unicode == 246 || unicode == 247 || unicode == 248 ||
				unicode == 253 || unicode == 255)
				return false;
			return true;
		}

		/// <summary>
		/// BuscarTipoTerminal sets TerminalId before the loop, so the RepPlus checks in the
		/// card-format cases see the configured type even when TIPO comes later in the list.
		/// Identifications are trimmed and upper-cased, and unknown ones are ignored. Each property
		/// has its own try, so one bad value is logged and the rest are still applied.
		/// </summary>
		private void ExtrairPropriedadesExtensiveis(DispositivoGerenciador dispositivo, RepBase rep)
		{
			BuscarTipoTerminal(dispositivo, rep);

			foreach (PropriedadesExtensiveis p in dispositivo.PropriedadesExtensiveis)
			{
				try
				{
					switch (p.Identificacao.Trim().ToUpper())
					{
						case "TIPO":							
							// A non-numeric TIPO is logged and TerminalId keeps its previous
							// value.
							try
							{
								rep.TerminalId = int.Parse(p.Valor);
								break;
							}
							catch (Exception)
							{
								SeniorLogs.getInstance().GravarLog("exception", "Tipo de dispositivo não configurado corretamente.");
								break;
							}
						case "CHAVE":
							rep.ChaveComunicacao = p.Valor.Trim();
							break;
						case "PORTA":							
							// A non-numeric or out-of-range port falls back to 51000.
							rep.Porta = TratarValor(p.Valor, 51000);
							break;
						case "SENHACOMUNIC":
							rep.SenhaComunic = p.Valor;
							break;
						case "SENHARELOGIO":							
							rep.SenhaRelogio = p.Valor;
							break;
						case "SENHABIO":							
							rep.SenhaBio = p.Valor;
							break;
						case "SENHAPENDRIVE":							
							rep.SenhaRelogio = p.Valor;
							break;
						case "FORMATOCARTAO":
							// Ignored for RepPlus terminals. Otherwise the telematics file is
							// removed while FormatoCartaoId still holds the old format, and only
							// then is the new format written.
							if (SeniorTerminal.getInstance().RepPlus(rep.TerminalId))
								break;
							RemoverArquivoTelematica(rep);						
							rep.FormatoCartaoId = TratarValor(p.Valor, 0);						
							break;
						case "FORMATOCARTAOPROX":
							// No change when the value equals the current proximity format; a
							// non-numeric value counts as 0.
							if (rep.FormatoCartaoProxId == TratarValor(p.Valor, 0))
								break;							
							rep.FormatoCartaoProxId = TratarValor(p.Valor, 0);
							break;
						case "FORMATOCARTAOBARRAS":
							// Applies only to RepPlus terminals, and only when the value differs
							// from the current format.
							if (!SeniorTerminal.getInstance().RepPlus(rep.TerminalId) || rep.FormatoCartaoId == TratarValor(p.Valor, 0))
								break;
							RemoverArquivoTelematica(rep);
							rep.FormatoCartaoId = TratarValor(p.Valor, 0);					
							break;
						case "SENHAEMPREGADO":							
							rep.SenhaEmpregado = p.Valor;
							break;
						case "NSRINICIAL":							
							rep.NsrInicial = 0;
							break;
						case "DNS":							
							rep.DNS = p.Valor;
							break;
						case "TIPOCONEXAODNS":
							try
							{
								rep.TipoConexaoDNS = TratarValor(p.Valor, 0);
							}
							catch (Exception e)
							{ SeniorLogs.getInstance().GravarLog("exception", "Propriedade extensível TIPOCONEXAODNS deve ter a informação numérica.  - " + e.Message); }
							break;
						case "NOMEREP":
							rep.NomeRep = p.Valor.Trim();
							break;
						case "NOMEHOST":
							rep.Host = p.Valor.Trim();
							break;
						case "DUPLAVERIFICACAO":
							// Only the trimmed value "1" turns dual verification on; every other
							// value turns it off.
							rep.DuplaVerificacao = (p.Valor.Trim() == "1") ? true : false;
							break;
						case "VERSAOFIRMWARE":
							rep.VersaoFWCompleto = p.Valor.Trim();
							break;
						case "NUMEROSERIEFACIAL":
							rep.numeroSerieFacial = p.Valor.Trim();
							break;							
						case "CAEPF":
							rep.CAEPF = p.Valor.Trim();
							break;
					}
				}
				catch (Exception e)
				{
					SeniorLogs.getInstance().GravarLog("exception", "Erro em extrair propriedades extensíveis  - "+e.Message);
				}
			}
		}

		/// <summary>
		/// Any parse failure gives padrao, whether the value is null, non-numeric or beyond int
		/// range. For example, "abc" with 51000 returns 51000.
		/// </summary>
		private int TratarValor(string valor, int padrao)
		{
			try
			{
				return int.Parse(valor);
			}
			catch
			{
				return padrao;
			}		
		}

		/// <summary>
		/// Uses the first property that procuraTipoAcesso matches. A non-numeric value is logged
		/// and TerminalId stays unchanged.
		/// </summary>
		private void BuscarTipoTerminal(DispositivoGerenciador dispositivo, RepBase rep)
		{
			try
			{
				PropriedadesExtensiveis p = dispositivo.PropriedadesExtensiveis.Find(procuraTipoAcesso);

				if (p != null)
				{
					rep.TerminalId = int.Parse(p.Valor);					
				}
			}
			catch (Exception)
			{
				SeniorLogs.getInstance().GravarLog("exception", "Tipo de dispositivo não configurado corretamente.");
			}
		}

		/// <summary>
		/// Deletes the REP's CFG file records only when the current format is Telematica. It must
		/// be called before FormatoCartaoId is overwritten, because it inspects the old value.
		/// </summary>
		private void RemoverArquivoTelematica(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRep)
		{
			if (entRep.FormatoCartaoId == (int)TipoFormatoCartao.Telematica)
			{
				GerenciadorRep.Bi.Dominio.ArquivoCFGBI arquivo = new GerenciadorRep.Bi.Dominio.ArquivoCFGBI();
				arquivo.ExcluirArquivoCFGPorRepID(entRep.RepId);
			}
		}

		/// <summary>
		/// Raised with a null sender and the REP id. It does nothing when no handler is subscribed.
		/// </summary>
		public void SolicitarAtualizacaoRep(RepBase repAux)
		{
			NotificarSeniorEventArgs notificacao = new NotificarSeniorEventArgs(ResourceSenior.msgTERMINO_RECEBENDO_LISTA_EMPREGADOS, repAux.RepId);
			if (SolReceberListaEmpregados != null)
			{
				SolReceberListaEmpregados(null, notificacao);
			}
		}

		/// <summary>
		/// Handlers are expected to fill notificacao.repBase. With several handlers the caller gets
		/// whatever value is left after the last one runs. With none it returns null.
		/// </summary>
		public GerenciadorRep.Bi.Dominio.RepBase SolicitaRepDicMaquina(int repId)
		{
			NotificarSeniorEventArgs notificacao = new NotificarSeniorEventArgs(repId);
			if (SolRepDicMaquina != null)
			{
				SolRepDicMaquina(null, notificacao);
				return notificacao.repBase;
			}
			return null;
		}

		/// <summary>
		/// Throws for an EmpregadorId of zero so that an employee is never written without an
		/// employer.
		/// </summary>
		public void ValidarEmpregador(GerenciadorRep.Bi.Entidade.Empregado entEmpregado)
		{
			if (entEmpregado.EmpregadorId == 0)
				throw new Exception("Não foi possível atualizar os dados do empregado " + entEmpregado.Nome + " com um empregadorId zero");
		}

		/// <summary>
		/// The daylight-saving window is stored under the REP's ConfiguracaoId, so it must be
		/// called after that id is set. Failures are only logged.
		/// </summary>
		public void GravarHorarioVerao(DispositivoGerenciador dispositivo, RepBase rep)
		{
			GerenciadorRep.Bi.Entidade.Relogio geral = new GerenciadorRep.Bi.Entidade.Relogio();
			geral.ConfiguracaoId = rep.ConfiguracaoId;
			geral.InicioHorVerao = dispositivo.InicioHorarioVerao;
			geral.FimHorVerao = dispositivo.FimHorarioVerao;
			try
			{
				GerenciadorRep.Bi.Dominio.Relogio relogio = new GerenciadorRep.Bi.Dominio.Relogio();
				relogio.AtualizarHorVeraoMulti(geral);
			}
			catch (Exception erro)
			{ SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_INSERIR_HORARIO_VERAO + erro.Message); }
		}

		/// <summary>
		/// Re-reads the REP by external id. When it has no group, it inserts "Grupo Rep -
		/// &lt;id&gt;" (id 42 gives "Grupo Rep - 42"), finds the new group id by that description
		/// and saves it on the REP if the REP exists. Otherwise it moves the existing group to the
		/// REP's employer. All exceptions are swallowed without logging.
		/// </summary>
		public void GravarGrupoRep(int repIdSenior)
		{
			try
			{
				GerenciadorRep.Bi.Entidade.GrupoRep grupoRepEnt = new BrimeNo.GerenciadorRep.Bi.Entidade.GrupoRep();

				GerenciadorRep.Bi.Dominio.RepBase repDominio = new GerenciadorRep.Bi.Dominio.RepBase();
				GerenciadorRep.Bi.Entidade.RepBase repEntidade = repDominio.PesquisarRepPorIDSenior(repIdSenior);

				grupoRepEnt.descGrupo = "Grupo Rep - " + repIdSenior.ToString();
				grupoRepEnt.nomeGrupo = grupoRepEnt.descGrupo;
				grupoRepEnt.empregadorId = repEntidade.EmpregadorId;

				if (repEntidade.grupoId == 0)
				{
					GerenciadorRep.Bi.Dominio.GrupoRepBI.InserirGrupoRepSenior(grupoRepEnt);
					int grupoId = GerenciadorRep.Bi.Dominio.GrupoRepBI.PesquisarUltimoGrupoIdPorEmpregador(grupoRepEnt.descGrupo);
					
					repEntidade.grupoId = grupoId;
					if (repEntidade.RepId != 0)
						repDominio.AtualizarRepSenior(repEntidade); 
				}
				else
					if (grupoRepEnt.descGrupo != null && grupoRepEnt.empregadorId != 0 && grupoRepEnt.nomeGrupo != null)
					{
						GerenciadorRep.Bi.Entidade.GrupoRep grupoSenior = GerenciadorRep.Bi.Dominio.GrupoRepBI.PesquisarPorGrupoId(repEntidade.grupoId);
						grupoSenior.empregadorId = repEntidade.EmpregadorId;
						GerenciadorRep.Bi.Dominio.GrupoRepBI.AtualizaGrupoRepSenior(grupoSenior);
					}
			}
			catch
			{ }
		}

		/// <summary>
		/// An id of 0 is ignored. Otherwise the REP is looked up, its Online byte is set from the
		/// event value and StatusEnviado is cleared.
		/// </summary>
		public void GravarStatusRep(int RepId, TipoEventoSenior retorno)
		{
			if (RepId != 0)
			{
				GerenciadorRep.Bi.Dominio.TipoTerminal tipoTerminalDa = new GerenciadorRep.Bi.Dominio.TipoTerminal();
				GerenciadorRep.Bi.Dominio.RepBase repDa = new GerenciadorRep.Bi.Dominio.RepBase();
				GerenciadorRep.Bi.Entidade.RepBase entRep = repDa.PesquisarRepPorIDRepSenior(RepId);
				entRep.Online = Convert.ToByte(retorno);
				entRep.StatusEnviado = false;
				tipoTerminalDa.AtualizarRepSenior(entRep);
			}
		}

		/// <summary>
		/// Counts the REP's configuration links. With more than one, they are removed and a new
		/// configuration is created. With none, one is created. With exactly one, it is kept: a
		/// count of 3 leads to removal and a new id, and a count of 1 changes nothing. RepPlus
		/// terminals then get a bio configuration if theirs is missing.
		/// </summary>
		private void TratarConfiguracaoID(RepBase rep)
		{
			GerenciadorRep.Bi.Dominio.RepBase repDominio = new GerenciadorRep.Bi.Dominio.RepBase();
			BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal terminal = new BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal();
			int ret = repDominio.PesquisarRepConfigIdSenior(rep.RepId);
			if (ret > 1)
			{
				repDominio.RemoverRepConfigIdSenior(rep.RepId);
				NovaConfiguracaoGeral(rep, repDominio, terminal);
			}
			else
			{
				if (ret == 0)
					NovaConfiguracaoGeral(rep, repDominio, terminal);
			}

			if (SeniorTerminal.getInstance().RepPlus(rep.TerminalId))
				ValidarConfiguracoesBio(rep);
		}

		private void ValidarConfiguracoesBio(RepBase rep)
		{
			BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal terminal = new BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal();
			if (terminal.VerificarSeExisteConfiguracaoBio(rep.ConfiguracaoId) == 0)
				InserirConfiguracoesBio(rep);
		}

		/// <summary>
		/// ConfiguracaoId is taken from the latest general configuration id before the insert that
		/// uses it.
		/// </summary>
		private void NovaConfiguracaoGeral(RepBase rep, GerenciadorRep.Bi.Dominio.RepBase repDominio, BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal terminal)
		{
			rep.ConfiguracaoId = repDominio.PesquisarUltimoIdConfiguracaoGeralSenior();
			terminal.InserirRepConfiguracalGeralSenior(rep);
		}

		/// <summary>
		/// For terminals other than 1, 6, 7 and RepPlus types, SenhaBio is reset to its default
		/// before the update. Returns true when a positive count is reported.
		/// </summary>
		private bool AtualizarConfiguracoes(RepBase rep)
		{
			int ret = 0;
			bool atualizado = false;
			if (rep.TerminalId != 1 && rep.TerminalId != 6 && rep.TerminalId != 7 && !SeniorTerminal.getInstance().RepPlus(rep.TerminalId))
				rep.SenhaBio = "123456";

			BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal tipoTerm = new BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal();
			ret = tipoTerm.AtualizarConfiguracoesRep(rep);
			if (ret > 0)
				atualizado = true;
			return atualizado;
		}

		/// <summary>
		/// Joins the external ids with commas and removes the trailing comma, so ids 3, 5 and 9
		/// give "3,5,9". An empty list makes no call.
		/// </summary>
		private void DesativarRepsNaoRecebidosSenior(List<DispositivoGerenciador> dispositivos)
		{
			string deveciIdDispositivos = "";
			foreach (DispositivoGerenciador dg in dispositivos)
			{
				deveciIdDispositivos += dg.DeveciId + ",";
			}

			if (deveciIdDispositivos.Length > 0)
			{
				deveciIdDispositivos = deveciIdDispositivos.Remove(deveciIdDispositivos.Length - 1, 1);
				GerenciadorRep.Bi.Dominio.RepBase rep = new GerenciadorRep.Bi.Dominio.RepBase();
				rep.DesativarRepsNaoRecebidosSenior(deveciIdDispositivos);
			}
		}

		/// <summary>
		/// Marks the REP online, not yet sent, and without templates; both insert and update call
		/// this before writing the row.
		/// </summary>
		private void IniciarEstatusRep(RepBase entRep)
		{
			entRep.Online = Convert.ToByte(TipoEventoSenior.Online);
			entRep.StatusEnviado = false;
			entRep.EstadoEnvioTemplate = (int)StatusTemplate.SEMTEMPLATE;
		}

		/// <summary>
		/// Same SenhaBio rule as AtualizarConfiguracoes, applied before the insert. Returns true
		/// when a positive count is reported.
		/// </summary>
		private bool InserirConfiguracoes(RepBase rep)
		{
			int ret = 0;
			bool inserido = false;
			if (!SeniorTerminal.getInstance().RepPlus(rep.TerminalId) && rep.TerminalId != 1 && rep.TerminalId != 6 && rep.TerminalId != 7)
				rep.SenhaBio = "123456";

			GerenciadorRep.Bi.Dominio.TipoTerminal geral = new BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal();
			ret = geral.InserirConfiguracoesRepSenior(rep);
			if (ret > 0)
				inserido = true;
			return inserido;
		}

		/// <summary>
		/// Uses the recommended biometric adjustment id. A TecnologiaBiometrica of 1 sets FFD to 1
		/// and BioLFD to 0; any other value sets the reverse. Returns true when a positive count is
		/// reported.
		/// </summary>
		private bool InserirConfiguracoesBio(RepBase rep)
		{
			int ret = 0;
			bool inserido = false;

			BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal geral = new BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal();
			GerenciadorRep.Bi.Dominio.RepBio ajusteDefault = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBio();
			int ajusteId = ajusteDefault.PequisarAjusteBiometricoRecomendado();

			GerenciadorRep.Bi.Entidade.RepBio repBio = new GerenciadorRep.Bi.Entidade.RepBio();
			repBio.AjusteBiometricoId = ajusteId;
			repBio.BioCaptura = 0;
			repBio.BioFiltro = 0;
			repBio.BioIdent = 8;
			repBio.BioVerif = 5;
			repBio.BioDescricao = rep.Desc;

			BrimeNo.GerenciadorRep.Bi.Entidade.AjusteBiometrico biometria = new BrimeNo.GerenciadorRep.Bi.Entidade.AjusteBiometrico();
			if (rep.TecnologiaBiometrica == 1)
			{
				biometria.BioLFD = 0;
				biometria.FFD = 1;
			}
			else
			{
				biometria.BioLFD = 1;
				biometria.FFD = 0;
			}

			ret = geral.InserirConfiguracoesBio(rep.ConfiguracaoId, repBio.AjusteBiometricoId, biometria);
			if (ret > 0)
				inserido = true;
			return inserido;
		}
	}
}
