using System;
using System.Collections.Generic;
using BrimeNo.GerenciadorRep.Da.Conexao;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// A marca "REP em uso" que o serviço e os gerenciadores veem (tabela RepComunicacao): quem
    /// vai falar com um REP o marca e o libera ao terminar, para que dois processos não falem com
    /// ele ao mesmo tempo. As máquinas são comparadas pelo nome em maiúsculas.
    /// </summary>
    public class EnvironmentHelper : AcessoBancoComando
    {
        /// <summary>
        /// Os REPs que este processo marcou e ainda não liberou.
        /// </summary>
        private static readonly HashSet<int> marcadosAqui = new HashSet<int>();

        internal static string NomeMaquina
        {
            get { return Environment.MachineName.ToUpper().Trim(); }
        }

        /// <summary>
        /// O nome dado é o desta máquina?
        /// </summary>
        public static bool VerifyMachineName(string nomeMaquina)
        {
            return NomeMaquina.Equals((nomeMaquina ?? "").ToUpper().Trim());
        }

        public static void SetarRepEmUso(int repId)
        {
            EnvironmentHelper dao = new EnvironmentHelper();
            dao.Executar("INSERT INTO RepComunicacao (RepId, NomeMaquina, DataUso) VALUES (@RepId, @NomeMaquina, @DataUso) "
                       + "ON CONFLICT (RepId) DO UPDATE SET NomeMaquina = @NomeMaquina, DataUso = @DataUso",
                "Não foi possível marcar o REP em uso.", dao.ValidaInteiro("@RepId", repId), dao.ValidaString("@NomeMaquina", NomeMaquina), dao.ValidaData("@DataUso", DateTime.Now));
            lock (marcadosAqui)
            {
                marcadosAqui.Add(repId);
            }
        }

        /// <summary>
        /// O REP está marcado em uso (por qualquer máquina)?
        /// </summary>
        public static bool RepEmUso(int repId)
        {
            EnvironmentHelper dao = new EnvironmentHelper();
            return dao.Pesquisar("SELECT RepId FROM RepComunicacao WHERE RepId = @RepId", "Não foi possível pesquisar o uso do REP.",
                dr => dr.GetInt32(0), dao.ValidaInteiro("@RepId", repId)).Count > 0;
        }

        /// <summary>
        /// O REP está marcado em uso por outro processo (o serviço ou outro gerenciador)? As marcas
        /// que este processo fez não contam.
        /// </summary>
        public static bool RepEmUsoPorOutro(int repId)
        {
            lock (marcadosAqui)
            {
                if (marcadosAqui.Contains(repId))
                {
                    return false;
                }
            }
            return RepEmUso(repId);
        }

        public static void LiberarRep(int repId)
        {
            EnvironmentHelper dao = new EnvironmentHelper();
            dao.Executar("DELETE FROM RepComunicacao WHERE RepId = @RepId", "Não foi possível liberar o REP.", dao.ValidaInteiro("@RepId", repId));
            lock (marcadosAqui)
            {
                marcadosAqui.Remove(repId);
            }
        }

        /// <summary>
        /// Libera todos os REPs que esta máquina marcou.
        /// </summary>
        public static void LiberarRep()
        {
            RepComunicacaoBI.ExcluirMaquinaComunicacao(NomeMaquina);
            lock (marcadosAqui)
            {
                marcadosAqui.Clear();
            }
        }
    }

    /// <summary>
    /// As marcas de REP em uso por máquina.
    /// </summary>
    public class RepComunicacaoBI : AcessoBancoComando
    {
        public static void ExcluirMaquinaComunicacao(string nomeMaquina)
        {
            RepComunicacaoBI dao = new RepComunicacaoBI();
            dao.Executar("DELETE FROM RepComunicacao WHERE NomeMaquina = @NomeMaquina", "Não foi possível liberar os REPs da máquina.",
                dao.ValidaString("@NomeMaquina", nomeMaquina));
        }
    }
}
