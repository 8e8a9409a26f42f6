using System.Collections.Generic;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da.Conexao;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Os arquivos AFD gerados, por empregador e por REP.
    /// </summary>
    public class ArquivoBilhete : AcessoBancoComando
    {
        private const string consulta = "SELECT ArquivoId, EmpregadorId, RepId, NomeArquivo, DataGeracao FROM ArquivoBilhete ";

        public SortableBindingList<Entidade.ArquivoBilhete> PesquisarArquivoAFDPorEmpregador(int empregadorId)
        {
            return Lista(Pesquisar(consulta + "WHERE EmpregadorId = @Id ORDER BY DataGeracao DESC",
                "Não foi possível pesquisar os arquivos AFD.", LerArquivo, ValidaInteiro("@Id", empregadorId)));
        }

        public SortableBindingList<Entidade.ArquivoBilhete> PesquisarArquivoAFDPorREP(int repId)
        {
            return Lista(Pesquisar(consulta + "WHERE RepId = @Id ORDER BY DataGeracao DESC",
                "Não foi possível pesquisar os arquivos AFD.", LerArquivo, ValidaInteiro("@Id", repId)));
        }

        /// <summary>
        /// Registra um arquivo AFD gerado e põe nele o id novo.
        /// </summary>
        public void InserirArquivoAFD(Entidade.ArquivoBilhete arquivoEnt)
        {
            arquivoEnt.ArquivoId = ConsultarInteiro("INSERT INTO ArquivoBilhete (EmpregadorId, RepId, NomeArquivo, DataGeracao)"
                + " VALUES (@EmpregadorId, @RepId, @NomeArquivo, @DataGeracao) RETURNING ArquivoId", "Não foi possível registrar o arquivo AFD.",
                ValidaInteiro("@EmpregadorId", arquivoEnt.EmpregadorId), ValidaInteiro("@RepId", arquivoEnt.RepId),
                ValidaString("@NomeArquivo", arquivoEnt.NomeArquivo), ValidaData("@DataGeracao", arquivoEnt.DataGeracao));
        }

        /// <summary>
        /// Devolve as linhas excluídas; sem arquivo escolhido, 0.
        /// </summary>
        public int ExcluirArquivoAFDPorEmpregador(Entidade.ArquivoBilhete arquivoEnt)
        {
            if (arquivoEnt == null)
            {
                return 0;
            }
            return Executar("DELETE FROM ArquivoBilhete WHERE ArquivoId = @ArquivoId AND EmpregadorId = @EmpregadorId", "Não foi possível excluir o arquivo AFD.",
                ValidaInteiro("@ArquivoId", arquivoEnt.ArquivoId), ValidaInteiro("@EmpregadorId", arquivoEnt.EmpregadorId));
        }

        private static Entidade.ArquivoBilhete LerArquivo(DbDataReader dr)
        {
            Entidade.ArquivoBilhete arquivo = new Entidade.ArquivoBilhete();
            arquivo.ArquivoId = LerInteiro(dr, "ArquivoId");
            arquivo.EmpregadorId = LerInteiro(dr, "EmpregadorId");
            arquivo.RepId = LerInteiro(dr, "RepId");
            arquivo.NomeArquivo = LerString(dr, "NomeArquivo");
            arquivo.DataGeracao = Data(dr, "DataGeracao");
            return arquivo;
        }
    }

    /// <summary>
    /// O arquivo CFG (formato de cartão Telemática) de cada REP.
    /// </summary>
    public class ArquivoCFGBI : AcessoBancoComando
    {
        /// <summary>
        /// O arquivo do REP; quando ele não tem, um arquivo vazio (ID 0, CFG vazio), que as duas
        /// telas que o pesquisam leem assim.
        /// </summary>
        public Entidade.ArquivoCFGEntity PesquisarArquivoCFGPorRepID(int repId)
        {
            List<Entidade.ArquivoCFGEntity> lista = Pesquisar("SELECT ID, NomeEmpresa, CFG FROM ArquivoCFG WHERE RepId = @RepId ORDER BY ID DESC LIMIT 1",
                "Não foi possível pesquisar o arquivo CFG do REP.",
                dr => new Entidade.ArquivoCFGEntity() { ID = LerInteiro(dr, "ID"), NomeEmpresa = LerString(dr, "NomeEmpresa"), CFG = Texto(dr, "CFG") },
                ValidaInteiro("@RepId", repId));
            return lista.Count > 0 ? lista[0] : new Entidade.ArquivoCFGEntity() { CFG = "" };
        }

        /// <summary>
        /// O arquivo CFG passa a ser o do REP, no lugar do que ele tinha.
        /// </summary>
        public void GravarArquivoCFG(int repId, string nomeEmpresa, string cfg)
        {
            ExcluirArquivoCFGPorRepID(repId);
            Executar("INSERT INTO ArquivoCFG (RepId, NomeEmpresa, CFG) VALUES (@RepId, @NomeEmpresa, @CFG)", "Não foi possível gravar o arquivo CFG do REP.",
                ValidaInteiro("@RepId", repId), ValidaString("@NomeEmpresa", nomeEmpresa), ValidaString("@CFG", cfg));
        }

        public void ExcluirArquivoCFGPorRepID(int repId)
        {
            Executar("DELETE FROM ArquivoCFG WHERE RepId = @RepId", "Não foi possível excluir o arquivo CFG do REP.", ValidaInteiro("@RepId", repId));
        }
    }

    /// <summary>
    /// O horário em que o gerenciador gera o arquivo AFD; o gerenciador não lê nada dele.
    /// </summary>
    public class HorarioGerarArquivoAFD
    {
        public static Entidade.HorarioGerarArquivoAFD PesquisarHorarioGerarArquivoAFD()
        {
            return new Entidade.HorarioGerarArquivoAFD();
        }
    }
}
