/*
 * Base types for the event arguments. Evento carries the message number. EventoDispositivo adds a
 * device for the nine request types below, which hold no data of their own, so a handler knows
 * what was asked only from the event's class.
 */
using System;

namespace Tallania.Evento
{
    /// <summary>
    /// Base of the events DriverCliente raises: the number of the message that caused the event,
    /// which the answer (R00_03, M00_00, M00_01) must carry back.
    /// </summary>
    public abstract class Evento : EventArgs
    {
        /// <summary>
        /// A byte, so it holds 0 to 255. An event whose constructor does not set it keeps 0.
        /// </summary>
        public byte NumeroMensagem { get; set; }
    }

    /// <summary>
    /// Base of the events that name only a device.
    /// </summary>
    public abstract class EventoDispositivo : Evento
    {
        public int Dispositivo { get; set; }

        /// <summary>
        /// Protected, so only subclasses create these, and each one passes both values through
        /// unchanged.
        /// </summary>
        protected EventoDispositivo(byte numero, int dispositivo)
        {
            NumeroMensagem = numero;
            Dispositivo = dispositivo;
        }
    }

    /// <summary>
    /// From here on, each class only forwards to the base constructor, and the type alone
    /// identifies the request.
    /// </summary>
    public class SolicitaDataHora : EventoDispositivo
    {
        public SolicitaDataHora(byte numero, int dispositivo) : base(numero, dispositivo) { }
    }

    public class SolicitaStatus : EventoDispositivo
    {
        public SolicitaStatus(byte numero, int dispositivo) : base(numero, dispositivo) { }
    }

    public class TimeoutAutorizador : EventoDispositivo
    {
        public TimeoutAutorizador(byte numero, int dispositivo) : base(numero, dispositivo) { }
    }

    public class BloqueiaDispositivo : EventoDispositivo
    {
        public BloqueiaDispositivo(byte numero, int dispositivo) : base(numero, dispositivo) { }
    }

    public class DesbloqueiaDispositivo : EventoDispositivo
    {
        public DesbloqueiaDispositivo(byte numero, int dispositivo) : base(numero, dispositivo) { }
    }

    public class AtivaEmergencia : EventoDispositivo
    {
        public AtivaEmergencia(byte numero, int dispositivo) : base(numero, dispositivo) { }
    }

    public class DesativaEmergencia : EventoDispositivo
    {
        public DesativaEmergencia(byte numero, int dispositivo) : base(numero, dispositivo) { }
    }

    public class HabilitaSaida : EventoDispositivo
    {
        public HabilitaSaida(byte numero, int dispositivo) : base(numero, dispositivo) { }
    }

    public class DesabilitarSaida : EventoDispositivo
    {
        public DesabilitarSaida(byte numero, int dispositivo) : base(numero, dispositivo) { }
    }
}
