using System;
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.DriverCliente.Recepcao
{
    /// <summary>
    /// Type 0 code 4, the answer to M01_02: 4-byte count of managing devices and their records,
    /// then the counted biometric technologies and outputs. An empty list is three zero counts.
    /// </summary>
    public class R00_04ListaDispositivos : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            List<DispositivoGerenciador> dispositivos = LerDispositivos(ref conteudo);

            List<TecnologiaBioDispositivo> tecnologiasBio = new List<TecnologiaBioDispositivo>();
            int quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                tecnologiasBio.Add(new TecnologiaBioDispositivo(ref conteudo));
            }

            List<Acionamento> acionamentos = new List<Acionamento>();
            quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                acionamentos.Add(new Acionamento(ref conteudo));
            }

            Driver.RaiseR00_04InserirDispositivos(numero, tecnologiasBio, dispositivos, acionamentos);
        }

        /// <summary>
        /// A 4-byte count and that many device records, each of which must be a managing device.
        /// </summary>
        internal static List<DispositivoGerenciador> LerDispositivos(ref byte[] conteudo)
        {
            List<DispositivoGerenciador> dispositivos = new List<DispositivoGerenciador>();
            int quantidade = BitConverter.ToInt32(TratamentoEntidade.DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                dispositivos.Add((DispositivoGerenciador)Dispositivo.Ler(ref conteudo));
            }
            return dispositivos;
        }
    }

    /// <summary>
    /// Type 5 code 33: one operation byte (Utils.Operacao), then for InserirAtualizar a device list
    /// as in R00_04, and for Excluir a 4-byte count of 4-byte device ids.
    /// </summary>
    public class M05_33AtualizaListaDispositivo : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            Utils.Operacao operacao = (Utils.Operacao)DeslocaArrayBytes(ref conteudo, 1)[0];
            if (operacao == Utils.Operacao.Excluir)
            {
                List<int> dispositivos = new List<int>();
                int quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
                for (int i = 0; i < quantidade; i++)
                {
                    dispositivos.Add(BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0));
                }
                Driver.RaiseExcluirDispositivosM05_33(numero, dispositivos);
            }
            else
            {
                Driver.RaiseM05_33AtualizarInserirDispositivos(numero, R00_04ListaDispositivos.LerDispositivos(ref conteudo));
            }
        }
    }

    /// <summary>
    /// Type 5 code 35: one operation byte (Utils.Operacao), the company, and a 4-byte count of
    /// 4-byte device ids.
    /// </summary>
    public class M05_35InsereDeleteEmpresa : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            Utils.Operacao operacao = (Utils.Operacao)DeslocaArrayBytes(ref conteudo, 1)[0];
            Empresa empresa = new Empresa(ref conteudo);
            List<int> dispositivos = new List<int>();
            int quantidade = BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0);
            for (int i = 0; i < quantidade; i++)
            {
                dispositivos.Add(BitConverter.ToInt32(DeslocaArrayBytesNumeros(ref conteudo, 4), 0));
            }

            if (operacao == Utils.Operacao.Excluir)
            {
                Driver.RaiseM05_35DeleteEmpresa(numero, empresa, dispositivos);
            }
            else
            {
                Driver.RaiseM05_35InsereAtualizaEmpresa(numero, empresa, dispositivos);
            }
        }
    }
}
