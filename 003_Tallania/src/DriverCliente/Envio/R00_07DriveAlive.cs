using System;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 0 code 7: answers the keep-alive M04_06 with the same number. Header only.
    /// </summary>
    public class R00_07DriveAlive : MsgEnvioSenior
    {
        public R00_07DriveAlive(byte numero)
        {
            Numero = numero;
            Tipo = 0;
            Codigo = 7;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);
        }
    }
}
