/*
 * Each class handles one server command whose content is only a 4-byte device id.
 * MsgRespostaDispositivo reads that id from the content on a pool thread and calls Disparar, which
 * passes the message number and the device to the matching Raise method of Driver. The classes
 * differ only in which event they raise. Any exception from reading the content or from the
 * event's handlers is caught in MsgRespostaConteudo.ExecutarThread, logged with the class name,
 * and answered with a NACK of code 1.
 */
namespace Tallania.DriverCliente.Recepcao
{
    /// <summary>
    /// Type 4 code 1: the server asks the driver to set a device's clock.
    /// </summary>
    public class M04_01SolicitaDataHora : MsgRespostaDispositivo
    {
        /// <summary>
        /// Runs on the pool thread that FormarRetorno queued, on a memberwise copy of the handler.
        /// Driver and the number therefore come from that copy, not from the single instance Utils
        /// keeps for this message key.
        /// </summary>
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM04_01SolicitaData(numero, dispositivo); }
    }

    /// <summary>
    /// Type 6 code 1: the server asks for a device's status, answered by R06_01.
    /// </summary>
    public class M06_01SolicitaStatus : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM06_01SolicitaStatus(numero, dispositivo); }
    }

    /// <summary>
    /// Type 6 code 17: the server asks for the templates held by a device.
    /// </summary>
    public class M06_17ColetaBio : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM06_17ColetaBio(numero, dispositivo); }
    }

    public class M02_03TimeoutAutorizador : MsgRespostaDispositivo
    {
        /// <summary>
        /// The number passed on is byte 4 of the incoming message, as Tratar stored it, and the
        /// device is the first 4 bytes of the content.
        /// </summary>
        protected override void Disparar(byte numero, int dispositivo) { Driver.Raise_M02_03TimeoutAutorizador(numero, dispositivo); }
    }

    public class M05_04DeletarListaPermissoesHorarios : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.Raise_M05_04DeletarListaPermissoesHorarios(numero, dispositivo); }
    }

    public class M05_05ExcluirFeriados : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM05_05DeleteFeriados(numero, dispositivo); }
    }

    /// <summary>
    /// As in every class here, the Raise call happens inside the try of ExecutarThread. An
    /// exception thrown by a subscriber of this event is therefore also answered with a NACK, not
    /// only a content that cannot be read.
    /// </summary>
    public class M06_03DesbloqueiaDispositivo : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM06_03DesbloqueioDipositivo(numero, dispositivo); }
    }

    public class M06_04AtivaEmergencia : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM06_04Emergencia(numero, dispositivo); }
    }

    public class M06_05DesativaEmergencia : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM06_05DesativaEmergencia(numero, dispositivo); }
    }

    public class M06_06LiberarAcesso : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM06_06LiberaAcesso(numero, dispositivo); }
    }

    public class M06_07Disable_Digital_Output : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM06_07DesabilitarSaida(numero, dispositivo); }
    }

    public class M06_08_Digital_Input_Status : MsgRespostaDispositivo
    {
        protected override void Disparar(byte numero, int dispositivo) { Driver.RaiseM06_08SolicitaStatusSaida(numero, dispositivo); }
    }
}
