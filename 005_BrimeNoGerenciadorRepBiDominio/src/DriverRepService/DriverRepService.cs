/*
 * Windows service that runs the rep driver. OnStart hands startup to a background thread. That
 * thread waits for the database, tells Senior about lists cut off by the last stop, and connects
 * to Senior, which starts the ExcecutarProcesso loop. It then clears the send table, subscribes
 * the Senior event handlers and starts log maintenance. The handlers change entries of the shared
 * static Maquina.dicRepsDominio, keyed by rep id, and OnStop clears executando so the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.MeldaLix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.DriverRepService
{
	/// <summary>
	/// serviço principal do Driver Rep.
	/// </summary>
	public class DriverRepService : ServiceBase
	{
		#region Atributos

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Read by the ExcecutarProcesso loop on each pass and set false only by OnStop, which ends
		/// the loop.
		/// </summary>
		private bool executando = true;

		/// <summary>
		/// The single Maquina whose Processar and Finalizar the processing thread calls.
		/// </summary>
		Maquina maquina = new Maquina();

		#endregion //Atributos

		#region Métodos

		/// <summary>
		/// Trata exceções e adiciona nome a thread principal. Também inicia o serviço.
		/// </summary>
		public DriverRepService()
		{
			try
			{
				Thread.CurrentThread.Name = "Principal";

				this.InitializeComponent();

				// Registers the event log source on first run; creating a source needs
				// administrative rights, and a failure here goes to the catch and skips the flag
				// settings below.
				if (!EventLog.SourceExists("InnerRepService"))
				{
					EventLog.CreateEventSource("InnerRepService", "Application");
				}

				// Overrides the name assigned in InitializeComponent; this later value is the one
				// kept.
				this.ServiceName = "InnerRepService";
				this.EventLog.Log = "Application";

				//// These Flags set whether or not to handle that specific  
				//// type of event. Set to true if you need it, false otherwise. 
				this.CanHandlePowerEvent = true;
				this.CanHandleSessionChangeEvent = true;
				this.CanPauseAndContinue = true;
				this.CanShutdown = true;
				this.CanStop = true;
			}
			catch (Exception erro)
			{
				// Constructor failures are only logged, so the service object still exists with
				// whatever settings were applied before the error.
				SeniorLogs.getInstance().GravarLog("exception", erro.Message);
			}
		}

		/// <summary>
		/// Dispose padrão
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ServiceName = "DriverRepBrimeno";
		}

		/// <summary>
		/// Inicia o serviço
		/// </summary>
		/// <param name="args"></param>
		protected override void OnStart(string[] args)
		{
			// OnStart returns as soon as this thread starts; IsBackground lets the process exit
			// without waiting for it.
			new Thread(() =>
			{
				try
				{
					// Order matters: TestarBanco blocks until the database answers, so the steps after
					// it may assume a reachable database. They run on their own thread, so OnStart
					// returns to the service control manager while they are still retrying.
					string retorno = "Iniciando Driver Rep Service - " + System.Reflection.Assembly.GetEntryAssembly().GetName().Version;

					SeniorLogs.getInstance().GravarLog("comunic", retorno);

					// Retries every 20 seconds until the database answers, so startup can stay
					// here for as long as the database is down.
					TestarBanco();

					BrimeNo.GerenciadorRep.Bi.Entidade.RegistrySingleton.GetInstance().PINGINATIVO = 1;

					// verificar se o driver precisa ser atualizado
					AtualizadorBI.VerificaAtualizacaoDriverSenior();

					// zerar ProcessandoLista de listas interrompidas
					ZerarProcessandoListaInicializacao();

					// iniciar Comunicação com a Senior
					IniciarComunicacaoSenior();

					ConfiguracaoInicialServico();

					// The LOG folder beside the executable (BaseDirectory has no final separator under
					// mono-service).
					ManutencaoLogs.Iniciar(new String[] { System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOG") });
				}
				catch (Exception erro)
				{
					// An exception escaping any step skips every later step; it is only logged,
					// with its stack trace.
					SeniorLogs.getInstance().GravarLog("exception", erro.Message + "\n\r " + erro.StackTrace);
				}
			}) { IsBackground = true }.Start();
		}

		// Na partida do serviço avisa a Senior sobre as listas interrompidas e zera o ProcessandoLista dos reps.
		private void ZerarProcessandoListaInicializacao()
		{
			try
			{
				// O RepIdSenior é pego do Rep para o aviso à Senior.
				List<int> repsPreso = new BrimeNo.GerenciadorRep.Da.RepBase().PesquisarRepsProcessandoListaSenior();
				// Notices are sent first and the flags are cleared afterwards in one call;
				// clearing first would leave the query above with no reps to find.
				foreach (int repCod in repsPreso)
				{
					// Stays 0 when the lookup throws or finds no rep, and the notice is still sent
					// with that value.
					int repIdSeniorAntes = 0;
					try
					{
						RepBio repBioAntes = new RepBio();
						BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repEntAntes = repBioAntes.PesquisarRepPorID(repCod);
						if (repEntAntes != null)
						{
							repIdSeniorAntes = repEntAntes.RepIdSenior;
						}
					}
					catch
					{
					}
					SeniorEmpregado.AvisarListaInterrompida(repCod, repIdSeniorAntes, "servico reiniciado durante o processamento da lista", true);
				}

				// Returns the number of rows changed; the log line is written only when at least
				// one rep was reset.
				int afetados = new BrimeNo.GerenciadorRep.Da.RepBase().ZerarProcessandoListaSenior();
				if (afetados > 0)
				{
					SeniorLogs.getInstance().GravarLog("comunic",
						"Inicializacao: ProcessandoLista zerado em " + afetados + " REP(s) (lista interrompida).");
				}
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", "FALHA ao zerar ProcessandoLista na inicializacao: " + erro.Message);
			}
		}

		/// <summary>
		/// Called when Senior goes offline; it sends every known rep back to the connect state.
		/// Only a field of each entry changes, so the key enumeration is not disturbed.
		/// </summary>
		private void EventoSenior_SeniorOFF()
		{
			try
			{
				foreach (int chaveRep in Maquina.dicRepsDominio.Keys)
				{
					Maquina.dicRepsDominio[chaveRep].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
				}
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", "FALHA EventoSenior_SeniorOFF, Exception : " + erro.Message);
			}
		}

		/// <summary>
		/// Handler for an employee update from Senior. It reports the rep online only when
		/// RepEnt.Online is 2, and moves a known rep to CPF validation and stamps the wait start
		/// whether or not it is online. An unknown rep id answers offline.
		/// </summary>
		private void EventoSenior_AtualizandoEmpregado(ref bool online, int repId)
		{
			try
			{
				if (Maquina.dicRepsDominio.ContainsKey(repId))
				{
					Maquina.dicRepsDominio[repId].RepEnt.RepAtualizado = false;
					online = Maquina.dicRepsDominio[repId].RepEnt.Online == 2;
					Maquina.dicRepsDominio[repId].EstadoAtual = MaquinaUtils.Estados.EstadoValidarCPF;
					Maquina.dicRepsDominio[repId].AguardaComandoSenior = DateTime.Now;
				}
				else
				{
					SeniorLogs.getInstance().GravarLog("comunic", string.Format("O rep {0} não respondeu um comando, pois não está configurado corretamente.", repId));
					online = false;
				}
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", "FALHA EventoSenior_AtualizandoEmpregado, RepId: " + repId + " - Exception : " + erro.Message);
			}
		}

		/// <summary>
		/// Handler for a command from Senior. For a known, online rep it accepts (status true) only
		/// when no task is queued; it first deletes the rep's pending send rows, releases the rep,
		/// then waits for the command. With tasks queued it refuses (status false), and for an
		/// offline rep status keeps the caller's value. An unknown id answers offline.
		/// </summary>
		private void EventoSenior_RecebendoComando(ref bool online, int repId, ref bool status)
		{
			try
			{
				RepBio repBio = new RepBio();
				BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repEntidade = repBio.PesquisarRepPorID(repId);
				if (Maquina.dicRepsDominio.ContainsKey(repId))
				{
					// Pacote Lista: a Senior esta entrando na conversa - marca que recebeu durante o processamento
					// para refazer a sincronizacao so depois do pacote Lista (so marca se havia lista em andamento)
					MarcarTarefasListaRecebida(repId);
					online = Maquina.dicRepsDominio[repId].RepEnt.Online == 2;
					if (online)
					{
						if (Maquina.dicRepsDominio[repId].TarefaAbstrata.Count == 0)
						{
							EnvioREP envioRepBD = new EnvioREP();
							envioRepBD.ExcluirEnvioREPPorREP(repId); // em vez de reiniciar
							EnvironmentHelper.LiberarRep(repId);
							Maquina.dicRepsDominio[repId].EstadoAtual = MaquinaUtils.Estados.EstadoAguardaReceberComandoSenior;
							Maquina.dicRepsDominio[repId].RepEnt.RepAtualizado = false;
							Maquina.dicRepsDominio[repId].AguardaComandoSenior = DateTime.Now;
							Maquina.dicRepsDominio[repId].TarefaAbstrata.RemoveAll(a => a.StatusProcesso == BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.STATUS_PROCESSO_TAREFA.NAO_INICIADA);
							status = true;
						}
						else
						{
							status = false;
						}
					}
				}
				else
				{
					// The database lookup may return null, so the Senior id falls back to 0 for
					// the log.
					int repIdSenior = repEntidade != null ? repEntidade.RepIdSenior : 0;
					SeniorLogs.getInstance().GravarLog("O rep não respondeu um comando, pois não está configurado corretamente.", repIdSenior);
					online = false;
				}
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", "FALHA EventoSenior_RecebendoComando, RepId: " + repId + " - Exception : " + erro.Message);
			}
		}

		/// <summary>
		/// Pacote Lista: quando a Senior envia um comando durante o processamento da lista (rep ProcessandoListaSenior),
		/// as tarefas da sincronizacao em andamento viram "ListaRecebidaDuranteTarefa".
		/// So marca se de fato ha uma lista em andamento (PesquisarSituacaoListaSenior).
		/// </summary>
		/// <param name="repId"></param>
		private static void MarcarTarefasListaRecebida(int repId)
		{
			try
			{
				bool processandoLista;
				bool houveLista;
				new BrimeNo.GerenciadorRep.Da.RepBase().PesquisarSituacaoListaSenior(repId, out processandoLista, out houveLista);
				// Without a list in progress nothing is flagged, so ordinary commands leave the
				// tasks unchanged.
				if (!processandoLista)
				{
					return;
				}

				int marcadas = 0;
				// Every task of the rep is flagged under a lock on the shared dictionary, so
				// marcadas equals the task count; for example, 3 queued tasks give 3.
				lock (Maquina.dicRepsDominio)
				{
					List<TarefaAbstrata> tarefas = Maquina.dicRepsDominio[repId].TarefaAbstrata;
					for (int i = 0; i < tarefas.Count; i++)
					{
						tarefas[i].ListaRecebidaDuranteTarefa = true;
						marcadas++;
					}
				}
				if (marcadas > 0)
				{
					SeniorLogs.getInstance().GravarLog(
						"Lista de empregados recebida com " + marcadas + " tarefa(s) em andamento. Sincronizacao sera refeita apos a lista.",
						Maquina.dicRepsDominio[repId].RepIdSenior);
				}
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", "FALHA MarcarTarefasListaRecebida, RepId: " + repId + " - Exception : " + erro.Message);
			}
		}

		/// <summary>
		/// Handler for a sync request from Senior. It drops the rep's pending send rows, releases
		/// the rep and restarts it at building its send, clearing the updated, processing-list and
		/// synchronized flags.
		/// </summary>
		private void EventoSenior_ProcessarLista(int repId)
		{
			try
			{
				RepBio repBio = new RepBio();
				BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repEntidade = repBio.PesquisarRepPorID(repId);
				if (Maquina.dicRepsDominio.ContainsKey(repId))
				{
					EnvioREP envioRepBD = new EnvioREP();
					envioRepBD.ExcluirEnvioREPPorREP(repId); // em vez de reiniciar
					EnvironmentHelper.LiberarRep(repId);
					Maquina.dicRepsDominio[repId].EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
					Maquina.dicRepsDominio[repId].RepEnt.RepAtualizado = false;
					Maquina.dicRepsDominio[repId].RepEnt.ProcessandoLista = false;
					Maquina.dicRepsDominio[repId].RepEnt.Sincronizado = false;
				}
				else
				{
					SeniorLogs.getInstance().GravarLog("O rep não respondeu um comando, pois não está configurado corretamente.", repEntidade.RepIdSenior);
				}
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", "FALHA EventoSenior_RecebendoComando, RepId: " + repId + " - Exception : " + erro.Message);
			}
		}

		/// <summary>
		/// Reports the rep available only when it is known and has no queued task; any error also
		/// answers unavailable.
		/// </summary>
		private void EventoSenior_VerificaEquipamento(ref bool disponivel, RepBase rep)
		{
			try
			{
				SeniorLogs.getInstance().GravarLog("Criando a tarefa para verificar disponibilidade do rep!", rep.RepIdSenior);
				if (Maquina.dicRepsDominio.ContainsKey(rep.RepId) && Maquina.dicRepsDominio[rep.RepId].TarefaAbstrata.Count == 0)
				{
					disponivel = true;
				}
				else
				{
					SeniorLogs.getInstance().GravarLog("O rep não respondeu um comando, pois está ocupado.", rep.RepIdSenior);
					disponivel = false;
				}
			}
			catch (Exception erro)
			{
				disponivel = false;
				SeniorLogs.getInstance().GravarLog("exception", "FALHA EventoSenior_VerificaEquipamento, RepId: " + rep.RepId + " - Exception : " + erro.Message);
			}
		}

		/// <summary>
		/// Accepts the new time for any known rep, whether or not tasks are queued, storing it and
		/// switching the rep to the date-time update state; only an unknown id is refused.
		/// </summary>
		private void EventoSenior_AtualizarHora(ref bool atualizada, RepBase rep, DateTime hora)
		{
			try
			{
				SeniorLogs.getInstance().GravarLog(string.Format("Criando a tarefa de data hora da Senior - DataHora {0}", hora.ToString("dd/MM/yyyy HH:mm:ss")), rep.RepIdSenior);

				if (Maquina.dicRepsDominio.ContainsKey(rep.RepId))
				{
					Maquina.dicRepsDominio[rep.RepId].DataHoraAtual = hora;
					Maquina.dicRepsDominio[rep.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoAtualizarDataHora;
					atualizada = true;
				}
				else
				{
					SeniorLogs.getInstance().GravarLog("Nao recebeu a atualização do data hora, pois está ocupado.", rep.RepIdSenior);
					atualizada = false;
				}
			}
			catch (Exception erro)
			{
				atualizada = false;
				SeniorLogs.getInstance().GravarLog("exception", "FALHA EventoSenior_AtualizarHora, RepId: " + rep.RepId + " - Exception : " + erro.Message);
			}
		}

		/// <summary>
		/// Loops until TestarConexaoDB returns 0, pausing 20 seconds after each failed answer. An
		/// exception skips the pause, retries at once and logs nothing.
		/// </summary>
		private void TestarBanco()
		{
			bool conectado = false;
			do
			{
				try
				{
					conectado = ManutencaoDB.TestarConexaoDB() == 0;
					if (!conectado)
					{
						SeniorLogs.getInstance().GravarLog("exception", "Não foi possível realizar a conexão com o banco de dados.");
						Thread.Sleep(20000);
					}
				}
				catch (Exception)
				{
					//Ignorar exceção de falha na conexão com o banco até que tudo volte a funcionar
				}
			} while (!conectado);
		}

		/// <summary>
		/// Called after IniciarComunicacaoSenior, which may already have started the processing
		/// thread, so the send table cleanup and the handler subscriptions happen while that loop
		/// is running.
		/// </summary>
		private void ConfiguracaoInicialServico()
		{
			try
			{
				SeniorLogs.getInstance().GravarLog("comunic", "Iniciou o Serviço");
				//Apaga o conteúdo das tabelas transientes
				LimpaTabelaEnvioRep();
				SeniorLogs.getInstance().GravarLog("comunic", "Limpou as tabelas");

				// 3 * 2500 gives 7500, stored in the shared registry settings.
				BrimeNo.GerenciadorRep.Bi.Entidade.RegistrySingleton.GetInstance().TIMEOUT_BASE = Convert.ToInt32(3 * 2500f);

				BrimeNo.GerenciadorRep.Bi.Entidade.RegistrySingleton.GetInstance().REDE_REMOTA = false;

				// Subscriptions use +=, so each call of this method adds one more subscription per
				// event.
				GerenciadorMeldaLix.getInstance().EventoSenior.AtualizarHora += EventoSenior_AtualizarHora;
				GerenciadorMeldaLix.getInstance().EventoSenior.VerificaEquipamento += EventoSenior_VerificaEquipamento;
				GerenciadorMeldaLix.getInstance().EventoSenior.RecebendoComando += EventoSenior_RecebendoComando;
				GerenciadorMeldaLix.getInstance().EventoSenior.AtualizandoEmpregado += EventoSenior_AtualizandoEmpregado;
				GerenciadorMeldaLix.getInstance().EventoSenior.EnviarSincronizacaoEquipamento += EventoSenior_ProcessarLista;
				GerenciadorMeldaLix.getInstance().EventoSenior.SeniorOFF += EventoSenior_SeniorOFF;
				GerenciadorMeldaLix.getInstance().EventoSenior.DesativarEquipamento += EventoSenior_DesativarEquipamento;
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", erro.Message);
			}
		}

		/// <summary>
		/// Handler for Senior disabling a rep. It marks the rep inactive, stops a running task and
		/// deletes its pending send rows; unknown ids are ignored.
		/// </summary>
		private void EventoSenior_DesativarEquipamento(int repId)
		{
			try
			{
				if (Maquina.dicRepsDominio.ContainsKey(repId))
				{
					Maquina.dicRepsDominio[repId].RepEnt.Ativo = false;
					RemoverTarefas(repId);
					EnvioREP envioRepBD = new EnvioREP();
					envioRepBD.ExcluirEnvioREPPorREP(repId);
				}
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", erro.Message);
			}
		}

		/// <summary>
		/// Acts only when the first queued task has started: it closes that task's connection,
		/// waits 100 ms, then empties the whole queue. A queue whose first task has not started is
		/// left intact.
		/// </summary>
		private static void RemoverTarefas(int repId)
		{
			try
			{
				if (Maquina.dicRepsDominio[repId].TarefaAbstrata.Count > 0)
				{
					if (Maquina.dicRepsDominio[repId].TarefaAbstrata[0].StatusProcesso != BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.STATUS_PROCESSO_TAREFA.NAO_INICIADA)
					{
						Maquina.dicRepsDominio[repId].TarefaAbstrata[0].EncerrarConexao();
						Thread.Sleep(100);
						Maquina.dicRepsDominio[repId].TarefaAbstrata.Clear();
					}
				}
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", erro.Message);
			}
		}

		/// <summary>
		/// Does nothing when already connected, and in that case no processing thread is started
		/// from here. Otherwise it retries every 30 seconds until IniciarComunicacao succeeds, then
		/// starts ExcecutarProcesso once on a background thread.
		/// </summary>
		private void IniciarComunicacaoSenior()
		{
			try
			{
				if (!GerenciadorMeldaLix.getInstance().Conectado)
				{
					bool conectado = false;
					do
					{
						conectado = GerenciadorMeldaLix.getInstance().IniciarComunicacao();
						if (!conectado)
						{
							Thread.Sleep(30000);
						}
						else
						{
							new Thread(ExcecutarProcesso) { IsBackground = true }.Start();
						}
					}
					while (!conectado);
				}
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", erro.Message);
			}
		}

		/// <summary>
		/// Para o serviço (PC desligando ou serivço parado)
		/// </summary>
		protected override void OnStop()
		{
			// Cleared first so the processing loop stops at its next check; OnStop does not wait
			// for that thread, so its Finalizar may run after the disconnect below.
			executando = false;
			try
			{
				LimpaTabelaEnvioRep();
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", erro.Message);
			}
			// Runs even when the table cleanup failed, because that failure is caught above.
			GerenciadorMeldaLix.getInstance().Desconectar();
			ManutencaoLogs.Parar();
		}

		/// <summary>
		/// Método executado pela Thread de processo.
		/// </summary>
		private void ExcecutarProcesso()
		{
			// Each pass waits 1 second before Processar; an exception is logged and the loop
			// continues, so only executando ends it.
			while (executando)
			{
				try
				{
					Thread.Sleep(1000);
					maquina.Processar();
				}
				catch (Exception erro)
				{
					string mensagem = erro.Message + "\n\rStack" + erro.StackTrace;
					SeniorLogs.getInstance().GravarLog("exception", mensagem);
				}
			}
			try
			{
				// Runs once the loop has ended: it finishes the Maquina and empties the send table
				// again.
				maquina.Finalizar();
				LimpaTabelaEnvioRep();
			}
			catch (Exception erro)
			{
				SeniorLogs.getInstance().GravarLog("exception", erro.Message);
			}
		}

		/// <summary>
		/// Deletes every listed rep's pending send rows and releases that rep, pausing 50 ms
		/// between entries, then makes a final release with no argument. Returns true when any row
		/// existed; database errors reach the caller.
		/// </summary>
		private bool LimpaTabelaEnvioRep()
		{
			List<BrimeNo.GerenciadorRep.Bi.Entidade.EnvioRep> listaEnvioRep = new List<BrimeNo.GerenciadorRep.Bi.Entidade.EnvioRep>();
			EnvioREP envioRepBD = new EnvioREP();
			listaEnvioRep = envioRepBD.PesquisarEnvioREPGeral();
			foreach (BrimeNo.GerenciadorRep.Bi.Entidade.EnvioRep envioRep in listaEnvioRep)
			{
				envioRepBD.ExcluirEnvioREPPorREP((int)envioRep.Rep);
				EnvironmentHelper.LiberarRep((int)envioRep.Rep);
				Thread.Sleep(50);
			}
			EnvironmentHelper.LiberarRep();
			return listaEnvioRep.Count > 0;
		}
		#endregion
	}
}
