/*
 * Holds the counters of one log maintenance run and turns them into a one-line summary. A skipped
 * run prints only a fixed notice, and a simulated run uses future-tense wording and leaves out the
 * compressed size.
 */
using System;
using System.Globalization;
using System.Text;

namespace BrimeNo.GerenciadorRep.Ferramentas
{
	/// <summary>
	/// Relatório de uma execução do ciclo de manutenção.
	/// </summary>
	public class ResultadoManutencao
	{
		public bool Simulacao;
		public bool Ignorada;          // outra execução já estava em andamento
		public bool Cancelada;         // execução real interrompida pela parada do serviço
		public int ArquivosCompactados;
		public int ZipsCriados;
		public int Excluidos;
		public int LotesAdiados;
		public int Erros;
		public long BytesOriginais;
		public long BytesCompactados;
		public TimeSpan Duracao;

		public override string ToString()
		{
			// A skipped run reports nothing else, so its counters and duration are ignored.
			if (Ignorada)
				return "Manutenção de logs ignorada: outra execução em andamento.";

			var sb = new StringBuilder();
			if (Simulacao)
				sb.Append("[SIMULAÇÃO] ");

			sb.Append("Manutenção de logs: ");
			sb.Append(ArquivosCompactados).Append(Simulacao ? " arquivo(s) a compactar" : " arquivo(s) compactado(s)");
			if (ZipsCriados > 0)
				sb.Append(" em ").Append(ZipsCriados).Append(" zip(s)");
			// Sizes appear only when some bytes were read; a simulation shows only the original
			// size, since nothing was compressed.
			if (BytesOriginais > 0)
				sb.Append(" (").Append(Mb(BytesOriginais)).Append(Simulacao ? "" : " -> " + Mb(BytesCompactados)).Append(")");

			sb.Append(", ").Append(Excluidos).Append(Simulacao ? " a excluir" : " excluído(s)");
			if (LotesAdiados > 0)
				sb.Append(", ").Append(LotesAdiados).Append(" lote(s) adiado(s)");
			if (Erros > 0)
				sb.Append(", ").Append(Erros).Append(" erro(s)");

			sb.Append(", em ").Append(Duracao.TotalSeconds.ToString("0.0", CultureInfo.InvariantCulture)).Append(" s");
			if (Cancelada)
				sb.Append(" [interrompida pela parada do serviço]");
			sb.Append(".");
			return sb.ToString();
		}

		private static string Mb(long b)
		{
			// Divides by 1024 squared and prints one decimal with a dot separator, so 1572864
			// bytes prints as 1.5 MB.
			return (b / (1024.0 * 1024.0)).ToString("0.0", CultureInfo.InvariantCulture) + " MB";
		}
	}
}
