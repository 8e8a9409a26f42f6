using System;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 1 code 2: asks the server for the device list, answered by R00_04. Header only.
    /// </summary>
    public class M01_02SolicitaDispositivos : MsgEnvioSenior
    {
        public M01_02SolicitaDispositivos(byte numero)
        {
            Numero = numero;
            Tipo = 1;
            Codigo = 2;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);
        }
    }
}
