using System;
using System.Collections.Generic;
using System.IO;
using BrimeNo.GerenciadorRep.Da.Conexao;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// A versão do banco (tabela VersaoBD) e a sua atualização pelo script que acompanha o programa.
    /// </summary>
    public class AtualizadorBI : AcessoBancoComando
    {
        /// <summary>
        /// A versão do banco que o script do programa cria.
        /// </summary>
        public const string VersaoAtual = "2.0.0.0";

        /// <summary>
        /// A versão gravada no banco, como "2.0.0.0"; "0.0.0.0" quando não há.
        /// </summary>
        public static string RecuperarVersaoBD()
        {
            List<string> versoes = new AtualizadorBI().Pesquisar("SELECT Versao FROM VersaoBD LIMIT 1", "Não foi possível pesquisar a versão do banco.",
                dr => LerString(dr, "Versao"));
            return versoes.Count > 0 ? versoes[0] : "0.0.0.0";
        }

        /// <summary>
        /// Na partida do serviço: um banco de versão anterior (ou sem versão) recebe o script do
        /// programa, que só cria o que falta. Uma falha só é registrada, e o serviço segue.
        /// </summary>
        public static void VerificaAtualizacaoDriverSenior()
        {
            try
            {
                string versao;
                try
                {
                    versao = RecuperarVersaoBD();
                }
                catch (Exception)
                {
                    versao = "0.0.0.0";
                }
                if (new Version(versao) < new Version(VersaoAtual))
                {
                    string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                        "DB", "Script", "PostgreSQL", "CriaDataBaseDriverRepBrimeno.sql"));
                    new AtualizadorBI().Executar(script, "Não foi possível atualizar o banco.");
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
            }
        }
    }
}
