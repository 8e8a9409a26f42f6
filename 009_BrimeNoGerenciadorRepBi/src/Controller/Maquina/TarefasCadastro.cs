using System.Collections.Generic;
using System.Linq;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    /// <summary>
    /// Sends the REP its employer as the database has it (document, CEI, company name, place); the
    /// REP writes an AFD employer record.
    /// </summary>
    public class GerenciadorConfigEmpregador : TarefaAbstrata
    {
        protected GerenciadorConfigEmpregador(RepBase rep)
            : base(rep)
        {
        }

        public static GerenciadorConfigEmpregador getInstance(RepBase rep)
        {
            return new GerenciadorConfigEmpregador(rep);
        }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            Entidade.Empregador empregador = new Empregador().PesquisarEmpregadorDeUmREP(Rep.RepId);
            if (empregador.EmpregadorId == 0)
            {
                return Falha("O REP " + Rep.Desc + " não tem empregador cadastrado.");
            }
            Dispositivo.ConfigurarEmpregador(empregador.isCnpj ? 1 : 2, Digitos(empregador.isCnpj ? empregador.Cnpj : empregador.Cpf),
                Digitos(empregador.Cei), empregador.RazaoSocial ?? "", empregador.Local ?? "");
            // FINALIZADO_COM_SUCESSO, the name the REP Plus handler reads, is this same value.
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                "Empregador " + empregador.RazaoSocial + " enviado");
        }

        internal static string Digitos(string texto)
        {
            return new string((texto ?? "").Where(char.IsDigit).ToArray());
        }
    }

    public class GerenciadorConfigEmpregadorRepPlus : GerenciadorConfigEmpregador
    {
        private GerenciadorConfigEmpregadorRepPlus(RepBase rep)
            : base(rep)
        {
        }

        public static new GerenciadorConfigEmpregadorRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorConfigEmpregadorRepPlus(rep);
        }
    }

    /// <summary>
    /// Replaces the REP's employee list with the database's: the employees of the REP's group when
    /// the service sends them (ChamadaPeloDriverSenior), else those of its employer. Each one goes
    /// by PIS, or by CPF from firmware 5 on (the other when that one is missing), with its cards
    /// and password; one with neither is left out. The REP writes an AFD record per change.
    /// </summary>
    public class GerenciadorConfigEmpregados : TarefaAbstrata
    {
        /// <summary>
        /// false: the employees the REP has and the database does not are kept.
        /// </summary>
        private readonly bool sincronizar;

        protected GerenciadorConfigEmpregados(RepBase rep, bool sincronizar)
            : base(rep)
        {
            this.sincronizar = sincronizar;
        }

        public static GerenciadorConfigEmpregados getInstance(RepBase rep)
        {
            return new GerenciadorConfigEmpregados(rep, true);
        }

        public bool ChamadaPeloDriverSenior { get; set; }

        protected override NotificarParaUsuarioEventArgs Processar()
        {
            Empregado empregadoDa = new Empregado();
            List<Entidade.Empregado> doBanco = ChamadaPeloDriverSenior
                ? empregadoDa.PesquisarEmpregadosPorEmpregadorSenior(Rep.grupoId).ToList()
                : empregadoDa.PesquisarEmpregadosPorEmpregador(new Empregador().PesquisarEmpregadorDeUmREP(Rep.RepId).EmpregadorId).ToList();

            List<EmpregadoRep> lista = new List<EmpregadoRep>();
            foreach (Entidade.Empregado empregado in doBanco)
            {
                string identificador = Identificador(Rep, empregado.Pis, empregado.Cpf);
                if (identificador == "" || lista.Any(e => e.Identificador == identificador))
                {
                    continue;
                }
                lista.Add(new EmpregadoRep
                {
                    Identificador = identificador,
                    Nome = empregado.Nome ?? "",
                    Cartoes = new[] { empregado.Cartao, empregado.CartaoBarras, empregado.CartaoProx, empregado.Teclado }
                        .Where(c => c != 0).Distinct().Select(c => c.ToString()).ToList(),
                    Senha = empregado.Senha ?? ""
                });
            }
            if (!sincronizar)
            {
                lista.AddRange(Dispositivo.LerEmpregados().Where(r => !lista.Any(e => e.Identificador == r.Identificador.TrimStart('0'))));
            }

            NotificarProgresso("Enviando " + lista.Count + " empregados");
            int[] total = Dispositivo.ConfigurarEmpregados(lista);
            // FINALIZADO_COM_SUCESSO, the name the REP Plus handler reads, is this same value.
            return CriarNotificacao(EnumEstadoNotificacaoParaUsuario.Sucesso, EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso,
                string.Format("{0} empregados no REP: {1} incluídos, {2} alterados, {3} excluídos", lista.Count, total[0], total[1], total[2]));
        }

        /// <summary>
        /// The id an employee has on the REP: the PIS, or the CPF from firmware 5 on (the other when
        /// that one is missing), in digits without leading zeros; "" when it has neither.
        /// </summary>
        internal static string Identificador(RepBase rep, string pis, string cpf)
        {
            pis = GerenciadorConfigEmpregador.Digitos(pis).TrimStart('0');
            cpf = GerenciadorConfigEmpregador.Digitos(cpf).TrimStart('0');
            return rep.VersaoFW >= 5 ? (cpf != "" ? cpf : pis) : (pis != "" ? pis : cpf);
        }
    }

    public class GerenciadorConfigEmpregadosRepPlus : GerenciadorConfigEmpregados
    {
        private GerenciadorConfigEmpregadosRepPlus(RepBase rep, bool enviarSincronizacao)
            : base(rep, enviarSincronizacao)
        {
        }

        public static new GerenciadorConfigEmpregadosRepPlus getInstance(RepBase rep)
        {
            return new GerenciadorConfigEmpregadosRepPlus(rep, true);
        }

        /// <summary>
        /// enviarSincronizacao false: the REP keeps the employees the database does not list.
        /// </summary>
        public static GerenciadorConfigEmpregadosRepPlus getInstance(RepBase rep, bool enviarSincronizacao)
        {
            return new GerenciadorConfigEmpregadosRepPlus(rep, enviarSincronizacao);
        }

        public bool ChamadaPeloSenior
        {
            get { return ChamadaPeloDriverSenior; }
            set { ChamadaPeloDriverSenior = value; }
        }
    }
}
