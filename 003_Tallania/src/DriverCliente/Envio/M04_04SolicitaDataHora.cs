using System;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 4 code 4: asks the server for the date and time, answered by R04_04 with the same number. Header only.
    /// </summary>
    public class M04_04SolicitaDataHora : MsgEnvioSenior
    {
        public M04_04SolicitaDataHora(byte numero)
        {
            Numero = numero;
            Tipo = 4;
            Codigo = 4;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);
        }
    }
}
