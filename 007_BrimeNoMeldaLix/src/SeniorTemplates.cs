/*
 * Copies each biometric user in a list into an EnvioTemplatesRep record tied to one REP and its
 * employer. It stores the record through EnvioREP only when TemplateEnvioRepExiste reports no
 * match. Stored records carry Acao "I" and Enviado false, and getInstance lazily creates one
 * shared instance.
 */
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.MeldaLix
{
    public class SeniorTemplates
    {
        #region Singleton

        private static SeniorTemplates objetoUnico;
        public static SeniorTemplates getInstance()
        {
            if (objetoUnico == null)
            {
                objetoUnico = new SeniorTemplates();
            }
            return objetoUnico;
        }
        #endregion

        /// <summary>
        /// Método responsável em inserir os cadastro de usuário no banco de dados do driverrep
        /// </summary>
        public void InserirTemplatesEnvio(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase entRep, SortableBindingList<UsuarioBio> lstUsuarios)
        {
            // A single EnvioREP is reused for every existence check and insert in the loop.
            EnvioREP Enviorep = new EnvioREP();
            EnvioTemplatesRep enviotem;

            // An empty list inserts nothing.
            foreach (UsuarioBio usuario_temp in lstUsuarios)
            {
                enviotem = new EnvioTemplatesRep();
                enviotem.empregadorID = entRep.EmpregadorId;
                enviotem.Rep = entRep.RepId;
                enviotem.Nome = usuario_temp.Nome;
                enviotem.Senha = usuario_temp.Senha;
                enviotem.Template1 = usuario_temp.Template1;
                enviotem.Template2 = usuario_temp.Template2;
                enviotem.TipoTemplate = usuario_temp.TipoTemplate;
                enviotem.Enviado = false;
                // The existence check sees the record with Acao "E". Only records that are about
                // to be inserted are switched to "I".
                enviotem.Acao = "E";
                enviotem.empregadoID = usuario_temp.EmpregadoId;

                // Users whose record already exists are skipped, so calling this again with the
                // same list adds no duplicates.
                if (!Enviorep.TemplateEnvioRepExiste(enviotem))
                {
                    enviotem.Acao = "I";
                    Enviorep.InserirTemplatesEnvioREPSenior(enviotem);
                }

            }
        }
    }
}
