/*
 * Static helpers for the rep state machine: enums for processes, biometric technology codes and
 * machine states, two log writers that record through SeniorLogs under the rep's Senior id, and
 * predicates that sort terminal type ids by fixed number sets. GravarLogExec also reads the shared
 * Maquina.dicRepsDominio to name the rep's first queued task; the type keeps no state of its own.
 */
using System;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller;
using BrimeNo.MeldaLix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
	public partial class MaquinaUtils
	{
		#region Enumeradores

		public enum Processos
		{
			TirarSincronismo,
			ColetaTemplates
		}

		public enum TecBioSenior
		{
			Sagem = 1,
			Nitgem = 7,
			Cama = 8
		}

		/// <summary>
		/// Os estados possíveis
		/// </summary>
		public enum Estados
		{
			EstadoConectar = 1,
			EstadoMontarEnvioRep = 2,
			EstadoGerarTarefas = 3,
			EstadoExecutarTarefas = 4,
			EstadoProcessoAutomatico = 5,
			EstadoNotificarAcessoSenior = 6,
			EstadoAtualizarDataHora = 7,
			EstadoAguardaReceberComandoSenior = 8,
			EstadoAtualizarEmpregados = 9,
			EstadoValidarCPF = 10,
			EstadoExecutarProcesso = 11
		}

		#endregion Enumeradores

		#region Métodos

		public static void GravarLogTipoRegistro(RepBase repDominio, BrimeNo.GerenciadorRep.Bi.Entidade.EnvioRep envioRepEnt)
		{
			// Records the start only for register types other than 0 and 4.
			if ((envioRepEnt.TipoRegistro != 0) && (envioRepEnt.TipoRegistro != 4))
				SeniorLogs.getInstance().GravarLog("Inicializando envio do tipo de registro " + envioRepEnt.TipoRegistro + (envioRepEnt.TipoRegistro == 4 ? " ação template " + envioRepEnt.AcaoTemplate : ""), repDominio.RepIdSenior);
		}

		public static void GravarLogExec(int repId, string mensagem, EnumEstadoNotificacaoParaUsuario retornoProcesso, EnumEstadoResultadoFinalProcesso retornoFinal)
		{
			try
			{
				RepBio repBio = new RepBio();
				// Fetched only for its Senior id; if the lookup returns null, the final log call
				// throws a null-reference exception, which the catch below reports with its stack
				// trace.
				GerenciadorRep.Bi.Entidade.RepBase repEntidade = repBio.PesquisarRepPorID(repId);
				string retornoProcessoString = "";
				switch (retornoProcesso)
				{
					case EnumEstadoNotificacaoParaUsuario.SUCESSO:
						retornoProcessoString = " executada com sucesso."; break;
					case EnumEstadoNotificacaoParaUsuario.FALHA:
						retornoProcessoString = " executada sem sucesso."; break;
					case EnumEstadoNotificacaoParaUsuario.SemResposta:
						retornoProcessoString = " executada sem resposta."; break;
				}
				// This switch assigns in every case, default included, so the logged wording comes
				// from retornoFinal; for example, SUCESSO with FINALIZADO_COM_FALHA logs "
				// finalizada com falha.".
				switch (retornoFinal)
				{
					case EnumEstadoResultadoFinalProcesso.AGUARDANDO_FINALIZACAO:
						retornoProcessoString = " ainda não finalizada."; break;
					case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
						retornoProcessoString = " finalizada com sucesso."; break;
					case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
						retornoProcessoString = " finalizada com falha."; break;
					default:
						retornoProcessoString = " finalizada sem retorno."; break;
				}
				// Names the first task in the rep's queue, or DESCONHECIDA when the queue is
				// empty; a rep id absent from dicRepsDominio throws and goes to the catch.
				string mensagemFinalizada = string.Format("Tarefa {0} {1}. Motivo {2}", Maquina.dicRepsDominio[repId].TarefaAbstrata.Count > 0 ? Maquina.dicRepsDominio[repId].TarefaAbstrata[0].TipoTarefa : BrimeNo.GerenciadorRep.Bi.Entidade.Constantes.TIPO_TAREFA.DESCONHECIDA, retornoProcessoString, mensagem);
				SeniorLogs.getInstance().GravarLog(mensagemFinalizada, repEntidade.RepIdSenior);
			}
			catch (Exception erroLogTarefa)
			{
				// Null-reference errors are matched by their English or Portuguese message text
				// and logged with source, stack trace and inner exception; any other error logs
				// only its message.
				if (erroLogTarefa.Message == "Object reference not set to an instance of an object." ||
					erroLogTarefa.Message == "Referência de objeto não definida para uma instância de um objeto.")
					SeniorLogs.getInstance().GravarLog("exception", "Erro ao gravar log: " + erroLogTarefa.Message + " - Source: " + erroLogTarefa.Source + " - StackTrace: " + erroLogTarefa.StackTrace + " - InnerExeption: " + erroLogTarefa.InnerException);
				else
					SeniorLogs.getInstance().GravarLog("exception", "Erro ao gravar log: " + erroLogTarefa.Message);
			}
		}

		public static bool isRepPlus(int TerminalId)
		{
			// True for 13 through 19 and for 24 through 35, where the range test supplies 26 to
			// 31; for example, 26 is true here but false in isRepPlus373.
			return TerminalId == 13 || TerminalId == 14 || TerminalId == 15 || TerminalId == 16 || TerminalId == 17 || TerminalId == 18 || TerminalId == 19
				|| TerminalId == 16 || TerminalId == 25 || TerminalId == 24 || TerminalId == 32 || TerminalId == 34 || TerminalId == 33 || TerminalId == 35
				|| (TerminalId > 25 && TerminalId < 32);
		}

		public static bool IsInnerPonto4(int TipoTerminalId)
		{
			return TipoTerminalId == 33 || TipoTerminalId == 34 || TipoTerminalId == 35;
		}

		public static bool isRepPlus373(int TipoTerminalId)
		{
			// && binds tighter than ||, so this means 24, 25, or 28 through 35; 26 and 27 are
			// excluded.
			return TipoTerminalId == 25 || TipoTerminalId == 24 || TipoTerminalId >= 28 && TipoTerminalId<=35;
		}

		#endregion Métodos
	}
}
