using System;
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 6 code 1: answers the status request M06_01 with the same number. Body: one count byte,
    /// then each property and its value as length-prefixed text.
    /// </summary>
    public class R06_01StatusDispositivo : MsgEnvioSenior
    {
        public R06_01StatusDispositivo(byte numero, List<StatusDispositivo> status)
        {
            Numero = numero;
            Tipo = 6;
            Codigo = 1;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);

            List<byte> conteudo = new List<byte>();
            conteudo.Add(Convert.ToByte(status.Count));
            foreach (StatusDispositivo item in status)
            {
                AcrescentarTexto(conteudo, item.Propriedade);
                AcrescentarTexto(conteudo, item.Valor);
            }
            Conteudo = conteudo.ToArray();
        }
    }
}
