using System;
using System.Collections.Generic;
using BrimeNo.GerenciadorRep.Da.Conexao;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// As telas que um gerenciador ainda tem de recarregar.
    /// </summary>
    public class MultiGerenciador
    {
        public bool AtualizaEmpregado { get; set; }
        public bool AtualizaEmpregador { get; set; }
        public bool AtualizaRep { get; set; }
    }

    /// <summary>
    /// Avisos de recarga entre o serviço e os gerenciadores abertos em várias máquinas (tabela
    /// MultiGerenciador, uma linha por máquina): quem altera dados marca o aviso para todas as
    /// máquinas, e cada gerenciador lê os seus, recarrega e os limpa.
    /// </summary>
    public class MultiGerenciadorBI : AcessoBancoComando
    {
        /// <summary>
        /// Os avisos desta máquina; a primeira leitura a inscreve na lista.
        /// </summary>
        public static MultiGerenciador RecuperaInstancia()
        {
            MultiGerenciadorBI dao = new MultiGerenciadorBI();
            dao.Executar("INSERT INTO MultiGerenciador (NomeMaquina) VALUES (@NomeMaquina) ON CONFLICT (NomeMaquina) DO NOTHING",
                "Não foi possível inscrever a máquina.", dao.ValidaString("@NomeMaquina", EnvironmentHelper.NomeMaquina));
            List<MultiGerenciador> lista = dao.Pesquisar("SELECT AtualizaEmpregado, AtualizaEmpregador, AtualizaRep FROM MultiGerenciador WHERE NomeMaquina = @NomeMaquina",
                "Não foi possível pesquisar as atualizações da máquina.",
                dr => new MultiGerenciador() { AtualizaEmpregado = LerBIT(dr, "AtualizaEmpregado"), AtualizaEmpregador = LerBIT(dr, "AtualizaEmpregador"), AtualizaRep = LerBIT(dr, "AtualizaRep") },
                dao.ValidaString("@NomeMaquina", EnvironmentHelper.NomeMaquina));
            return lista.Count > 0 ? lista[0] : new MultiGerenciador();
        }

        public static void AtualizaEmpregado()
        {
            Marcar("AtualizaEmpregado = true");
        }

        public static void AtualizaEmpregador()
        {
            Marcar("AtualizaEmpregador = true");
        }

        public static void AtualizaRep()
        {
            Marcar("AtualizaRep = true");
        }

        public static void AtualizarArquivoAFD()
        {
            Marcar("AtualizaArquivoAFD = true");
        }

        /// <summary>
        /// Esta máquina fez as recargas pedidas.
        /// </summary>
        public static void AtualizacaoConcluida()
        {
            MultiGerenciadorBI dao = new MultiGerenciadorBI();
            dao.Executar("UPDATE MultiGerenciador SET AtualizaEmpregado = false, AtualizaEmpregador = false, AtualizaRep = false, AtualizaArquivoAFD = false "
                       + "WHERE NomeMaquina = @NomeMaquina", "Não foi possível concluir as atualizações da máquina.",
                dao.ValidaString("@NomeMaquina", EnvironmentHelper.NomeMaquina));
        }

        public static void ExcluirMaquinaDaLista(string nomeMaquina)
        {
            MultiGerenciadorBI dao = new MultiGerenciadorBI();
            dao.Executar("DELETE FROM MultiGerenciador WHERE NomeMaquina = @NomeMaquina", "Não foi possível retirar a máquina da lista.",
                dao.ValidaString("@NomeMaquina", nomeMaquina));
        }

        private static void Marcar(string atribuicao)
        {
            new MultiGerenciadorBI().Executar("UPDATE MultiGerenciador SET " + atribuicao, "Não foi possível avisar os gerenciadores.");
        }
    }
}
