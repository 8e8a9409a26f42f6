/*
 * Holds a person type, a direction and a reader code. The first two can be read from the front of
 * a byte array, one byte each, and the reader code is supplied by the caller.
 */
using System;

namespace Tallania.Entidades
{
    public class TipoPessoa : TratamentoEntidade
    {
        private Int32 tipo;
        private Int32 direcao;
        private Int32 codigoLeitor;

        public TipoPessoa()
        {

        }

        /// <summary>
        /// Order matters: the first byte taken from the array is the type and the second is the
        /// direction. The array is passed by ref so the caller keeps the remaining bytes.
        /// </summary>
        public TipoPessoa(ref byte[] array, Int32 codigoLeitor)
        {
            tipo = DeslocaArrayBytes(ref array, 1)[0];
            direcao = DeslocaArrayBytes(ref array, 1)[0];
            this.codigoLeitor = codigoLeitor;
        }

        public Int32 Tipo
        {
            get { return tipo; }
            set { tipo = value; }
        }

        public Int32 Direcao
        {
            get { return direcao; }
            set { direcao = value; }
        }

        public Int32 CodigoLeitor
        {
            get { return codigoLeitor; }
            set { codigoLeitor = value; }
        }
    }
}
