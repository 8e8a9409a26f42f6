using System;

namespace Tallania.DriverCliente.Recepcao
{
    /// <summary>
    /// Type 4 code 4, the answer to M04_04 with the same number: the date and time as 4-byte
    /// seconds since 1970 in UTC.
    /// </summary>
    public class R04_04RespostaDataHora : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            DateTime data = Utils.ConverterNumeroParaData(BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0));
            Driver.RaiseR04_04RespostaDataHora(numero, data);
        }
    }
}
