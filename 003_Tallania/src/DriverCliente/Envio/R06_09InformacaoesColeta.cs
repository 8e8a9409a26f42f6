using System;
using System.Collections.Generic;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 6 code 9: answers the collect request M06_09 with the same number before the punches
    /// follow as M02_01. Body: 4-byte device, 4-byte records found, 4-byte records already sent.
    /// </summary>
    public class R06_09InformacaoesColeta : MsgEnvioSenior
    {
        public R06_09InformacaoesColeta(byte numero, int dispositivo, int quantidade, int enviados)
        {
            Numero = numero;
            Tipo = 6;
            Codigo = 9;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);

            List<byte> conteudo = new List<byte>();
            AcrescentarNumero(conteudo, BitConverter.GetBytes(dispositivo));
            AcrescentarNumero(conteudo, BitConverter.GetBytes(quantidade));
            AcrescentarNumero(conteudo, BitConverter.GetBytes(enviados));
            Conteudo = conteudo.ToArray();
        }
    }
}
