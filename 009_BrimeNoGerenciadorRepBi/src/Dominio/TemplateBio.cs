/*
 * Writes employee fingerprint templates into three tables that share one column layout, one table
 * per reader technology. The public methods fix a table and hand the list to the private Excluir
 * or Inserir loops, which run one statement per template. A table name cannot be a query
 * parameter, so names are concatenated into the SQL: TabelaValida maps caller text onto the fixed
 * list, and TabelaDaTecnologia maps a template type to a name. GravarEnviadosSenior updates an
 * employee's templates and falls back to Inserir when no row matched.
 */
using System;
using System.Collections.Generic;
using BrimeNo.GerenciadorRep.Da.Conexao;
using BrimeNo.GerenciadorRep.Ferramentas;
using TemplatesBio = BrimeNo.GerenciadorRep.Bi.Entidade.TemplatesBio;
using UsuarioBio = BrimeNo.GerenciadorRep.Bi.Entidade.UsuarioBio;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Os templates dos empregados guardados por tecnologia do leitor: TemplatesNitgen (tipo 2),
    /// TemplatesCama (4) e TemplatesSagem (5). EnviadoSenior diz que o sistema de RH já os tem.
    /// </summary>
    public class TemplateBio : AcessoBancoComando
    {
        /// <summary>
        /// These are the only names TabelaValida returns; this order is also the order in which it
        /// checks them.
        /// </summary>
        private static readonly string[] tabelas = { "TemplatesNitgen", "TemplatesCama", "TemplatesSagem" };

        /// <summary>
        /// O nome de uma das três tabelas de templates, como está em tabelas; outro texto não vira
        /// nome de tabela.
        /// </summary>
        public static string TabelaValida(string tabela)
        {
            foreach (string nome in tabelas)
            {
                // The match ignores case: "templatessagem" matches, and the list's spelling
                // "TemplatesSagem" is returned. The list entry, not the caller's text, is what
                // reaches the SQL.
                if (nome.Equals(tabela, StringComparison.OrdinalIgnoreCase))
                {
                    return nome;
                }
            }
            // Any other text ends here, null included, since Equals with a null argument is false.
            throw new ArgumentException("Tabela de templates desconhecida: " + tabela);
        }

        /// <summary>
        /// A tabela do tipo de template: 4 Cama, 5 Sagem, os demais Nitgen.
        /// </summary>
        public static string TabelaDaTecnologia(int tipoTemplate)
        {
            // Everything other than 4 or 5 falls through to Nitgen: type 2 gives TemplatesNitgen,
            // and so do 0 and 9.
            return tipoTemplate == 4 ? "TemplatesCama" : tipoTemplate == 5 ? "TemplatesSagem" : "TemplatesNitgen";
        }

        public void ExcluirTemplates(List<TemplatesBio> listaTemplate)
        {
            Excluir("TemplatesNitgen", listaTemplate);
        }

        public void ExcluirTemplatesCAMA(List<TemplatesBio> listaTemplate)
        {
            Excluir("TemplatesCama", listaTemplate);
        }

        public void ExcluirTemplatesSagem(List<TemplatesBio> listaTemplate)
        {
            Excluir("TemplatesSagem", listaTemplate);
        }

        public void InserirTemplatesBioNitgenSenior(List<TemplatesBio> listaTemplate)
        {
            Inserir("TemplatesNitgen", listaTemplate);
        }

        public void InserirTemplatesCamaBioSenior(List<TemplatesBio> lstAux)
        {
            Inserir("TemplatesCama", lstAux);
        }

        public void InserirTemplatesSagemBioSenior(List<TemplatesBio> lstAux)
        {
            Inserir("TemplatesSagem", lstAux);
        }

        public void MarcarEnviadoSeniorPorEmpregado(int empregadoId, int empregadorId, string tabela)
        {
            // Every row of that employee under that employer is flagged, whatever its
            // IdBiometrico.
            Executar("UPDATE " + TabelaValida(tabela) + " SET EnviadoSenior = true WHERE EmpregadoID = @EmpregadoID AND EmpregadorID = @EmpregadorID",
                "Não foi possível marcar os templates enviados.", ValidaInteiro("@EmpregadoID", empregadoId), ValidaInteiro("@EmpregadorID", empregadorId));
        }

        /// <summary>
        /// Os templates de um empregador são apagados pelo id biométrico ou, quando há, pelo empregado.
        /// </summary>
        private void Excluir(string tabela, List<TemplatesBio> listaTemplate)
        {
            foreach (TemplatesBio template in listaTemplate)
            {
                // A row goes when it belongs to the employer and either has the same IdBiometrico
                // or, for a positive EmpregadoID, the same employee. Employer 3 with IdBiometrico
                // 100 and EmpregadoID 0 removes only the id 100 rows, while EmpregadoID 42 also
                // removes all of employee 42's rows. The > 0 test keeps an unset employee id of 0
                // from matching rows stored with EmpregadoID 0.
                Executar("DELETE FROM " + tabela + " WHERE EmpregadorID = @EmpregadorID AND (IdBiometrico = @IdBiometrico "
                       + "OR (@EmpregadoID > 0 AND EmpregadoID = @EmpregadoID))", "Não foi possível excluir os templates.",
                    ValidaInteiro("@EmpregadorID", template.EmpregadorID), ValidaLong("@IdBiometrico", template.IdBiometrico),
                    ValidaInteiro("@EmpregadoID", template.EmpregadoID));
            }
        }

        /// <summary>
        /// Templates que vêm do sistema de RH: ele já os tem.
        /// </summary>
        private void Inserir(string tabela, List<TemplatesBio> listaTemplate)
        {
            foreach (TemplatesBio template in listaTemplate)
            {
                // EnviadoSenior is written as the literal true, not taken from the template; the
                // other nine columns come from parameters.
                Executar("INSERT INTO " + tabela + " (EmpregadoID, EmpregadorID, IdBiometrico, TipoTemplate, NivelSeguranca, Pis, Senha, Template1, Template2, EnviadoSenior) "
                       + "VALUES (@EmpregadoID, @EmpregadorID, @IdBiometrico, @TipoTemplate, @NivelSeguranca, @Pis, @Senha, @Template1, @Template2, true)",
                    "Não foi possível incluir os templates.", ValidaInteiro("@EmpregadoID", template.EmpregadoID),
                    ValidaInteiro("@EmpregadorID", template.EmpregadorID), ValidaLong("@IdBiometrico", template.IdBiometrico),
                    ValidaInteiro("@TipoTemplate", template.TipoTemplate), ValidaInteiro("@NivelSeguranca", template.NivelSeguranca),
                    ValidaString("@Pis", template.Pis), ValidaString("@Senha", template.Senha),
                    ValidaString("@Template1", template.Template1), ValidaString("@Template2", template.Template2));
            }
        }

        /// <summary>
        /// Os templates lidos de um REP e enviados ao sistema de RH passam a ser os do empregado.
        /// </summary>
        internal void GravarEnviadosSenior(string tabela, SortableBindingList<UsuarioBio> enviados)
        {
            foreach (UsuarioBio usuario in enviados)
            {
                // Executar's result is used as the number of rows changed. Every row of the
                // employee under that employer gets both templates and the local DateTime.Now as
                // DataCadastro.
                int alterados = Executar("UPDATE " + tabela + " SET Template1 = @Template1, Template2 = @Template2, EnviadoSenior = true, "
                                       + "DataCadastro = @Data WHERE EmpregadoID = @EmpregadoID AND EmpregadorID = @EmpregadorID",
                    "Não foi possível gravar os templates enviados.", ValidaString("@Template1", usuario.Template1),
                    ValidaString("@Template2", usuario.Template2), ValidaData("@Data", DateTime.Now),
                    ValidaInteiro("@EmpregadoID", usuario.EmpregadoId), ValidaInteiro("@EmpregadorID", usuario.EmpregadorID));
                // With no matching row, the templates are inserted instead. NivelSeguranca is left
                // unset on the TemplatesBio built here. DataCadastro is not among Inserir's
                // columns, so this path does not write the timestamp the update writes.
                if (alterados == 0)
                {
                    Inserir(tabela, new List<TemplatesBio>() { new TemplatesBio() { EmpregadoID = usuario.EmpregadoId, EmpregadorID = usuario.EmpregadorID,
                        IdBiometrico = (long)usuario.IdBiometria, TipoTemplate = usuario.TipoTemplate, Pis = usuario.Pis, Senha = usuario.Senha,
                        Template1 = usuario.Template1, Template2 = usuario.Template2 } });
                }
            }
        }
    }
}
