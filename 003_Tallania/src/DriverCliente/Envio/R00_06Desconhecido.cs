using System;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 0 code 6: the message with this number has a type and code the driver does not know. Header only.
    /// </summary>
    public class R00_06Desconhecido : MsgEnvioSenior
    {
        public R00_06Desconhecido(byte numero)
        {
            Numero = numero;
            Tipo = 0;
            Codigo = 6;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);
        }
    }
}
