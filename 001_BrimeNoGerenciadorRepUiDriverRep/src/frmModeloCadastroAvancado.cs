/*
 * Edits the connection and network settings of one RepBase entity. The caller passes the entity to
 * ShowDialog(RepBase), which stores it before the form loads. Load copies the entity's values into
 * the controls, swaps values below a field's minimum for defaults, and shows or hides fields by
 * TerminalId. OK runs ValidaDados and then PreencheDadosObjeto, which writes the control values
 * back into the same object; Cancel sets the entity to null. The "Rep Inicia Conexão" radio pair
 * switches which fields are editable through HabilitaRepClient. The form must be opened through
 * ShowDialog(RepBase), because Load reads _repEnt without a null check.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    using HelpClass = BrimeNo.GerenciadorRep.Bi.Dominio.HelpClass;

    public partial class frmModeloCadastroAvancado : Form
    {
        /// <summary>
        /// The entity under edit. ShowDialog sets it, Load and ValidaDados read it,
        /// PreencheDadosObjeto writes it, and btnCancelar_Click nulls it. ShowDialog returns
        /// whatever it holds when the form closes.
        /// </summary>
        private RepBase _repEnt = null;
        private DialogResult _result = DialogResult.Cancel;

        public frmModeloCadastroAvancado()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One message object is shared by every dialog the form shows; SetarMensagem overwrites
        /// all four of its fields before each display, so no value carries over from an earlier
        /// message.
        /// </summary>
        private Mensagem _mensagem = new Mensagem();
        private void SetarMensagem(string titulo, string mensagemStatus, TipoMensagem tipoMensagem, string detalheErro)
        {
            _mensagem.Titulo = titulo;
            _mensagem.MensagemStatus = mensagemStatus;
            _mensagem.TipoMensagem = tipoMensagem;
            _mensagem.DetalheErro = detalheErro;
        }

        private void frmColetaCadastro_Load(object sender, EventArgs e)
        {
            Interface.RecuperarLayout(this);

            // Unchecking ckbPorta here raises ckbPorta_CheckedChanged, so a non-default port also
            // shows the port-change warning during load and enables txtPorta.
            if (_repEnt.Porta != 51000)
            {
                ckbPorta.Checked = false;
                txtPorta.Text = _repEnt.Porta.ToString();
            }

            // Checking rbIniciaConSim unchecks rbIniciaConNao, which raises its CheckedChanged.
            // Choosing Não raises no event, because the designer already checks it, so the
            // explicit HabilitaRepClient call below is still needed.
            if (_repEnt.repClient)
            {
                rbIniciaConSim.Checked = true;
            }
            else
            {
                rbIniciaConNao.Checked = true;
            }

            if (_repEnt.redeRemota)
            {
                chkRedeRemota.Checked = true;
            }
            else
            {
                chkRedeRemota.Checked = false;
            }

            HabilitaRepClient(_repEnt.repClient);

            txtIpServidor.Text = _repEnt.ipServidor;
            txtMascaraRede.Text = _repEnt.mascaraRede;
            txtGateway.Text = _repEnt.Gateway;
            txtNomeServidor.Text = _repEnt.nomeServidor;

            // Assigning a value below a NumericUpDown's Minimum throws, so values under the
            // designer minimums (10000, 10 and 1) are replaced by 60000, 20 and 5. For example, a
            // stored portaServidor of 0 shows as 60000.
            if (_repEnt.portaServidor < 10000)
            {
                txtPortaServidor.Value = 60000;
            }
            else
            {
                txtPortaServidor.Value = _repEnt.portaServidor;
            }

            if (_repEnt.tempoEspera < 10)
            {
                txtTempoEspera.Value = 20;
            }
            else
            {
                txtTempoEspera.Value = _repEnt.tempoEspera;
            }

            if (_repEnt.intervaloConexao < 1)
            {
                txtIntervaloConexao.Value = 5;
            }
            else
            {
                txtIntervaloConexao.Value = _repEnt.intervaloConexao;
            }

            if (_repEnt.portaVariavel)
            {
                ckbVariarPortaRep.Checked = true;
            }
            else
            {
                ckbVariarPortaRep.Checked = false;
            }

            // Replaces the designer's bold legend font with a regular one of the same family and
            // size.
            Font lblLegendaServidorFont = new System.Drawing.Font(lblLegendaServidor.Font.FontFamily, 6.5F, System.Drawing.FontStyle.Regular);
            lblLegendaServidor.Font = lblLegendaServidorFont;
            toolTipInformation.SetToolTip(txtNomeServidor, "Caso esteja preenchido, será enviado ao Rep o nome do computador no qual irá se comunicar."); 
            toolTipInformation.SetToolTip(txtPortaServidor, "Porta do computador ao qual deseja se conectar");
            toolTipInformation.SetToolTip(txtIpServidor, "IP do computador, ou rede remota, a(o) qual deseja se conectar");
            toolTipInformation.SetToolTip(chkRedeRemota, "Permite a comunicação do Gerenciador seja fragmentada com o MTU (Unidade Máxima de Transmissão)" + Environment.NewLine + " menor que o valor padrão de rede");

            // A TerminalId below 13 keeps the variable-port option and the remote-network group. A
            // TerminalId of 13 or more hides them and shows DNS, the REP name and the IP or
            // host-name choice. The form is then resized and the group and buttons are moved to
            // fit.
            ckbVariarPortaRep.Visible = _repEnt.TerminalId < 13;
            label3.Visible = _repEnt.TerminalId < 13;
            grbConfigRedeRemota.Visible = _repEnt.TerminalId < 13;

            if (_repEnt.TerminalId >= 13)
            {
                txtDNS.Visible = true;
                lblDNS.Visible = true;
                lblNome.Visible = true;
                txtNome.Visible = true;
                rdbIp.Visible = true;
                rdbNomeHost.Visible = true;
                groupBox1.Height = 160;
                grbConfigRedeRemota.Top = 510;
                btnGravar.Top = 525;
                btnCancelar.Top = 525;
                Height = 590;
            }
            else
            {
                txtDNS.Visible = false;
                lblDNS.Visible = false;
                lblNome.Visible = false;
                txtNome.Visible = false;
                rdbIp.Visible = false;
                rdbNomeHost.Visible = false;
                // The DNS row is hidden in this branch, so the variable-port label and checkbox
                // move up into its place.
                label3.Top = lblDNS.Top;
                ckbVariarPortaRep.Top = lblDNS.Top;
                groupBox1.Height = 140;
                grbConfigRedeRemota.Top = 500;
                btnGravar.Top = 555;
                btnCancelar.Top = 555;
                this.Height = 615;
            }

            // TipoConexaoDNS 0 selects IP and any other value selects host name. This is restored
            // only for Sim, because HabilitaRepClient(false) has already forced rdbIp on for Não.
            if(rbIniciaConSim.Checked)
            {
                if( _repEnt.TipoConexaoDNS == 0)
                {
                    rdbIp.Checked = true;
                }
                else
                {
                    rdbNomeHost.Checked = true;
                }
            }

            txtDNS.Text = _repEnt.DNS;
            txtNome.Text = _repEnt.NomeRep;
 
        }


        /// <summary>
        /// A null entity tells the caller of ShowDialog(RepBase) that the edit was cancelled.
        /// Closing the window any other way returns the entity unchanged.
        /// </summary>
        private void btnCancelar_Click(object sender, EventArgs e)
        {
            _repEnt = null;
            Close();
        }

        /// <summary>
        /// On a failed validation the dialog stays open with the offending field focused; the
        /// entity is written only after every check passes.
        /// </summary>
        private void btnGravar_Click(object sender, EventArgs e)
        {
            if(!ValidaDados())
                return;

            PreencheDadosObjeto();
            Close();
        }

        /// <summary>
        /// The checks run in this order and stop at the first failure, which shows a message and
        /// returns false: timing values (Sim only), REP name characters, an all-digit REP name, the
        /// server IP or host name, DNS (TerminalId 13 or more and not empty), subnet mask, then
        /// gateway.
        /// </summary>
        private bool ValidaDados()
        {
            #region valida conexao
            if (rbIniciaConSim.Checked && !ValidarValoresConexao())
            {
                string msg = Resources.msgERRO_VALIDA_VALORES_CONEXAO_REP;
                var f = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Erro, "");
                f.ShowDialog(_mensagem, this);
                return false;
            }
            #endregion

            #region validar nome
            char[] nomeChar = txtNome.Text.Trim().ToCharArray();

            bool semLetra = true;
            int val = 0;

            foreach (var item in nomeChar)
            {
                if (!UIValidacoes.ValidaCaracteresInvalidos(item.ToString(), false))
                {
                    string msg = "Caracter inválido no campo Nome do Rep";
                    frmMensagem p2 = new frmMensagem();
                    SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
                    p2.ShowDialog(_mensagem, this);
                    txtNome.Focus();
                    return false;
                }

                if(semLetra) semLetra = int.TryParse(item.ToString(), out val);
            }

            if (semLetra && !txtNome.Text.Trim().Equals(""))
            {
                string msg = "O campo nome do rep não pode ser formados somente por números";
                frmMensagem p2 = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
                p2.ShowDialog(_mensagem, this);
                txtNome.Focus();
                return false;
            }
            #endregion

            #region validar ip
            if (rbIniciaConSim.Checked)
            {
                if (!ValidarIpAddress(txtIpServidor.Text, false))
                {

                    string msg = Resources.msgERRO_VALIDA_IPSERVIDOR;
                    frmMensagem p = new frmMensagem();
                    SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                    p.ShowDialog(_mensagem, this);
                    txtIpServidor.Focus();
                    return false;
                }

                if (!rdbIp.Checked && txtNomeServidor.Text.Equals(""))
                {
                    string msg = "O nome do computador é inválido";
                    frmMensagem p = new frmMensagem();
                    SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                    p.ShowDialog(_mensagem, this);
                    txtNomeServidor.Focus();
                    return false;
                }
            }
            else
            {
                if (!ValidarIpAddress(txtIpServidor.Text, false))
                {
                    txtIpServidor.Text = "0.0.0.0";
                }
            }

            if(_repEnt.TerminalId >= 13 && !txtDNS.Text.Equals("") && !ValidarIpAddress(txtDNS.Text, false))
            {
                string msg = "DNS inválido";
                frmMensagem p = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                p.ShowDialog(_mensagem, this);
                txtDNS.Focus();
                return false;
            }

            if (!ValidarIpAddress(txtMascaraRede.Text, true))
            {
                string msg = Resources.msgERRO_VALIDA_MASCARAREDE;
                frmMensagem p = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                p.ShowDialog(_mensagem, this);
                txtMascaraRede.Focus();
                return false;
            }

            if (!ValidarIpAddress(txtGateway.Text, false))
            {
                string msg = Resources.msgERRO_VALIDA_GATEWAY;
                frmMensagem p = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                p.ShowDialog(_mensagem, this);
                txtGateway.Focus();
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Valida se os valores de tempo, intervalo de conexao estão consistentes com o tempo de resposta do Rep. A Tolerancia é 3 vezes o tempo.
        /// </summary>
        /// <returns></returns>
        private bool ValidarValoresConexao()
        {
            // Verificar se o tempo de espera é < que o intervalo de conexão do REP.
            if ( txtTempoEspera.Value < (txtIntervaloConexao.Value))
            {
                return false;
            }

            // Verificar se o tempo de espera é < que o tempo do REP * 3.
            if (txtTempoEspera.Value / 3 < txtIntervaloConexao.Value)
            {
                // This uses decimal division. With a wait of 20 and an interval of 5, 20/3 ≈ 6.67
                // ≥ 5 passes; with an interval of 7, 6.67 < 7 fails. Passing this check also
                // satisfies the one above for these positive ranges.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes into the caller's object in place: the object ShowDialog returns is the same
        /// instance the caller passed.
        /// </summary>
        private void PreencheDadosObjeto()
        {
            if(rbIniciaConNao.Checked)
                _repEnt.repClient = false;
            else
                _repEnt.repClient = true;

            _repEnt.redeRemota = chkRedeRemota.Checked;

            if (ckbVariarPortaRep.Checked)
                _repEnt.portaVariavel = true;
            else
                _repEnt.portaVariavel = false;

            // The port is overwritten only when txtPorta holds a parsable integer. While ckbPorta
            // is checked, its text is 51000, either from the designer or from
            // ckbPorta_CheckedChanged.
            int porta = 0;
            if(txtPorta.Text != string.Empty && int.TryParse(txtPorta.Text,out porta))
                _repEnt.Porta = porta;

            _repEnt.ipServidor = txtIpServidor.Text;
            _repEnt.mascaraRede = txtMascaraRede.Text;
            _repEnt.Gateway = txtGateway.Text;
            _repEnt.portaServidor = (int)txtPortaServidor.Value;
            _repEnt.tempoEspera = (int)txtTempoEspera.Value;
            _repEnt.intervaloConexao = (int)txtIntervaloConexao.Value;
            _repEnt.nomeServidor = txtNomeServidor.Text.Trim();
            _repEnt.DNS = txtDNS.Text;
            _repEnt.NomeRep = txtNome.Text;

            // This mirrors Load: 0 means connect by IP and 1 means connect by host name.
            if(rdbIp.Checked)
            {
                _repEnt.TipoConexaoDNS = 0;
            }
            else
            {
                _repEnt.TipoConexaoDNS = 1;
            }

            
        }

        /// <summary>
        /// KeyPreview is enabled, so F1 reaches this handler whichever control has focus.
        /// </summary>
        private void frmBkpBaseCadastro_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                HelpClass.MostrarHelp(this);
            }
        }

        /// <summary>
        /// Unchecking shows the warning, with two line breaks passed as format arguments to the
        /// resource text, and unlocks manual entry. Checking resets the port to 51000 and locks it
        /// again.
        /// </summary>
        private void ckbPorta_CheckedChanged(object sender, EventArgs e)
        {
            if(!((CheckBox)sender).Checked)
            {
                frmMensagem frmMensagem = new frmMensagem();
                
                string msgAtencao = string.Format(Resources.msgAVISO_ALTERACAO_PORTA,Environment.NewLine,Environment.NewLine);

                SetarMensagem(this.Text, msgAtencao, TipoMensagem.Aviso, null);
                frmMensagem.ShowDialog(_mensagem, this);
                txtPorta.Enabled = true;
                return;
            }

            txtPorta.Text = 51000.ToString();
            txtPorta.Enabled = false;

        }

        /// <summary>
        /// The entity is stored before base.ShowDialog because Load runs inside that call and reads
        /// it. The call blocks until the form closes.
        /// </summary>
        internal RepBase ShowDialog(RepBase repEnt)
        {
            _repEnt = repEnt;
            base.ShowDialog();
            return _repEnt;
        }

        /// <summary>
        /// This fires both when Não is checked and when it is unchecked, so choosing Sim reaches
        /// HabilitaRepClient(true) through this handler.
        /// </summary>
        private void rbIniciaConNao_CheckedChanged(object sender, EventArgs e)
        {
            if(rbIniciaConNao.Checked)
            {
                HabilitaRepClient(false);
            }
            else
            {
                HabilitaRepClient(true);
            }
        }

        /// <summary>
        /// With true, the REP's own port is locked and the server fields unlock. With false, the
        /// server fields lock and rdbIp is forced on, so a later save writes TipoConexaoDNS 0.
        /// txtPorta unlocks only when a custom port is set, meaning ckbPorta is unchecked.
        /// </summary>
        private void HabilitaRepClient(bool repClient)
        {
            if (repClient)
            {
                ckbPorta.Enabled = false;
                txtPorta.Enabled = false;
                txtIpServidor.Enabled = true;
                txtTempoEspera.Enabled = true;
                txtPortaServidor.Enabled = true;
                txtIntervaloConexao.Enabled = true;
                ckbVariarPortaRep.Enabled = true;
                txtNomeServidor.Enabled = true;
                rdbIp.Enabled = true;
                rdbNomeHost.Enabled = true;
            }
            else
            {
                ckbPorta.Enabled = true;
                if (!ckbPorta.Checked)
                {
                    txtPorta.Enabled = true;
                }
                txtIpServidor.Enabled = false;
                txtTempoEspera.Enabled = false;
                txtPortaServidor.Enabled = false;
                txtIntervaloConexao.Enabled = false;
                ckbVariarPortaRep.Enabled = false;
                txtNomeServidor.Enabled = false;
                rdbIp.Checked = true;
                rdbIp.Enabled = false;
                rdbNomeHost.Enabled = false;
                txtNomeServidor.Enabled = false;
            }
        }

        private bool ValidarIpAddress(string ip, bool isMascara)
        {
            bool v = false;

            try
            {
                System.Net.IPAddress ipAdddr = null;
                //valida ip semzeros igual do modelo
                ip = FormatarIpAddressSemZero(ip);

                System.Net.IPAddress.TryParse(ip, out ipAdddr);

                if (ipAdddr == null)
                    return false;

                var splt = ip.Split('.');

                #region Valida formato
                if (splt.Length != 4)
                {
                    v = false;
                }
                else
                {
                    var itemsIp = ipAdddr.ToString().Split('.');
                    bool valid = int.Parse(itemsIp[0]) > 0;

                    if (valid && !isMascara)
                        return int.Parse(itemsIp[3]) > 0; // se informar um ip no formato 192.168.10.0 o tcp não aceita esse valor
                    else
                        v = valid;
                }
                #endregion

            }
            catch (Exception)
            {
                v = false;
            }

            return v;
        }

        /// <summary>
        /// Lets only digits, dots and backspace be typed into the IP, mask and gateway boxes; every
        /// other key is swallowed.
        /// </summary>
        private void ValidarKeyIP_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '\b' && e.KeyChar != '.')
                e.Handled = true;
        }

        private string FormatarIpAddressSemZero(string ip)
        {
            string result = "";

            string[] items = ip.Replace(" ", string.Empty).Split('.');
            int index = 0;
            string[] newItems = new string[items.Length];

            foreach (var item in items)
            {
                newItems[index] = short.Parse(item).ToString();
                index++;
            }

            result = string.Join(".", newItems);

            return result;
        }

        /// <summary>
        /// Choosing IP locks the host-name box and unlocks the IP box.
        /// </summary>
        private void rdbIp_Click(object sender, EventArgs e)
        {
            if(rdbIp.Checked)
            {
                txtNomeServidor.Enabled = false;
                txtIpServidor.Enabled = true;
            }
        }

        /// <summary>
        /// The IP box stays enabled here because ValidaDados still requires a valid server IP
        /// whenever Sim is selected.
        /// </summary>
        private void rdbNomeHost_Click(object sender, EventArgs e)
        {
            if (rdbNomeHost.Checked)
            {
                txtNomeServidor.Enabled = true;
            }
        }

        /// <summary>
        /// This runs after rbIniciaConNao_CheckedChanged has called HabilitaRepClient(true), which
        /// unlocks the host-name box. Here it is locked again if IP is the selected mode.
        /// </summary>
        private void rbIniciaConSim_Click(object sender, EventArgs e)
        {
            if(rdbIp.Checked)
            {
                txtNomeServidor.Enabled = false;
            }
            else
            {
                txtNomeServidor.Enabled = true;
            }
        }

        /// <summary>
        /// Uses the same filter as ValidarKeyIP_KeyPress: digits, dots and backspace.
        /// </summary>
        private void txtDNS_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '\b' && e.KeyChar != '.')
                e.Handled = true;
        }

        /// <summary>
        /// Blocks typed characters that ValidaCaracteresInvalidos refuses. ValidaDados repeats the
        /// same check on every character of the whole name, which also covers text not entered by
        /// keystroke.
        /// </summary>
        private void txtNome_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!UIValidacoes.ValidaCaracteresInvalidos(e.KeyChar.ToString(), false))
            {
                e.Handled = true;
            }
        }
    }
}
