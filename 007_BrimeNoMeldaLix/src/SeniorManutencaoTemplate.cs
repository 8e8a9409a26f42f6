/*
 * Turns employee biometric data into template rows and queued device records for REP devices
 * (RepBase), for both inserting and excluding templates. On the insert path,
 * ProcessoInsercaoBiometrica or MontarListaTemplates check an employee's templates against the
 * device's biometric technology. Valid ones are converted to hex strings by CarregarTemplateBio
 * and appended to caller-owned TemplatesBio and UsuarioBio lists. InserirTemplates then rewrites
 * the local template tables grouped by TipoTemplate and queues send rows through
 * InserirTemplatesEnvio. On the exclusion path, UsuarioBio entries are built per card, "E" rows
 * are queued by the InserirTemplatesExclusao overloads, and stored templates are removed through
 * EnvioREP.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using Tallania.Entidades;
using Tallania.Evento;
using BrimeNo.IxvaTix.Properties;
using Empregado = BrimeNo.GerenciadorRep.Bi.Entidade.Empregado;
using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;

namespace BrimeNo.MeldaLix
{
    /// <summary>
    /// Holds no fields; every method creates its own EnvioREP or TemplateBio objects, so the only
    /// state shared between calls is the lists the caller passes in.
    /// </summary>
    public class SeniorManutencaoTemplate
    {
        /// <summary>
        /// Faz a exclusão a partir do identificar biométrico
        /// </summary>
        public void MontarExclusaoTemplatePorEmpregado(RepBase entRep, Empregado entEmpregado, List<Cartao> listaCartao)
        {
            try
            {
                List<UsuarioBio> lstUsuariosBio = new List<UsuarioBio>();
                EnvioREP envioDominio = new EnvioREP();
                UsuarioBio bio;

                foreach (Cartao c in listaCartao)
                {
                    // Without a biometric technology no UsuarioBio is built, the list stays empty
                    // and InserirTemplatesExclusao queues nothing.
                    if (entRep.TecnologiaBiometrica > 0)
                    {       
                        // Convert.ToByte throws for technology values above 255, and
                        // CarregarUsuarioBioExclusao throws when the card number is not numeric;
                        // either ends in the catch below.
                        bio = CarregarUsuarioBioExclusao(c, entEmpregado, Convert.ToByte(entRep.TecnologiaBiometrica));
                        lstUsuariosBio.Add(bio);
                        // Stored templates are deleted right away, card by card, before any
                        // exclusion row is queued at the end; deletions already made stay done if
                        // a later card throws.
                        envioDominio.ExcluirTemplatesRepUsuarioSenior(entEmpregado.EmpregadoId, bio.TipoTemplate);
                    }
                }
                
                // Queues one "E" row per collected user; the card used is the user's IdBiometria
                // unless the device is a RepPlus.
                InserirTemplatesExclusao(entRep, lstUsuariosBio);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "Não foi possível excluir o empregado: " + ex.Message);
            }
        }

        /// <summary>
        /// The PIS is normalised by dropping dots and dashes and left-padding with zeros to 11
        /// characters, e.g. "123.4567.890-1" becomes "12345678901" and "123" becomes "00000000123";
        /// the RepPlus branches later parse it with Convert.ToUInt64.
        /// </summary>
        public UsuarioBio CarregarUsuarioBioExclusao(Cartao cartao, Empregado entEmpregado, byte tecnologia)
        {
            return new UsuarioBio
            {
                EmpregadorID = entEmpregado.EmpregadorId,
                EmpregadoId = entEmpregado.EmpregadoId,
                IdBiometria = Convert.ToUInt64(cartao.NumeroCartao),
                Pis = entEmpregado.Pis.Replace(".","").Replace("-","").PadLeft(11,'0'),
                TipoTemplate = GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[tecnologia]
            };
        }


        /// <summary>
        /// Builds one send row per user, but takes the card and employee id from entEmpregado: the
        /// PIS for a RepPlus device, CartaoProx when TerminalId is 7, otherwise CartaoBarras.
        /// </summary>
        public void InserirTemplatesEnvio(RepBase entRep, List<UsuarioBio> lstUsuarios, Empregado entEmpregado)
        {
            // With an empty list nothing happens and no EnvioREP is created.
            if (lstUsuarios.Count > 0)
            {
                EnvioREP envioDominio = new EnvioREP();
                EnvioTemplatesRep envioTemplate;
                foreach (UsuarioBio u in lstUsuarios)
                {
                    envioTemplate = new EnvioTemplatesRep();
                    envioTemplate.empregadorID = entRep.EmpregadorId;
                    envioTemplate.Rep = entRep.RepId;
                    // Needs u.Pis to hold digits only; CarregarTemplateBio copies the employee PIS
                    // unchanged, and a FormatException here propagates to the caller
                    // (InserirTemplates logs it).
                    if (SeniorTerminal.getInstance().RepPlus(entRep.TerminalId))
                    {
                        //Envia o PIS para o REP Plus (ID do funcionario);
                        envioTemplate.Cartao = System.Convert.ToUInt64(u.Pis);
                    }
                    else
                    {
                        switch (entRep.TerminalId)
                        {
                            case 7:
                                envioTemplate.Cartao = entEmpregado.CartaoProx;
                                break;
                            default:
                                envioTemplate.Cartao = entEmpregado.CartaoBarras;
                                break;
                        }

                    }
                    envioTemplate.empregadoID = entEmpregado.EmpregadoId;
                    envioTemplate.Nome = u.Nome;
                    envioTemplate.Senha = u.Senha;
                    envioTemplate.Template1 = u.Template1;
                    envioTemplate.Template2 = u.Template2;
                    envioTemplate.TipoTemplate = u.TipoTemplate;
                    // Enviado false leaves the row pending for sending.
                    envioTemplate.Enviado = false;
                    envioTemplate.Acao = "E";
                    // The existence check is made while Acao is still "E"; only when no match is
                    // reported is Acao switched to "I" and the row inserted, so a reported row is
                    // never added twice.
                    if (envioDominio.TemplateEnvioRepExiste(envioTemplate) == false)
                    {
                        envioTemplate.Acao = "I";
                        envioDominio.InserirTemplatesEnvioREPSenior(envioTemplate);
                    }
                }
            }
        }

        /// <summary>
        /// Queues exclusion rows from the users alone: the card is the PIS on a RepPlus device,
        /// else u.IdBiometria, and null name, password or templates become placeholder text so no
        /// field is stored as null.
        /// </summary>
        public void InserirTemplatesExclusao(RepBase entRep, List<UsuarioBio> lstUsuarios)
        {

                EnvioREP envioDominio = new EnvioREP();
                EnvioTemplatesRep envioTemplate;
                foreach (UsuarioBio u in lstUsuarios)
                {
                    envioTemplate = new EnvioTemplatesRep();
                    envioTemplate.empregadorID = entRep.EmpregadorId;
                    envioTemplate.Rep = entRep.RepId;
                    if (SeniorTerminal.getInstance().RepPlus(entRep.TerminalId))
                    {
                        //Envia o PIS para o REP Plus (ID do funcionario);
                        envioTemplate.Cartao = System.Convert.ToUInt64(u.Pis);
                    }
                    else
                    {
                        envioTemplate.Cartao = u.IdBiometria;
                    }
                    envioTemplate.empregadoID = u.EmpregadoId;
                    envioTemplate.Nome = u.Nome != null ? u.Nome : "Não cadastrado";
                    envioTemplate.Senha = u.Senha != null ? u.Senha : "";
                    envioTemplate.Template1 = u.Template1 != null ? u.Template1 : "";
                    envioTemplate.Template2 = u.Template2 != null ? u.Template2 : "";
                    envioTemplate.TipoTemplate = u.TipoTemplate;
                    envioTemplate.TipoTemplate = GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[entRep.TecnologiaBiometrica];
                    envioTemplate.Enviado = false;
                    envioTemplate.Acao = "E";
                    // Rows are only queued for a nonzero card that neither TemplateEnvioRepExiste
                    // nor TemplateEnvioRepExisteNoRepSenior reports; && short-circuits, so a zero
                    // card skips both lookups.
                    if (envioTemplate.Cartao != 0 && envioDominio.TemplateEnvioRepExiste(envioTemplate) == false
                        && envioDominio.TemplateEnvioRepExisteNoRepSenior(envioTemplate) == false)
                    {

                        envioDominio.InserirTemplatesEnvioREPSenior(envioTemplate);
                    }
                }
        }


        /// <summary>
        /// Same as the two-argument overload, except that the card and employee id come from
        /// entEmpregado (CartaoProx for TerminalId 7, else CartaoBarras), and each queued row is
        /// followed by deleting that employee's stored templates of the mapped type.
        /// </summary>
        public void InserirTemplatesExclusao(RepBase entRep, List<UsuarioBio> lstUsuarios, Empregado entEmpregado)
        {

                EnvioREP envioDominio = new EnvioREP();
                EnvioTemplatesRep envioTemplate;
                foreach (UsuarioBio u in lstUsuarios)
                {
                    envioTemplate = new EnvioTemplatesRep();
                    envioTemplate.empregadorID = entRep.EmpregadorId;
                    envioTemplate.Rep = entRep.RepId;
                    if (SeniorTerminal.getInstance().RepPlus(entRep.TerminalId))
                    {
                        //Envia o PIS para o REP Plus (ID do funcionario);
                        envioTemplate.Cartao = System.Convert.ToUInt64(u.Pis);
                    }
                    else
                    {
                        switch (entRep.TerminalId)
                        {
                            case 7:
                                envioTemplate.Cartao = entEmpregado.CartaoProx;
                                break;
                            default:
                                envioTemplate.Cartao = entEmpregado.CartaoBarras;
                                break;
                        }

                    }
                    envioTemplate.empregadoID = entEmpregado.EmpregadoId;
                    envioTemplate.Nome = u.Nome != null ? u.Nome : "Não cadastrado";
                    envioTemplate.Senha = u.Senha != null ? u.Senha : "";
                    envioTemplate.Template1 = u.Template1 != null ? u.Template1 : "";
                    envioTemplate.Template2 = u.Template2 != null ? u.Template2 : "";
                    envioTemplate.TipoTemplate = GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[entRep.TecnologiaBiometrica];
                    envioTemplate.Enviado = false;
                    envioTemplate.Acao = "E";
                     // A zero employee id skips both the insert and the deletion.
                     if (envioTemplate.empregadoID != 0 && envioDominio.TemplateEnvioRepExiste(envioTemplate) == false)
                        {

                            envioDominio.InserirTemplatesEnvioREPSenior(envioTemplate);
                            envioDominio.ExcluirTemplatesRepUsuarioSenior(Convert.ToInt64(entEmpregado.EmpregadoId), envioTemplate.TipoTemplate);
                        }    
                    
                    
                }
        }

        

        /// <summary>
        /// Acts only when the device has a technology and the employee has a nonzero Cartao; the
        /// caller's list is used as scratch space.
        /// </summary>
        public void ExcluirTemplateEmpregado(RepBase entRep, List<UsuarioBio> lstUsuarios, Empregado entEmpregado)
        {
            if (entRep.TecnologiaBiometrica > 0 && entEmpregado.Cartao != 0 )
            {
                UsuarioBio lstUsuariosBio;

                // This private overload fixes TipoTemplate at 2 and leaves EmpregadoId unset; the
                // queued row takes its id from entEmpregado instead.
                lstUsuariosBio = CarregarUsuarioBioExclusao(entEmpregado);
                lstUsuarios.Add(lstUsuariosBio);
                InserirTemplatesExclusao(entRep, lstUsuarios, entEmpregado);
                
                EnvioREP envioDominio = new EnvioREP();

                if (lstUsuariosBio.IdBiometria != 0)
                {
                    // Deletes with the UsuarioBio's TipoTemplate (2), while the overload above
                    // deleted with the device-mapped type.
                    envioDominio.ExcluirTemplatesRepUsuarioSenior(Convert.ToInt64(entEmpregado.EmpregadoId), lstUsuariosBio.TipoTemplate);
                }
                // Clears everything in the caller's list, including entries added before this
                // call; if an earlier step throws, the list keeps the added entry.
                lstUsuarios.Clear();
            }
        }

        /// <summary>
        /// Adds a template and its matching UsuarioBio only when the employee's technology equals
        /// the device's, keeping the two lists paired by position.
        /// </summary>
        public void InserirTemplateEmpregado(RepBase entRep, List<TemplatesBio> lstTemplates, List<UsuarioBio> lstUsuarios, Empregado entEmpregado, TecnologiaBioEmpregado tecnologiaBio)
        {

            TemplatesBio Bio;
                // Any exception is discarded without logging, so the employee silently gets no
                // templates.
                try
                {
                    
                    if (tecnologiaBio != null && tecnologiaBio.Tecnologia == entRep.TecnologiaBiometrica)
                    {
                        Bio = CarregarTemplateBio(entEmpregado, tecnologiaBio, entRep);
                        lstTemplates.Add(Bio);
                        lstUsuarios.Add(CarregarUsuariosBio(Bio));
                    }
                }
                catch (Exception)
                {
                }
        }

         /// <summary>
         /// Checks one template by the employee's technology: 1 accepts up to 256 bytes (empty
         /// too); 7 needs exactly 404 bytes with byte 3 equal to 3; 8 needs exactly 498 bytes; any
         /// other technology is rejected.
         /// </summary>
         private bool VerificaTemplateValidoSenior(Biometria templates, TecnologiaBioEmpregado tecnologiaBio)
        {

            switch (tecnologiaBio.Tecnologia)
            {
                case 1:
                    if (templates.Template.Length > 256)
                        return false;
                    else
                        return true;

                case 7:
                    // Index 3 is read before the length test, so a template shorter than 4 bytes
                    // throws; TemplateValido catches that and reports invalid.
                    if (templates.Template[3] == 3 && templates.Template.Length == 404)
                        return true;
                    else
                        return false;

                case 8:
                    if (templates.Template.Length != 498)
                        return false;
                    else
                        return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns an empty TemplatesBio when tecnologiaBio is null. Otherwise the biometric id is
        /// CartaoProx for TerminalId 7 and CartaoBarras for every other terminal, including 1 and
        /// 6.
        /// </summary>
        public TemplatesBio CarregarTemplateBio(Empregado entEmpregado, TecnologiaBioEmpregado tecnologiaBio, RepBase rep)
        {
            TemplatesBio Bio = new TemplatesBio();
            if (tecnologiaBio != null)
            {
                Bio.EmpregadorID = rep.EmpregadorId;
                switch (rep.TerminalId)
                {
                    case 1:
                        Bio.IdBiometrico = (long)entEmpregado.CartaoBarras;
                        break;
                    case 6:
                        Bio.IdBiometrico = (long)entEmpregado.CartaoBarras;
                        break;
                    case 7:
                        Bio.IdBiometrico = (long)entEmpregado.CartaoProx;
                        break;
                    default:
                        Bio.IdBiometrico = (long)entEmpregado.CartaoBarras;
                        break;
                }
                Bio.EmpregadoID = entEmpregado.EmpregadoId;
                Bio.TipoTemplate = GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[rep.TecnologiaBiometrica];
                // Only the first two biometrics are used. When the list is empty or the first
                // template is null, both template strings stay unset.
                if (tecnologiaBio.Biometria.Count > 0 && tecnologiaBio.Biometria[0].Template != null)
                {
                    Bio.Template1 = ConverterTemplateString(tecnologiaBio.Biometria[0].Template);
                    if (tecnologiaBio.Biometria.Count > 1)
                    {
                        Bio.Template2 = ConverterTemplateString(tecnologiaBio.Biometria[1].Template);
                    }
                    else
                    {
                        // With a single biometric the same finger fills both slots.
                        Bio.Template2 = Bio.Template1;
                    }
                }
                Bio.NivelSeguranca = (int)tecnologiaBio.NivelSeguranca;
                Bio.Senha = "DEVICE_TEMPLATE_PASSWORD_HEX";
                // Copied without normalisation, unlike the PIS built by
                // CarregarUsuarioBioExclusao.
                Bio.Pis = entEmpregado.Pis;
            }
            return Bio;
        }

        private UsuarioBio CarregarUsuarioBioExclusao(Empregado entEmpregado)
        {
            return new UsuarioBio
            {
                EmpregadorID = entEmpregado.EmpregadorId,
                IdBiometria = entEmpregado.Cartao,
                Pis = entEmpregado.Pis.Replace(".", "").Replace("-", "").PadLeft(11,'0'),
                TipoTemplate = 2
            };
        }

        /// <summary>
        /// Copies the template fields into a UsuarioBio; Nome and EmpregadoId are not set, so rows
        /// from InserirTemplatesEnvio carry a null Nome.
        /// </summary>
        private UsuarioBio CarregarUsuariosBio(TemplatesBio Bio)
        {
            return new UsuarioBio
            {
                EmpregadorID = Bio.EmpregadorID,
                IdBiometria = (ulong)Bio.IdBiometrico,
                Pis = Bio.Pis,
                Senha = Bio.Senha,
                Template1 = Bio.Template1,
                Template2 = Bio.Template2,
                TipoTemplate = Bio.TipoTemplate
            };

        }
        /// <summary>
        /// Lowercase hex, two characters per byte: {0x0A, 0xFF, 0x03} gives "0aff03". PadLeft is
        /// needed because "x" renders values below 16 as one digit. An empty array gives "", and a
        /// 404-byte template gives 808 characters.
        /// </summary>
        private string ConverterTemplateString(byte[] templateArray)
        {
            string converted = "";
            foreach (byte b in templateArray)
            {
                converted = converted + b.ToString("x").PadLeft(2, '0');
            }
            return converted;
        }

        // esta função faz a inserção do empregado pelo codigo biometrico
        public void ProcessoInsercaoBiometrica(AtualizaEmpregado e 
            ,RepBase entRep
            , Empregado entEmpregado
            , List<TemplatesBio> lstTemplates
            , List<UsuarioBio> lstUsuarios)
        {
            // StatusBio 2 excludes every card of the employee; otherwise templates are collected
            // only if the device has a technology, they pass TemplateValido, StatusBio is 1 and
            // VerificacaoBio is nonzero.
            try
            {
                TecnologiaBioEmpregado tecbio;
                
                if (e.Empregado.StatusBio == 2)
                {
                    MontarExclusaoTemplatePorEmpregado(entRep, entEmpregado, e.Empregado.Cartao);
                } 
                else if (entRep.TecnologiaBiometrica > 0)
                {

                    // Find returns null when the employee has no entry for the device technology;
                    // that case neither adds nor logs anything.
                    tecbio = e.Empregado.ListaTecnologiaBio.Find(a => a.Tecnologia == entRep.TecnologiaBiometrica);

                    if (TemplateValido(tecbio))
                    {
                        if (e.Empregado.StatusBio == 1 && e.Empregado.VerificacaoBio != 0)
                        {
                            InserirTemplateEmpregado(entRep, lstTemplates, lstUsuarios, entEmpregado, tecbio);
                        }
                    }
                    else if (tecbio != null)
                    {
                        SeniorLogs.getInstance().GravarLog("exception", "Não foi possível receber as biometrias do funcionário " + ((entEmpregado != null) ? entEmpregado.PersonId : "Não cadastrado" ) + " - " + ((entEmpregado != null && entEmpregado.Nome != null) ? entEmpregado.Nome : "") + " - Rep configurado com leitor biometríco, mas o template recebido não segue os padrões da tecnologia biométrica, por favor, verifique com o consultor da Orbital Gestão.");
                    }

                }
            }
            catch (Exception ex)
            {

                // Errors from either path, including those from the exclusion methods, are logged
                // here and not rethrown.
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ATUALIZAR_EMPREGADO + ex.Message);
            }
        }

        public void MontarListaTemplates(AtualizaListaCartoesEmpregado e, RepBase repAux
        , int posicao, Empregado entEmpregado, List<TemplatesBio> lstTemplates, List<UsuarioBio> lstUsuarios)
        {
            TemplatesBio Bio;
            string cartao,nome;

            try
            {
                if (repAux.TecnologiaBiometrica > 0)
                {
                    // posicao must index e.ListaEmpregado; an out-of-range value throws and is
                    // logged by the catch below.
                    TecnologiaBioEmpregado tecbio = e.ListaEmpregado[posicao].ListaTecnologiaBio.Find(a => a.Tecnologia == repAux.TecnologiaBiometrica);

                    if (tecbio != null && tecbio.Tecnologia == repAux.TecnologiaBiometrica)
                    {
                        if (TemplateValido(tecbio))
                        {
                            Bio = new TemplatesBio();
                            Bio = CarregarTemplateBio(entEmpregado, tecbio, repAux);
                            // VerificacaoBio 0 deletes this employee's templates from all three
                            // local tables instead of queuing them.
                            if (e.ListaEmpregado[posicao].VerificacaoBio == 0)
                            {
                                TemplateBio tmps = new TemplateBio();
                                tmps.ExcluirTemplates(new List<TemplatesBio>() { Bio });
                                tmps.ExcluirTemplatesCAMA(new List<TemplatesBio>() { Bio });
                                tmps.ExcluirTemplatesSagem(new List<TemplatesBio>() { Bio });
                            }
                            else
                            {
                                // Paired adds: entry n of lstTemplates matches entry n of
                                // lstUsuarios.
                                lstTemplates.Add(Bio);
                                lstUsuarios.Add(CarregarUsuariosBio(Bio));
                            }
                        }
                        else
                        {
                            // Fallbacks keep the log line readable when the employee or its
                            // PersonId or name is null.
                            cartao = "Não cadastrado";
                            nome = "";
                            if (entEmpregado != null)
                            {
                                cartao = (entEmpregado.PersonId != null) ? entEmpregado.PersonId : "Não cadastrado";
                                if (entEmpregado.Nome != null)
                                {
                                    nome = entEmpregado.Nome;
                                }
                            }
                            SeniorLogs.getInstance().GravarLog("exception", "Não foi possível receber as biometrias do funcionário " 
                                + cartao + " - " 
                                + nome 
                                + " - Rep configurado com leitor biometríco, mas o template recebido não segue os padrões da tecnologia biométrica, por favor, verifique com o consultor da Orbital Gestão.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ATUALIZAR_LISTA_CARTOES + ex.Message);
            }
        } 

        /// <summary>
        /// True only when tecnologiaBio is non-null, has at least one biometric and every one
        /// passes. ok starts false, so an empty list yields false; the loop stops at the first
        /// failure, and any exception also yields false.
        /// </summary>
        private bool TemplateValido(TecnologiaBioEmpregado tecnologiaBio)
        {
            
            bool ok = false;

            try
            {
                if (tecnologiaBio != null)
                {
                    foreach (Biometria b in tecnologiaBio.Biometria)
                    {
                        ok = VerificaTemplateValidoSenior(b, tecnologiaBio);
                        if (!ok)
                            break;
                    }
                }
                
                return ok;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only for a 404-byte template whose bytes are not all equal, e.g. 404 zero
        /// bytes gives false and one differing byte gives true; any other length gives false.
        /// Reading index 0 first throws for an empty array.
        /// </summary>
        private bool VerificaTemplateInvalidoSenior(Biometria templates)
        {
            byte BioCorrespondencia = templates.Template[0];

            if (templates.Template.Length == 404)
            {
                BioCorrespondencia = templates.Template[0];

                for (int i = 0; i < templates.Template.Length; i++)
                {
                    if (BioCorrespondencia != templates.Template[i])
                        return true;
                }

            }

            return false;
        }


        /// <summary>
        /// Rewrites the table rows for TipoTemplate 2 by deleting and then reinserting the filtered
        /// templates. Errors go only to the console, so InserirTemplates still continues with the
        /// other tables.
        /// </summary>
        private void AtualizarTabelaTemplatesNitgen(List<TemplatesBio> lstTemplates)
        {
            try
            {
                TemplateBio Tabela = new TemplateBio();
                List<TemplatesBio> lstAux = new List<TemplatesBio>();
                lstAux = lstTemplates.FindAll(a => a.TipoTemplate == 2);
                if (lstAux != null && lstAux.Count > 0)
                {
                    Tabela.ExcluirTemplates(lstAux);
                    Tabela.InserirTemplatesBioNitgenSenior(lstAux);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Ocorreu erro " + ex.Message);
            }

        }

        /// <summary>
        /// Same delete-then-insert for TipoTemplate 4.
        /// </summary>
        private void AtualizarTabelaTemplatesCama(List<TemplatesBio> lstTemplates)
        {
            try
            {
                TemplateBio Tabela = new TemplateBio();
                List<TemplatesBio> lstAux = new List<TemplatesBio>();
                lstAux = lstTemplates.FindAll(a => a.TipoTemplate == 4);
                if (lstAux != null && lstAux.Count > 0)
                {
                    Tabela.ExcluirTemplatesCAMA(lstAux);
                    Tabela.InserirTemplatesCamaBioSenior(lstAux);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Ocorreu erro " + ex.Message);
            }

        }

        /// <summary>
        /// Same delete-then-insert for TipoTemplate 5.
        /// </summary>
        private void AtualizarTabelaTemplatesSagem(List<TemplatesBio> lstTemplates)
        {
            try
            {
                TemplateBio Tabela = new TemplateBio();
                List<TemplatesBio> lstAux = new List<TemplatesBio>();
                lstAux = lstTemplates.FindAll(a => a.TipoTemplate == 5);
                if (lstAux != null && lstAux.Count > 0)
                {
                    Tabela.ExcluirTemplatesSagem(lstAux);
                    Tabela.InserirTemplatesSagemBioSenior(lstAux);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Ocorreu erro " + ex.Message);
            }

        }

        /// <summary>
        /// Runs only for devices with a technology. The table update comes before queuing the send
        /// rows, and all steps share one catch that logs the message.
        /// </summary>
        public void InserirTemplates(RepBase entRep, List<TemplatesBio> lstTemplates, List<UsuarioBio> lstUsuarios, Empregado entEmpregado)
        {
            try
            {
                if (entRep.TecnologiaBiometrica > 0 )
                {
                    foreach (var item in lstTemplates)
                    {
                        item.EmpregadoID = entEmpregado.EmpregadoId;
                        // Overwrites the card-based id set in CarregarTemplateBio with the
                        // employee id for the tables; the UsuarioBio copies keep their earlier
                        // IdBiometria.
                        item.IdBiometrico = entEmpregado.EmpregadoId;

                    }

                    AtualizarTabelaTemplatesNitgen(lstTemplates);
                    AtualizarTabelaTemplatesCama(lstTemplates);
                    AtualizarTabelaTemplatesSagem(lstTemplates);

                    InserirTemplatesEnvio(entRep, lstUsuarios, entEmpregado);
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }
        }
    }
}
