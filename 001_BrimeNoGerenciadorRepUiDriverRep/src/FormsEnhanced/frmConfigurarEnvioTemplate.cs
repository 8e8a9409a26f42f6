/*
 * Loads, edits and saves how templates are sent: not at all, automatically at a fixed interval
 * with up to four time ranges in which sending is blocked, or at up to four scheduled times. The
 * constructor reads the stored settings into the controls, and the type combo's change handler
 * shows the panel for the chosen mode. On save, GravarDadosBase runs the validators for that mode,
 * writes the general configuration, then inserts or removes each numbered range or time row by its
 * code 1 to 4. Every time field goes through ConverterStringHorario, which uses RetornaNumero and
 * Sonumeros to turn masked "HH:MM" text into a TimeSpan.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.FormsEnhanced
{
    public partial class frmConfigurarEnvioTemplate: Form
    {
        //Variaveis
        private GerenciadorRep.Bi.Entidade.ConfiguracoesGerais config;
        /// <summary>
        /// Business objects shared by the load and save paths: general settings, blocked ranges and
        /// scheduled times.
        /// </summary>
        GerenciadorRep.Bi.Dominio.ConfiguracoesGerais configBase = new GerenciadorRep.Bi.Dominio.ConfiguracoesGerais();
        RestricoesEnvioTemplateBI restricaoBase = new RestricoesEnvioTemplateBI();
        HorarioEnvioTemplateBI horarioEnvioBase = new HorarioEnvioTemplateBI();
        public frmConfigurarEnvioTemplate()
        {
            // InitializeComponent has to run first, because the two calls after it read and write
            // controls that it creates.
            InitializeComponent();
            Interface.RecuperarLayout(this);
            this.ExibirDadosBase();
        }

        
        #region Métodos

        /// <summary>
        /// Fills the form from storage. Only the rows for the stored mode are loaded, so the other
        /// panel keeps its designer defaults.
        /// </summary>
        private void ExibirDadosBase()
        {
            this.config = configBase.PesquisarConfigGeraisSenior();
         
            // The cast assumes the enum's underlying values run in the same order as the combo
            // items (none, automatic, scheduled). Setting the index also raises
            // SelectedValueChanged, which shows the matching panel.
            this.cboTipodeEnvio.SelectedIndex = (int)this.config.Modelo;
            // A stored interval outside the table gives -1, which leaves the interval combo with
            // no selection.
            this.cboIntervaloEnvioAuto.SelectedIndex = this.RetornarTempoEnvioAutomatico(this.config.TempoEnvioAutomatico);
            if (this.config.Modelo == GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.AUTOMATICO)
            {
                List<GerenciadorRep.Bi.Entidade.RestricoesEnvioTemplate> lista = restricaoBase.Exibir();
                foreach (GerenciadorRep.Bi.Entidade.RestricoesEnvioTemplate a in lista)
                {
                    // The row's code picks the field pair. The Tag is replaced with that int code,
                    // and GravarDadosBase later reads it back with Convert.ToInt32. A code outside
                    // 1 to 4 matches no case and is ignored.
                    switch (a.Codigo)
                    {
                        case 1: this.txtFaixa1.Tag = a.Codigo; this.txtFaixa1.Text = a.Inicio.ToString(); this.txtFaixa1_2.Text = a.Final.ToString(); break;
                        case 2: this.txtFaixa2.Tag = a.Codigo; this.txtFaixa2.Text = a.Inicio.ToString(); this.txtFaixa2_2.Text = a.Final.ToString(); break;
                        case 3: this.txtFaixa3.Tag = a.Codigo; this.txtFaixa3.Text = a.Inicio.ToString(); this.txtFaixa3_2.Text = a.Final.ToString(); break;
                        case 4: this.txtFaixa4.Tag = a.Codigo; this.txtFaixa4.Text = a.Inicio.ToString(); this.txtFaixa4_2.Text = a.Final.ToString(); break;
                    }
                }
            }
            else if(this.config.Modelo == GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.PROGRAMADO)
            {
                // Scheduled times are keyed the same way as the ranges, by code 1 to 4 per field.
                List<HorarioEnvioTemplate> lista = horarioEnvioBase.Exibir();
                foreach (HorarioEnvioTemplate a in lista)
                {
                    switch (a.Codigo)
                    {
                        case 1: this.txtHora1.Tag = a.Codigo; this.txtHora1.Text = a.Horario.ToString(); break;
                        case 2: this.txtHora2.Tag = a.Codigo; this.txtHora2.Text = a.Horario.ToString(); break;
                        case 3: this.txtHora3.Tag = a.Codigo; this.txtHora3.Text = a.Horario.ToString(); break;
                        case 4: this.txtHora4.Tag = a.Codigo; this.txtHora4.Text = a.Horario.ToString(); break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the interval combo index into minutes, for example index 3 gives 6 x 60 = 360 and
        /// index 6 gives 30 x 1440 = 43200. This table and RetornarTempoEnvioAutomatico must stay
        /// the exact inverse of each other and match the item order in the designer.
        /// </summary>
        private int CalcularTempoEnvioAutomatico()
        {
            switch (this.cboIntervaloEnvioAuto.SelectedIndex)
            {
                case 0: { return 10; }
                case 1: { return 30; }
                case 2: { return 60; }
                case 3: { return 360; }
                case 4: { return 1440; }
                case 5: { return 10080; }
                case 6: { return 43200; }
            }
            // With no selection (index -1) this falls back to 10 minutes, the same as the first
            // item.
            return 10;
        }

        /// <summary>
        /// Inverse of CalcularTempoEnvioAutomatico, from minutes to combo index, for example 1440
        /// gives 4. Any other value, including 0 (which is saved for the other modes), gives -1.
        /// </summary>
        private int RetornarTempoEnvioAutomatico(int valor)
        {
            switch (valor)
            {
                case 10: return 0;
                case 30: return 1;
                case 60: return 2;
                case 360: return 3;
                case 1440: return 4;
                case 10080: return 5;
                case 43200: return 6;
            }
            return -1;  
        }

        /// <summary>
        /// Keeps at most one panel visible. The two panels sit at almost the same place inside the
        /// group box, so the visible one is also brought to the front. An index of -1 matches no
        /// case and changes nothing.
        /// </summary>
        private void cboTipodeEnvio_SelectedValueChanged(object sender, EventArgs e)
        {
            switch (this.cboTipodeEnvio.SelectedIndex)
            {
                case 0: this.painelProgramado.Visible = false; this.painelAutomatico.Visible = false; break;
                case 1: this.painelProgramado.Visible = false; this.painelAutomatico.Visible = true; this.painelAutomatico.BringToFront(); break;
                case 2: this.painelAutomatico.Visible = false; this.painelProgramado.Visible = true; this.painelProgramado.BringToFront(); break;
            }
        }

        /// <summary>
        /// Returns true only when the data was saved, and btnGravar_Click closes the form only in
        /// that case. When validation fails, the validator has already shown its message; control
        /// breaks out of the switch and false keeps the form open.
        /// </summary>
        private bool GravarDadosBase()
        {
            try
            {
                switch (this.cboTipodeEnvio.SelectedIndex)
                {
                    // The "none" mode saves the model with an interval of 0 and leaves the stored
                    // range and time rows as they are.
                    case 0: 
                        this.configBase.AtualizarConfiguracoesEnvioTemplate(new GerenciadorRep.Bi.Entidade.ConfiguracoesGerais() { Modelo = GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.NENHUM, TempoEnvioAutomatico = 0});
                        return true;
                    case 1: 
                        // Field format is checked before the order checks, because
                        // ValidarFaixaRestricao converts the texts without checking their ranges.
                        if (this.ValidarConteudoFaixaHorario() && this.ValidarFaixaRestricao())
                        {
                            // The configuration is written before the range rows, so a failure in
                            // a later Inserir or Remover happens after the model and interval are
                            // already updated.
                            this.configBase.AtualizarConfiguracoesEnvioTemplate(new GerenciadorRep.Bi.Entidade.ConfiguracoesGerais() { Modelo = GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.AUTOMATICO, TempoEnvioAutomatico = this.CalcularTempoEnvioAutomatico() });

                            // Replacing the colon and trimming finds a field with no digits, since
                            // the masked text keeps the literal colon. A range is stored only when
                            // both ends are filled; if either end is blank, row 1 is removed
                            // instead.
                            if ((!this.txtFaixa1.Text.Replace(':', ' ').Trim().Equals("")) && (!this.txtFaixa1_2.Text.Replace(':', ' ').Trim().Equals("")))
                            {
                                this.restricaoBase.Inserir(new RestricoesEnvioTemplate() { Codigo = Convert.ToInt32(this.txtFaixa1.Tag), Inicio = this.ConverterStringHorario(this.txtFaixa1.Text), Final = this.ConverterStringHorario(this.txtFaixa1_2.Text) });         
                            }
                            else
                                this.restricaoBase.Remover(1);

                            if ((!this.txtFaixa2.Text.Replace(':', ' ').Trim().Equals("")) && (!this.txtFaixa2_2.Text.Replace(':', ' ').Trim().Equals("")))
                            {
                                this.restricaoBase.Inserir(new RestricoesEnvioTemplate() { Codigo = Convert.ToInt32(this.txtFaixa2.Tag), Inicio = this.ConverterStringHorario(this.txtFaixa2.Text), Final = this.ConverterStringHorario(this.txtFaixa2_2.Text) });
                            }
                            else
                                this.restricaoBase.Remover(2);


                            if ((!this.txtFaixa3.Text.Replace(':', ' ').Trim().Equals("")) && (!this.txtFaixa3_2.Text.Replace(':', ' ').Trim().Equals("")))
                            {
                                this.restricaoBase.Inserir(new RestricoesEnvioTemplate() { Codigo = Convert.ToInt32(this.txtFaixa3.Tag), Inicio = this.ConverterStringHorario(this.txtFaixa3.Text), Final = this.ConverterStringHorario(this.txtFaixa3_2.Text) });
                            }
                            else
                                this.restricaoBase.Remover(3);


                            if ((!this.txtFaixa4.Text.Replace(':', ' ').Trim().Equals("")) && (!this.txtFaixa4_2.Text.Replace(':', ' ').Trim().Equals("")))
                            {
                                this.restricaoBase.Inserir(new RestricoesEnvioTemplate() { Codigo = Convert.ToInt32(this.txtFaixa4.Tag), Inicio = this.ConverterStringHorario(this.txtFaixa4.Text), Final = this.ConverterStringHorario(this.txtFaixa4_2.Text) });
                            }
                            else
                                this.restricaoBase.Remover(4);                               
        
                            return true;

                        } break;
                    case 2:
                        // Format comes first, then ValidaHorarios checks that the times are filled
                        // in without gaps and spaced out.
                        if (this.ValidarConteudoHorario() && this.ValidaHorarios())
                        {
                            this.configBase.AtualizarConfiguracoesEnvioTemplate(new GerenciadorRep.Bi.Entidade.ConfiguracoesGerais() { Modelo = GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.PROGRAMADO, TempoEnvioAutomatico = 0 });

                            // A filled time is inserted, and a blank one removes the row with that
                            // code, so clearing a field deletes its stored time.
                            if (!this.txtHora1.Text.Replace(':', ' ').Trim().Equals(""))
                            {
                                this.horarioEnvioBase.Inserir(new HorarioEnvioTemplate() { Codigo = Convert.ToInt32(this.txtFaixa1.Tag), Horario = this.ConverterStringHorario(this.txtHora1.Text) });
                            }
                            else
                                this.horarioEnvioBase.Remover(1);

                            if (!this.txtHora2.Text.Replace(':', ' ').Trim().Equals(""))
                            {
                                this.horarioEnvioBase.Inserir(new HorarioEnvioTemplate() { Codigo = Convert.ToInt32(this.txtFaixa2.Tag), Horario = this.ConverterStringHorario(this.txtHora2.Text) });
                            }
                            else
                                this.horarioEnvioBase.Remover(2);


                            if (!this.txtHora3.Text.Replace(':', ' ').Trim().Equals(""))
                            {
                                this.horarioEnvioBase.Inserir(new HorarioEnvioTemplate() { Codigo = Convert.ToInt32(this.txtFaixa3.Tag), Horario = this.ConverterStringHorario(this.txtHora3.Text) });
                            }
                            else
                                this.horarioEnvioBase.Remover(3);


                            if (!this.txtHora4.Text.Replace(':', ' ').Trim().Equals(""))
                            {
                                this.horarioEnvioBase.Inserir(new HorarioEnvioTemplate() { Codigo = Convert.ToInt32(this.txtFaixa4.Tag), Horario = this.ConverterStringHorario(this.txtHora4.Text) });
                            }
                            else
                                this.horarioEnvioBase.Remover(4);
                                                     
                            return true;
                            
                        } break;

                }
                // Reached only when the chosen mode's validation failed or no mode is selected.
                return false;
            }
            catch (Exception)
            {
                // Any exception in the save path, such as a conversion failure or an error from
                // the storage classes, is shown as an incorrect-data message and reported as not
                // saved.
                this.MensagemInformacao(Properties.Resources.msgDadosHorarioTemplateIncorretos);
                return false;
            }

        }


        /// <summary>
        /// Ranges are checked from 4 down to 1. A range whose start is 00:00 is skipped, and a
        /// blank field also converts to 00:00. For ranges 2 to 4, the start must not be earlier
        /// than the previous range's end. For every checked range, the start must not be later than
        /// its own end.
        /// </summary>
        private bool ValidarFaixaRestricao()
        {
            if (this.ConverterStringHorario(this.txtFaixa4.Text).TotalSeconds != 0)
            {
                // Example: range 4 starting at 08:00 while range 3 ends at 09:00 gives 08:00 -
                // 09:00 = -60 minutes, which is below zero, so it is rejected as an overlap.
                if (this.ConverterStringHorario(this.txtFaixa4.Text).Subtract(this.ConverterStringHorario(this.txtFaixa3_2.Text)).TotalMinutes < 0.00)
                {
                    this.MensagemInformacao(Properties.Resources.msgFaixa4Incorreta); 
                    return false;
                }

                // Example: range 4 from 18:00 to 17:00 gives +60 minutes, so a range that runs
                // backwards is rejected. A start equal to its end gives 0 and is accepted.
                if (this.ConverterStringHorario(this.txtFaixa4.Text).Subtract(this.ConverterStringHorario(this.txtFaixa4_2.Text)).TotalMinutes > 0.00)
                {
                    this.MensagemInformacao(Properties.Resources.msgFaixa4Incorreta); 
                    return false;
                }
            }

            if (this.ConverterStringHorario(this.txtFaixa3.Text).TotalSeconds != 0)
            {
                if (this.ConverterStringHorario(this.txtFaixa3.Text).Subtract(this.ConverterStringHorario(this.txtFaixa2_2.Text)).TotalMinutes < 0.00)
                {
                    this.MensagemInformacao(Properties.Resources.msgFaixa3Incorreta); 
                    return false;
                }

                if (this.ConverterStringHorario(this.txtFaixa3.Text).Subtract(this.ConverterStringHorario(this.txtFaixa3_2.Text)).TotalMinutes > 0.00)
                {
                    this.MensagemInformacao(Properties.Resources.msgFaixa3Incorreta);
                    return false;
                }
            }

            if (this.ConverterStringHorario(this.txtFaixa2.Text).TotalSeconds != 0)
            {
                if (this.ConverterStringHorario(this.txtFaixa2.Text).Subtract(this.ConverterStringHorario(this.txtFaixa1_2.Text)).TotalMinutes < 0.00)
                {
                    this.MensagemInformacao(Properties.Resources.msgFaixa2Incorreta); 
                    return false;
                }

                if (this.ConverterStringHorario(this.txtFaixa2.Text).Subtract(this.ConverterStringHorario(this.txtFaixa2_2.Text)).TotalMinutes > 0.00)
                {
                    this.MensagemInformacao(Properties.Resources.msgFaixa2Incorreta); 
                    return false;
                }
            }


            // Range 1 has no earlier range, so only its start-before-end rule is checked.
            if (this.ConverterStringHorario(this.txtFaixa1.Text).TotalSeconds != 0)
            {
                if (this.ConverterStringHorario(this.txtFaixa1.Text).Subtract(this.ConverterStringHorario(this.txtFaixa1_2.Text)).TotalMinutes > 0.00)
                {
                    this.MensagemInformacao(Properties.Resources.msgFaixa1Incorreta); 
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows text in the shared message dialog as a confirmation, titled with this form's
        /// caption. It is modal and owned by this form.
        /// </summary>
        private void Mensagem(string conteudo)
        {
            GerenciadorRep.Ide.Entidade.Mensagem mensagem = new Ide.Entidade.Mensagem();
            GerenciadorRep.Ide.frmMensagem msg = new GerenciadorRep.Ide.frmMensagem();


            mensagem.Titulo = this.Text;
            mensagem.MensagemStatus = conteudo;
            mensagem.TipoMensagem = GerenciadorRep.Ide.Entidade.TipoMensagem.Confirmacao;
            mensagem.DetalheErro = null;
            msg.ShowDialog(mensagem, this);
        }

        /// <summary>
        /// Same as Mensagem but shown as an error. Every validation failure in this form goes
        /// through it.
        /// </summary>
        private void MensagemInformacao(string conteudo)
        {
            GerenciadorRep.Ide.Entidade.Mensagem mensagem = new Ide.Entidade.Mensagem();
            GerenciadorRep.Ide.frmMensagem msg = new GerenciadorRep.Ide.frmMensagem();


            mensagem.Titulo = this.Text;
            mensagem.MensagemStatus = conteudo;
            mensagem.TipoMensagem = GerenciadorRep.Ide.Entidade.TipoMensagem.Erro;
            mensagem.DetalheErro = null;
            msg.ShowDialog(mensagem, this);
        }

        /// <summary>
        /// Keeps only the characters 0 to 9, in order; for example "1a:2 " gives "12". Null gives
        /// an empty string.
        /// </summary>
        private string Sonumeros(string texto)
        {
            string nova = "";
            try
            {
                if (texto == null)
                    return "";

                for (int pos = 0; pos < texto.Length; pos++)
                {
                    string c = texto.Substring(pos, 1);
                    for (int i = 0; i <= 9; i++)
                        if (c == i.ToString())
                            nova = nova + c;
                }
            }
            catch (Exception)
            {
            }

            return nova;
        }

        /// <summary>
        /// Parses text to an int and keeps a leading minus, for example "-1a2" gives -12. Null,
        /// empty or digit-free text gives 0, and a number too large for an int is caught and also
        /// gives 0.
        /// </summary>
        private int RetornaNumero(string valor)
        {
            try
            {
                if ((valor != null) && (valor.Length > 0))
                {
                    string s = "";
                    if (valor.Substring(0, 1).Equals("-"))
                        s = "-";
                    valor = Sonumeros(valor);

                    if (valor.Equals(""))
                        return 0;

                    return Convert.ToInt32((s + valor));
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Turns masked "HH:MM" text into hours and minutes. Spaces become zeros and a part shorter
        /// than two characters is padded on the right, so "08:3" gives 8 h 30 min and ":" gives
        /// TimeSpan.Zero. Text without a colon makes horas[1] throw.
        /// </summary>
        private TimeSpan ConverterStringHorario(string txt)
        {

            string[] horas = txt.Split(':');
            // TimeSpan accepts values above 23 hours or 59 minutes and carries them over, so any
            // range check must be done by ValidarHorario beforehand.
            return new TimeSpan(this.RetornaNumero(horas[0].Replace(' ', '0').PadRight(2, '0')), this.RetornaNumero(horas[1].Replace(' ', '0').PadRight(2, '0')), 0);
        }

        /// <summary>
        /// Checks all eight range fields in order. It stops at the first bad one, shows the message
        /// and moves focus there. Blank fields pass because they convert to 0.
        /// </summary>
        private bool ValidarConteudoFaixaHorario()
        {
            if (!this.ValidarHorario(this.txtFaixa1.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtFaixa1.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtFaixa1_2.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtFaixa1_2.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtFaixa2.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtFaixa2.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtFaixa2_2.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtFaixa2_2.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtFaixa3.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtFaixa3.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtFaixa3_2.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtFaixa3_2.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtFaixa4.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtFaixa4.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtFaixa4_2.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtFaixa4_2.Select();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rejects an hour part above 23 or a minute part above 60, using the same space and
        /// padding rules as ConverterStringHorario; for example "25:00" fails on the hour part. The
        /// text is assumed to contain a colon, as the "00:00" mask gives.
        /// </summary>
        private bool ValidarHorario(string txt)
        {
            string[] horas = txt.Split(':');
            if (this.RetornaNumero(horas[0].Replace(' ', '0').PadRight(2, '0')) > 23)
            {
                return false;
            }
            if (this.RetornaNumero(horas[1].Replace(' ', '0').PadRight(2, '0')) > 60)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same format check as ValidarConteudoFaixaHorario, applied to the four scheduled times.
        /// </summary>
        private bool ValidarConteudoHorario()
        {
            if (!this.ValidarHorario(this.txtHora1.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtHora1.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtHora2.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtHora2.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtHora3.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtHora3.Select();
                return false;
            }

            if (!this.ValidarHorario(this.txtHora4.Text))
            {
                this.MensagemInformacao(Properties.Resources.msgHorarioInvalido); this.txtHora4.Select();
                return false;
            }
            return true;
        }


        /// <summary>
        /// The blank-field check runs first, so the times after it form a filled run from time 1
        /// onward. Each filled time must then be at least 10 minutes after the one before it. Pairs
        /// are checked from the end, 4 against 3 down to 2 against 1.
        /// </summary>
        private bool ValidaHorarios()
        {
            if (!this.VerificasHoriosEmBranco())
                return false;

            if ((!this.txtHora4.Text.Replace(':', ' ').Trim().Equals("")) && (!this.txtHora4.Text.Replace(':', ' ').Trim().Equals("")))
            {
                // The 9.99 threshold works on whole minutes. For example, 08:09 after 08:00 is 9
                // minutes and is rejected, while 08:10 is 10 minutes and passes. A time earlier
                // than the previous one gives a negative value and is also rejected.
                if (this.ConverterStringHorario(this.txtHora4.Text).Subtract(this.ConverterStringHorario(this.txtHora3.Text)).TotalMinutes <= 9.99)
                {
                    this.MensagemInformacao(Properties.Resources.msgHorario4Incorreto); 
                    this.txtHora4.Select();
                    return false;
                }
            }


            if ((!this.txtHora3.Text.Replace(':', ' ').Trim().Equals("")) && (!this.txtHora2.Text.Replace(':', ' ').Trim().Equals("")))
            {
                if (this.ConverterStringHorario(this.txtHora3.Text).Subtract(this.ConverterStringHorario(this.txtHora2.Text)).TotalMinutes <= 9.99)
                {
                    this.MensagemInformacao(Properties.Resources.msgHorario3Incorreto); 
                    this.txtHora3.Select();
                    return false;
                }
            }

            if ((!this.txtHora2.Text.Replace(':', ' ').Trim().Equals("")) && (!this.txtHora1.Text.Replace(':', ' ').Trim().Equals("")))
            {
                if (this.ConverterStringHorario(this.txtHora2.Text).Subtract(this.ConverterStringHorario(this.txtHora1.Text)).TotalMinutes <= 9.99)
                {
                    this.MensagemInformacao(Properties.Resources.msgHorario2Incorreto); 
                    this.txtHora2.Select();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Makes sure the filled times come first with no gap, and that at least one is filled.
        /// vazio records that an earlier field was blank, so a later filled field after it fails.
        /// For example, times 1 and 3 filled with 2 blank fail at time 3.
        /// </summary>
        private bool VerificasHoriosEmBranco()
        {
            bool vazio = false;
            bool preenchido = false;

            for (int codigo = 1; codigo <= 4; codigo++)
            {
                switch (codigo)
                {
                    case 1:
                        if (this.txtHora1.Text.Replace(':', ' ').Trim().Equals(""))
                            vazio = true;
                        else
                            preenchido = true;
                        break;

                    case 2:
                        if (this.txtHora2.Text.Replace(':', ' ').Trim().Equals(""))
                            vazio = true;
                        else
                        {
                            preenchido = true;
                            if (vazio)
                            {
                                this.MensagemInformacao("O horário 2 não pode estar preenchido com o horário anterior em branco!");
                                return false;
                            }

                        }break;

                    case 3:
                        if (this.txtHora3.Text.Replace(':', ' ').Trim().Equals(""))
                            vazio = true;
                        else
                        {
                            preenchido = true;
                            if (vazio)
                            {
                                this.MensagemInformacao("O horário 3 não pode estar preenchido com o horário anterior em branco!");
                                return false;
                            }
                        }
                        break;

                    case 4:
                        // A blank time 4 does not set vazio, since no field comes after it.
                        if (!this.txtHora4.Text.Replace(':', ' ').Trim().Equals(""))
                        {
                            if (vazio)
                            {
                                this.MensagemInformacao("O horário 4 não pode estar preenchido com o horário anterior em branco!");
                                return false;
                            }
                            else
                                preenchido = true;

                        } break;

                }

            }

            // All four blank is rejected, so the scheduled mode cannot be saved without at least
            // one time.
            if (!preenchido)
            {
                this.MensagemInformacao("Necessário preencher pelo menos um horário!");
                return false;
            }
            return true;
        }
        #endregion


        #region Eventos da Interface

        /// <summary>
        /// Closes only when GravarDadosBase reports a successful save. On failure the form stays
        /// open with the user's input kept.
        /// </summary>
        private void btnGravar_Click(object sender, EventArgs e)
        {
            if (this.GravarDadosBase())
            {
                this.Close();
            }
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            // Closes without writing anything, and edits made since loading are discarded.
            this.Close();
        }
         

       
        private void txtFaixa2_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {
        }  

        #endregion

 
    }
}
