/*
 * Builds the message that inserts or updates the biometric templates of one person identified by
 * PIS: type 5, code 24. The constructor fixes every field once: a 12-byte PIS, the technology
 * byte, the template count, and a 2-byte length plus data for each template. It also computes the
 * total size. GetEnumerator yields the bytes with the length fields reversed on copies, so it can
 * be run more than once. Escrever copies the same fields in BitConverter order into a buffer of
 * the precomputed size.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Tallania.Entidades;
using System.Collections;

namespace Tallania.DriverCliente.Envio
{
    public class M05_24InserirAtualizarBioPIS : MsgEnvioSenior
    {
        private uint tamanhoPacote;

        private byte[] pis;
        private byte tecnologiaBio;
        private byte quantidadeTemplates;
        private List<BytesTemplatesCadastros> templates = new List<BytesTemplatesCadastros>();

        public byte QuantidadeTemplates
        {
            get { return quantidadeTemplates; }
            set { quantidadeTemplates = value; }
        }

        public List<BytesTemplatesCadastros> Templates
        {
            get { return templates; }
            set { templates = value; }
        }

        public M05_24InserirAtualizarBioPIS(byte numero, CadastroBioPis listaTemplate)
        {
            // Starts at 2 to count the tecnologiaBio and quantidadeTemplates bytes, which come
            // after the PIS.
            int TamanhoTemplate = 2;
            Numero = numero;
            Tipo = 5;
            Codigo = 24;
            TamanhoCabecalho = BitConverter.GetBytes((UInt16)9);

            // A null or empty PIS becomes 12 zero bytes. Otherwise TextoTamanhoFixo right-aligns
            // it in 12 bytes, padded on the left with the encoded '0' character.
            if (listaTemplate.Pis != "" && listaTemplate.Pis != null)
            {
                this.pis = Utils.TextoTamanhoFixo(listaTemplate.Pis, 12, '0');
            }
            else
            {
                this.pis = new byte[12];
            }

            tecnologiaBio = listaTemplate.TecnologiaBio;
            // The count goes out as a single byte.
            quantidadeTemplates = (Byte)listaTemplate.Biometria.Count;

            for (Int32 contador = 0; contador < listaTemplate.Biometria.Count; contador++)
            {
                // Convert.ToInt16 throws OverflowException for a template longer than 32767 bytes.
                templates.Add(new BytesTemplatesCadastros()
                {
                    Tamanhotemplate = BitConverter.GetBytes(Convert.ToInt16(listaTemplate.Biometria[contador].Template.Length)),
                    Template = listaTemplate.Biometria[contador].Template
                });

                // Each template adds its 2-byte length prefix plus its data.
                TamanhoTemplate += (listaTemplate.Biometria[contador].Template.Length + 2);
            }

            // Example: templates of 400 and 500 bytes make TamanhoTemplate 2 + 402 + 502 = 906, so
            // the total is 9 + 12 + 906 = 927.
            tamanhoPacote = (UInt32)(9 + this.pis.Length + TamanhoTemplate);

            // tamanhoPacote and Tamanho are set only here, so replacing Templates or
            // QuantidadeTemplates later leaves the size as it was computed.
            Tamanho = BitConverter.GetBytes(tamanhoPacote);
        }



        public override IEnumerator GetEnumerator()
        {
            // Length arrays come from BitConverter and are reversed on a copy here, so they are
            // sent most significant byte first on a little-endian machine.
            Byte[] tamanhoInvertido = (Byte[])Tamanho.Clone();
            Array.Reverse(tamanhoInvertido);
            for (Int32 posicao = 0; posicao < tamanhoInvertido.Length; posicao++)
            {
                yield return tamanhoInvertido[posicao];
            }

            yield return Numero;
            yield return Tipo;
            yield return Codigo;

            Byte[] tamanhoCabecalhoInvertido = (Byte[])TamanhoCabecalho.Clone();
            Array.Reverse(tamanhoCabecalhoInvertido);
            for (Int32 posicao = 0; posicao < tamanhoCabecalhoInvertido.Length; posicao++)
            {
                yield return tamanhoCabecalhoInvertido[posicao];
            }

            // The PIS and the template data are yielded in stored order. Only the numeric length
            // fields are reversed.
            for (Int32 posicao = 0; posicao < this.pis.Length; posicao++)
            {
                yield return this.pis[posicao];
            }

            yield return tecnologiaBio;
            yield return QuantidadeTemplates;

            for (Int32 postTemplate = 0; postTemplate < templates.Count; postTemplate++)
            {
                Byte[] tamanhoTemplateInvertido = (Byte[])templates[postTemplate].Tamanhotemplate.Clone();
                Array.Reverse(tamanhoTemplateInvertido);

                for (Int32 posicao = 0; posicao < tamanhoTemplateInvertido.Length; posicao++)
                {
                    yield return tamanhoTemplateInvertido[posicao];
                }

                for (Int32 posicao = 0; posicao < templates[postTemplate].Template.Length; posicao++)
                {
                    yield return templates[postTemplate].Template[posicao];
                }
            }
        }

        /// <summary>
        /// No rebuild happens here, because the constructor's fields are never changed in place.
        /// The buffer is sized by tamanhoPacote, and the writes below must fill it in header, PIS,
        /// technology, count, then templates order.
        /// </summary>
        public override Byte[] Escrever()
        {
            try
            {
                Int32 posicao = 0;
                Byte[] pacote = new Byte[tamanhoPacote];

                AcrescentarPacote(ref posicao, ref pacote, Tamanho);
                AcrescentarPacote(ref posicao, ref pacote, Numero);
                AcrescentarPacote(ref posicao, ref pacote, Tipo);
                AcrescentarPacote(ref posicao, ref pacote, Codigo);
                AcrescentarPacote(ref posicao, ref pacote, TamanhoCabecalho);

                AcrescentarPacoteString(ref posicao, ref pacote, pis);
                AcrescentarPacote(ref posicao, ref pacote, tecnologiaBio);
                AcrescentarPacote(ref posicao, ref pacote, QuantidadeTemplates);

                for (Int32 postTemplate = 0; postTemplate < templates.Count; postTemplate++)
                {
                    AcrescentarPacote(ref posicao, ref pacote, templates[postTemplate].Tamanhotemplate);
                    AcrescentarPacoteString(ref posicao, ref pacote, templates[postTemplate].Template);
                }
                return pacote;
            }
            catch (Exception err)
            {
                throw new Exception("M05_24InserirAtualizarBioPIS -> " + err.Message);
            }
        }

        /// <summary>
        /// True only when the value read from the first four bytes equals the array length.
        /// </summary>
        public override Boolean ValidarMensagem(Byte[] array)
        {
            Int32 tamanho = LerArrayBytesNumeros(array, 0, 4);

            if (tamanho == array.Length)
            {
                return true;
            }
            return false;
        }
    }
}
