using System;
using System.Collections.Generic;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 1 code 1, the first message after connecting. Its header is 10 bytes, the tenth being
    /// the protocol version. Body: 2-byte driver id, 4-byte certificate length, certificate bytes.
    /// </summary>
    public class M01_01Autenticacao : MsgEnvioSenior
    {
        public M01_01Autenticacao(int numero, ushort driver, byte[] certificado)
        {
            Numero = (byte)numero;
            Tipo = 1;
            Codigo = 1;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO_AUTENTICACAO);

            // A missing certificate is sent with length 0.
            certificado = certificado ?? new byte[0];
            List<byte> conteudo = new List<byte>();
            AcrescentarNumero(conteudo, BitConverter.GetBytes(driver));
            AcrescentarNumero(conteudo, BitConverter.GetBytes((UInt32)certificado.Length));
            conteudo.AddRange(certificado);
            Conteudo = conteudo.ToArray();
        }
    }
}
