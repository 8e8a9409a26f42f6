using System;
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.DriverCliente.Recepcao
{
    /// <summary>
    /// Type 5 code 31: one operation byte (0 insert or update, 1 delete the cards, other remove the
    /// person), the 4-byte device and one employee record.
    /// </summary>
    public class M05_31AtualizaPessoa : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            int operacao = DeslocaArrayBytes(ref conteudo, 1)[0];
            int dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            Empregado empregado = new Empregado(ref conteudo, true);
            Driver.RaiseM05_31AtualizaPessoa(numero, dispositivo, empregado, operacao);
        }
    }

    /// <summary>
    /// Type 5 code 3: overwrite byte, list type byte, 4-byte device, then a 4-byte count of cards.
    /// </summary>
    public class M05_03ListaCartoes : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            int sobreescreve = DeslocaArrayBytes(ref conteudo, 1)[0];
            int tipo = DeslocaArrayBytes(ref conteudo, 1)[0];
            int dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            Driver.RaiseM05_03ListaCartoes(numero, LerCartoes(ref conteudo), dispositivo, sobreescreve, tipo);
        }

        internal static List<Cartao> LerCartoes(ref byte[] conteudo)
        {
            List<Cartao> cartoes = new List<Cartao>();
            int quantidade = BitConverter.ToInt32(TratamentoEntidade.DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                cartoes.Add(TratamentoEntidade.DeslocaCartao(ref conteudo));
            }
            return cartoes;
        }
    }

    /// <summary>
    /// Type 5 code 6: 4-byte device and a 4-byte count of cards to delete.
    /// </summary>
    public class M05_06DeleteCartoes : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            int dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            Driver.RaiseM05_06DeleteCartoes(numero, M05_03ListaCartoes.LerCartoes(ref conteudo), dispositivo);
        }
    }

    /// <summary>
    /// Type 5 code 36: update byte, 4-byte device, then a 4-byte count of people with templates.
    /// </summary>
    public class M05_36AtualizaInsereBio : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            bool operacao = DeslocaArrayBytes(ref conteudo, 1)[0] != 0;
            int dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            Driver.RaiseM05_36AtualizaInsereBio(numero, operacao, LerPessoas(ref conteudo), dispositivo);
        }

        internal static List<PessoasCartaoBio> LerPessoas(ref byte[] conteudo)
        {
            List<PessoasCartaoBio> pessoas = new List<PessoasCartaoBio>();
            int quantidade = BitConverter.ToInt32(TratamentoEntidade.DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                pessoas.Add(new PessoasCartaoBio(ref conteudo));
            }
            return pessoas;
        }
    }

    /// <summary>
    /// Type 5 code 37: 4-byte device, then a 4-byte count of people whose templates are deleted.
    /// </summary>
    public class M05_37ExcluiBiometria : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            int dispositivo = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            Driver.RaiseM05_37ExcluiBiometria(numero, M05_36AtualizaInsereBio.LerPessoas(ref conteudo), dispositivo);
        }
    }
}
