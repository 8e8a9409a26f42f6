/*
 * Keeps a virtual clock that starts at a chosen moment and then advances with the system clock,
 * using a stored pair of reference times; each resync resets both references to now, optionally
 * shifted by minutes.
 */
using System;

namespace BrimeNo.MeldaLix
{
    public class Relogio
    {
        private DateTime _momentoReferencia;
        private DateTime _tempoSistemaReferencia;

        public Relogio(DateTime? dataInicial = null)
        {
            _momentoReferencia = dataInicial ?? DateTime.Now;
            _tempoSistemaReferencia = DateTime.Now;
        }

        public DateTime Agora()
        {
            // Real time elapsed since the last reference is added to the start moment; for
            // example, start 10:00 set at system 15:00 gives 10:05 at 15:05.
            TimeSpan diff = DateTime.Now - _tempoSistemaReferencia;
            return _momentoReferencia + diff;
        }

        public void Atualizar()
        {
            _momentoReferencia = DateTime.Now;
            _tempoSistemaReferencia = DateTime.Now;
        }

        public bool AtualizarSePassou(TimeSpan intervaloMinimo)
        {
            // The comparison is strict, so an interval exactly equal to the minimum does not
            // resync.
            if (DateTime.Now - _tempoSistemaReferencia > intervaloMinimo)
            {
                Atualizar();
                return true;
            }

            return false;
        }

        public bool AtualizarSePassouUmMinuto()
        {
            return AtualizarSePassou(TimeSpan.FromMinutes(1d));
        }

        public void AtualizarComGmt(int gmtMinutos)
        {
            // Shifts local time by the given minutes, so -180 gives three hours earlier.
            _momentoReferencia = DateTime.Now.AddMinutes(gmtMinutos);
            _tempoSistemaReferencia = DateTime.Now;
        }
    }
}
