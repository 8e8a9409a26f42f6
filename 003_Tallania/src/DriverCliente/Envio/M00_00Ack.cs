using System;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 0 code 0: the message with this number was processed. Header only, 9 bytes.
    /// </summary>
    public class M00_00Ack : MsgEnvioSenior
    {
        public M00_00Ack(byte numero)
        {
            Numero = numero;
            Tipo = 0;
            Codigo = 0;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);
        }
    }
}
