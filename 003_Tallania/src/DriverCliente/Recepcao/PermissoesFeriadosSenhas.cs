using System;
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.DriverCliente.Recepcao
{
    /// <summary>
    /// Type 5 code 1: 4-byte device, then a 4-byte count of reader permissions.
    /// </summary>
    public class M05_01ListaDePermissoesHorarios : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            int dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            List<PermissaoLeitor> permissoes = new List<PermissaoLeitor>();
            int quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                permissoes.Add(new PermissaoLeitor(ref conteudo));
            }
            Driver.Raise_M05_01EnviaListaPermissoes(numero, permissoes, dispositivo);
        }
    }

    /// <summary>
    /// Type 5 code 2: 4-byte device, then a 4-byte count of holiday dates.
    /// </summary>
    public class M05_02ListaFeriados : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            int dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            List<Feriados> feriados = new List<Feriados>();
            int quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                feriados.Add(new Feriados(ref conteudo));
            }
            Driver.RaiseM05_02ListaFeriados(numero, feriados, dispositivo);
        }
    }

    /// <summary>
    /// Type 5 code 39: overwrite byte, 4-byte device, then a 4-byte count of card passwords.
    /// </summary>
    public class M05_39ListaSenhasPessoas : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            bool sobreescreve = DeslocaArrayBytes(ref conteudo, 1)[0] != 0;
            int dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            List<Senhas> senhas = new List<Senhas>();
            int quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                senhas.Add(new Senhas(ref conteudo));
            }
            Driver.RaiseM05_39Senhas(numero, senhas, dispositivo, sobreescreve);
        }
    }

    /// <summary>
    /// Type 5 code 40: 4-byte device, then a 4-byte count of cards whose passwords are deleted.
    /// </summary>
    public class M05_40DeletaListaSenhas : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            int dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            List<string> cartoes = new List<string>();
            int quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                cartoes.Add(TratamentoEntidade.DeslocaTexto(ref conteudo));
            }
            Driver.RaiseM05_40DeleteListaSenhas(numero, dispositivo, cartoes);
        }
    }

    /// <summary>
    /// Type 2 code 2: the server's answer to an access validation.
    /// </summary>
    public class R02_02RespostaValidacao : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            Driver.RaiseR02_02RespostaValidacaoAcesso(numero, new RespostaAcesso(ref conteudo));
        }
    }
}
