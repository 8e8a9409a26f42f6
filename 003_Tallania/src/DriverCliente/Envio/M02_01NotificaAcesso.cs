using System;
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.DriverCliente.Envio
{
    /// <summary>
    /// Type 2 code 1: one punch (AFD record). The server answers with R00_00 carrying the same
    /// number, which releases the next punch. Layout in stubs/PROTOCOL.md.
    /// </summary>
    public class M02_01NotificaAcesso : MsgEnvioSenior
    {
        public M02_01NotificaAcesso(byte numero, NotificacaoAcesso notificacao)
        {
            Numero = numero;
            Tipo = 2;
            Codigo = 1;
            TamanhoCabecalho = BitConverter.GetBytes(Utils.TAMANHO_CABECALHO);

            List<byte> conteudo = new List<byte>();
            conteudo.Add((byte)notificacao.AtualizaCartao);
            conteudo.Add((byte)notificacao.Funcao);
            AcrescentarNumero(conteudo, BitConverter.GetBytes(Utils.ConverterDataParaNumero(notificacao.Data)));
            AcrescentarNumero(conteudo, BitConverter.GetBytes(notificacao.Gmt));
            AcrescentarNumero(conteudo, BitConverter.GetBytes(notificacao.Leitor));
            conteudo.Add((byte)notificacao.Online);
            conteudo.Add((byte)notificacao.Direcao);
            conteudo.Add(notificacao.TipoEvento);
            conteudo.Add((byte)(notificacao.Rep ? 1 : 0));
            AcrescentarTexto(conteudo, notificacao.Nsr);
            AcrescentarTexto(conteudo, notificacao.Pis);
            conteudo.Add(notificacao.FaixaCredito);
            Conteudo = conteudo.ToArray();
        }
    }
}
