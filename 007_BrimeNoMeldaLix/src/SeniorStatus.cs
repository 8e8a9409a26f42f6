/*
 * Answers a device status request by replying with a list of property and value pairs, or with a
 * NACK. TratarStatusM06_01 looks up the rep by the request's device id and logs the request. If
 * the rep's Online value is 3 it sends an off-line NACK and stops; otherwise it calls
 * BuscarEquipamentoStatus. That method builds the list from the stored printer status and the
 * machine data held by SeniorRep, logs it, and sends it back tagged with the request's message
 * number.
 */
using System;
using System.Collections.Generic;
using Tallania.Evento;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using Tallania.Entidades;
using BrimeNo.IxvaTix.Properties;

namespace BrimeNo.MeldaLix
{
    public class SeniorStatus
    {

        /// <summary>
        /// Each SeniorStatus instance holds its own SeniorRep, which supplies the firmware, serial
        /// and biometric model entries.
        /// </summary>
        SeniorRep seniorRep = new SeniorRep();

        /// <summary>
        /// Any exception in this method is only logged: neither a NACK nor a status reply is sent
        /// for it.
        /// </summary>
        public void TratarStatusM06_01(SolicitaStatus e) 
        {
            try
            {
                BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rBase = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase rep = rBase.PesquisarRepPorIDSenior(e.Dispositivo);

                SeniorLogs.getInstance().GravarLog("Recebeu Comando de solitacao de Status. Mensagem = " + e.NumeroMensagem, e.Dispositivo); 
                
                // An Online value of 3 gets a NACK with code 0 and the text "Dispositivo
                // off-line", and no status list is built.
                if (rep.Online == 3)
                {
                    GerenciadorMeldaLix.getInstance().EnviarNack(0, "Dispositivo off-line", e.NumeroMensagem);
                    return;
                }
                BuscarEquipamentoStatus(e);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_SOLICITA_STATUS + ex.Message);

            }
        }
        /// <summary>
        /// Any exception after the lookup is logged and answered with a NACK carrying the exception
        /// message, so the request still gets a reply.
        /// </summary>
        private void BuscarEquipamentoStatus(SolicitaStatus solStatus)
        {
            try
            {
                
                string textoLog = "";

                BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rBase = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase rep = rBase.PesquisarRepPorIDSenior(solStatus.Dispositivo);
                List<StatusDispositivo> lstReturn = new List<StatusDispositivo>();

                // A null message for either printer becomes "Informação não lida", so both printer
                // entries are always present.
                ResultadoStatusImpressora res = StatusImpressoras.PesquisarStatusNoBDById(rep.RepId);
                StatusDispositivo item = new StatusDispositivo();
                item.Propriedade = "Impressora 1";
                item.Valor = res.MsgImpressora1??"Informação não lida";
                lstReturn.Add(item);

                item = new StatusDispositivo();
                item.Propriedade = "Impressora 2";
                item.Valor = res.MsgImpressora2 ?? "Informação não lida";
                lstReturn.Add(item);

                // rBase is replaced by the machine data for this rep. When that lookup returns
                // null, the reply holds only the two printer entries.
                rBase = seniorRep.SolicitaRepDicMaquina(rep.RepId);

                if (rBase != null)
                {
                    item = new StatusDispositivo();
                    item.Propriedade = "Firmware";
                    item.Valor = rBase.VersaoFWCompleto ?? "Informação não lida";
                    lstReturn.Add(item);

                    item = new StatusDispositivo();
                    item.Propriedade = "N.Serie";
                    item.Valor = rBase.Serial ?? "Informação não lida";
                    lstReturn.Add(item);

                    item = new StatusDispositivo();
                    item.Propriedade = "ModeloBio";
                    item.Valor = TrataModeloBio(rBase.ModeloFim) ?? "Informação não lida";
                    lstReturn.Add(item);
                }



                // For example, this builds "Impressora 1: A Impressora 2: B " with a trailing
                // space, followed by the machine entries when present.
                foreach (StatusDispositivo sItem in lstReturn)
                    textoLog += sItem.Propriedade + ": "+ sItem.Valor + " ";

                SeniorLogs.getInstance().GravarLog(textoLog, solStatus.Dispositivo);
                GerenciadorMeldaLix.getInstance().RetornaStatus(solStatus.NumeroMensagem, lstReturn);

            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog(ResourceSenior.EXCEPTION_COMUNIC_SOLICITA_STATUS + ex.Message, solStatus.Dispositivo);
                GerenciadorMeldaLix.getInstance().EnviarNack(0, ex.Message, solStatus.NumeroMensagem);
            }
        }

        /// <summary>
        /// Maps ModeloFim 0, 1 and 2 to fixed model labels; any other value, such as 5, yields "Não
        /// Encontrado".
        /// </summary>
        private string TrataModeloBio(int modelo)
        {
            switch (modelo)
            {
                case 0:
                    return "LFD - Nitgem";
                case 1:
                    return "LC - Cama";
                case 2:
                    return "LM - Sagem";
                default:
                    return "Não Encontrado";
            }

        }
    }
}
