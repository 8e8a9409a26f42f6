/*
 * Carries the data for a biometric deletion: the message number, the affected persons and one
 * device code.
 */
using System;
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.Evento
{
    public class DeleteBiometria : Evento
    {
        private List<PessoasCartaoBio> pessoas;
        public List<PessoasCartaoBio> Pessoas
        {
            get { return pessoas; }
            set { pessoas = value; }
        }

        private Int32 dispositivo;
        public Int32 Dispositivo
        {
            get { return dispositivo; }
            set { dispositivo = value; }
        }

        public DeleteBiometria(Byte numero, List<PessoasCartaoBio> pessoas, Int32 dispositivo)
        {
            NumeroMensagem = numero;
            // The caller's list is stored as the same List reference, so later changes to it show
            // through Pessoas.
            this.pessoas = pessoas;
            this.dispositivo = dispositivo;
        }
    }
}
