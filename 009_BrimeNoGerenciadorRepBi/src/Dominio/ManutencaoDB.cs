using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Da.Conexao;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    public class ManutencaoDB : AcessoBancoComando
    {
        /// <summary>
        /// Returns 0 when the database in the settings accepts a connection, -1 when it does not.
        /// </summary>
        public static int TestarConexaoDB()
        {
            try
            {
                using (DbCommand cmd = ConexaoDao.getInstance().Provedor.Comando("SELECT 1"))
                {
                    cmd.Connection.Open();
                    try
                    {
                        cmd.ExecuteScalar();
                    }
                    finally
                    {
                        cmd.Connection.Close();
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                return -1;
            }
        }

        /// <summary>
        /// A configuração da cópia de segurança feita ao fechar o gerenciador.
        /// </summary>
        public static Entidade.ManutencaoDB PesquisarManutencaoDB()
        {
            List<Entidade.ManutencaoDB> lista = new ManutencaoDB().Pesquisar("SELECT ManutencaoHabilitada FROM ManutencaoDB LIMIT 1",
                "Não foi possível pesquisar a manutenção do banco.",
                dr => new Entidade.ManutencaoDB() { ManutencaoHabilitada = LerBIT(dr, "ManutencaoHabilitada") });
            return lista.Count > 0 ? lista[0] : new Entidade.ManutencaoDB();
        }

        /// <summary>
        /// Cópia de segurança do banco do servidor (tipoConexao 1) na pasta Backup ao lado do programa.
        /// </summary>
        public static void CriarBKPSqlServer()
        {
            CopiarBase(PesquisarManutencaoDB());
        }

        /// <summary>
        /// Grava uma cópia do banco (pg_dump, formato custom) na pasta Backup ao lado do programa,
        /// com a data e a hora no nome. Uma falha do pg_dump lança a mensagem dele.
        /// </summary>
        public static void CopiarBase(Entidade.ManutencaoDB manutencao)
        {
            ConfigBD_Entidade config = ConfigBD_BI.getInstance();
            string pasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup");
            Directory.CreateDirectory(pasta);
            string arquivo = Path.Combine(pasta, config.NomeBD + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".backup");

            string[] servidor = (config.serverDB ?? "").Split(':');
            string porta = servidor.Length > 1 ? servidor[1] : "5432";
            ProcessStartInfo inicio = new ProcessStartInfo("pg_dump", string.Format("-h \"{0}\" -p {1} -U \"{2}\" -F c -f \"{3}\" \"{4}\"",
                servidor[0], porta, config.Usuario, arquivo, config.NomeBD));
            inicio.UseShellExecute = false;
            inicio.CreateNoWindow = true;
            inicio.RedirectStandardError = true;
            inicio.EnvironmentVariables["PGPASSWORD"] = config.Senha;
            using (Process processo = Process.Start(inicio))
            {
                string erro = processo.StandardError.ReadToEnd();
                processo.WaitForExit();
                if (processo.ExitCode != 0)
                {
                    throw new IOException("pg_dump: " + erro.Trim());
                }
            }
        }
    }
}
