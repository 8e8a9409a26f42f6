/*
 * Shared helpers and protocol constants for the driver. ChaveMensagem turns a message type and id
 * into the integer key used by the handler table from GetRespostaSenior. TextoTamanhoFixo produces
 * fixed-width, right-aligned text fields for outgoing messages. GetDispositivo creates a fresh map
 * from device category to device entity. The converters translate between DateTime and seconds or
 * milliseconds counted from 1 January 1970, and between a minute count and a time of day.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Tallania.DriverCliente.Envio;
using Tallania.DriverCliente.Recepcao;
using Tallania.Entidades;
using Tallania.LOG;


namespace Tallania
{
    public class Utils
    {
        public enum Operacao
        {
            InserirAtualizar = 1, Excluir = 2
        }

        public enum TipoAcesso
        {
            Permitido = 1, NegadoValidade = 4, NegadoAfastamento = 6
        }

        public enum CategoriaDispositivo
        {
            /// <summary>
            /// Values run from 1 to 5 in declaration order, so ModuloControlador is 2 and
            /// DispositivoSaida is 5.
            /// </summary>
            DispositivoGerenciador = 1,
            ModuloControlador,
            LeitoraUnidadeIdentificacao,
            DispositivoEntrada,
            DispositivoSaida
        }

        public const Int32 TEMPO_MAXIMO_OCIOSIDADE = 60; // segundos
        public const Byte PROTOCOLO_SENIOR = 8;
        public const UInt16 TAMANHO_CABECALHO_AUTENTICACAO = 10;
        /// <summary>
        /// The 9 bytes are the 4-byte total size, the number, type and code bytes, and the 2-byte
        /// header size written by the outgoing messages.
        /// </summary>
        public const UInt16 TAMANHO_CABECALHO = 9;
        /// <summary>
        /// 532 is the key that GetRespostaSenior maps to M05_32ListaCartoesRep.
        /// </summary>
        public static readonly HashSet<Int32> MENSAGENS_RECV_PERIODICO = new HashSet<Int32>() { 532 };
        public const Int32 INTERVALO_RECV_SEGUNDOS = 8;
        public const Int32 TEMPO_MAXIMO_RECV_MINUTOS = 60;
        /// <summary>
        /// 200 * 1024 * 1024 = 209,715,200 bytes.
        /// </summary>
        public const Int32 TAMANHO_MAXIMO_MENSAGEM = 200 * 1024 * 1024;
        public const Int32 TAMANHO_PERSON_ID = 23;
        public const Int32 TAMANHO_PLACA = 10;

        private static String nomeSistema = "DriverAcessoBrimeno";

        private static IDictionary<Int32, MsgRespostaSenior> resposta;

        /// <summary>
        /// Ao passar um codigo e um ID, retorna a chave exclusiva da mensagem desse par
        /// </summary>
        /// <param name="tipo">Código da mensagem</param>
        /// <param name="id">ID da mensagem</param>
        /// <returns></returns>
        public static Int32 ChaveMensagem(Byte tipo, Byte id)
        {
            // An id of 10 or more takes two decimal digits, so the type is scaled by 100. A
            // smaller id uses a scale of 10. Examples: type 5 with id 16 gives 516, type 4 with id
            // 4 gives 44, type 6 with id 9 gives 69.
            if (id >= TAMANHO_PLACA)
            {
                return ((tipo * 100) + id);
            }
            else
            {
                return ((tipo * TAMANHO_PLACA) + id);
            }
        }

        public static Byte[] TextoTamanhoFixo(String texto, Int32 tamanho, Char preenchimento)
        {
            Byte[] textoFormatado = new Byte[tamanho];
            // Only the first encoded byte of the fill character is used.
            Byte caracterePreenchimento = System.Text.Encoding.Default.GetBytes(new Char[] { preenchimento })[0];

            for (Int32 idx = 0; idx < tamanho; idx++)
            {
                textoFormatado[idx] = caracterePreenchimento;
            }

            // A null text returns a field made only of fill bytes.
            if (texto == null)
            {
                return textoFormatado;
            }
            
            // Spaces and NUL characters are trimmed from both ends before encoding, so an empty or
            // blank text also gives all fill bytes.
            Byte[] textoFormatadoAuxiliar = System.Text.Encoding.Default.GetBytes(texto.Trim(' ', '\0'));

            if (textoFormatadoAuxiliar.Length > tamanho)
            {
                LOGManager.GetInstance().GravaLogException(new Exception("Texto '" + texto + "' maior que o campo de " + tamanho + " bytes. Será truncado."));
                // Longer text keeps its first tamanho bytes and the rest is dropped after logging.
                Array.Copy(textoFormatadoAuxiliar, 0, textoFormatado, 0, tamanho);
            }
            else
            {
                // Shorter text is right-aligned. Example: "123" in 12 bytes with '0' gives
                // "000000000123".
                Array.Copy(textoFormatadoAuxiliar, 0, textoFormatado, tamanho - textoFormatadoAuxiliar.Length, textoFormatadoAuxiliar.Length);
            }

            return textoFormatado;
        }

        public static String NomeSistema
        {
            get { return Utils.nomeSistema; }
            set { Utils.nomeSistema = value; }
        }

        /// <summary>
        /// The table is built on the first call and then cached in a static field, so every caller
        /// gets the same handler instances. Keys follow ChaveMensagem, for example type 6 with id
        /// 17 gives 617. Adding an existing key makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public static IDictionary<Int32, MsgRespostaSenior> GetRespostaSenior()
        {
            if (resposta == null)
            {
                resposta = new Dictionary<int, MsgRespostaSenior>();

                resposta.Add(0, new R00_00Ack());
                resposta.Add(1, new R00_01Nack());
                resposta.Add(4, new R00_04ListaDispositivos());

                resposta.Add(44, new R04_04RespostaDataHora());

                resposta.Add(11, new R01_01DriverAutenticado());
                resposta.Add(22, new R02_02RespostaValidacao());

                resposta.Add(516, new R05_16RespostaRequisicaoBio());

                resposta.Add(23, new M02_03TimeoutAutorizador());
                resposta.Add(41, new M04_01SolicitaDataHora());
                resposta.Add(46, new M04_06DriveAlive());

                resposta.Add(51, new M05_01ListaDePermissoesHorarios());
                resposta.Add(53, new M05_03ListaCartoes());
                resposta.Add(54, new M05_04DeletarListaPermissoesHorarios());
                resposta.Add(55, new M05_05ExcluirFeriados());
                resposta.Add(56, new M05_06DeleteCartoes());
                resposta.Add(59, new M05_09StatusListaCartao());
                resposta.Add(531, new M05_31AtualizaPessoa());
                resposta.Add(532, new M05_32ListaCartoesRep());
                resposta.Add(533, new M05_33AtualizaListaDispositivo());
                resposta.Add(534, new M05_34AtualizaTecnologiaBio());
                resposta.Add(535, new M05_35InsereDeleteEmpresa());
                resposta.Add(536, new M05_36AtualizaInsereBio());
                resposta.Add(537, new M05_37ExcluiBiometria());
                resposta.Add(539, new M05_39ListaSenhasPessoas());
                resposta.Add(540, new M05_40DeletaListaSenhas());

                resposta.Add(61, new M06_01SolicitaStatus());
                resposta.Add(62, new M06_02BloqueiaDispositivo());
                resposta.Add(63, new M06_03DesbloqueiaDispositivo());
                resposta.Add(64, new M06_04AtivaEmergencia());
                resposta.Add(65, new M06_05DesativaEmergencia());
                resposta.Add(66, new M06_06LiberarAcesso());
                resposta.Add(67, new M06_07Disable_Digital_Output());
                resposta.Add(68, new M06_08_Digital_Input_Status());
                resposta.Add(69, new M06_09ColetaEventos());
                resposta.Add(617, new M06_17ColetaBio());

                resposta.Add(52, new M05_02ListaFeriados());
            }

            return resposta;
        }

        /// <summary>
        /// Each call returns a new dictionary with new instances, one for each of the five
        /// CategoriaDispositivo values.
        /// </summary>
        public static IDictionary<CategoriaDispositivo, Entidades.Dispositivo> GetDispositivo()
        {
            IDictionary<CategoriaDispositivo, Entidades.Dispositivo> disposiroseTodos = new Dictionary<CategoriaDispositivo, Entidades.Dispositivo>();              

            disposiroseTodos.Add(CategoriaDispositivo.DispositivoGerenciador, new Entidades.DispositivoGerenciador());
            disposiroseTodos.Add(CategoriaDispositivo.LeitoraUnidadeIdentificacao, new Entidades.DispositivoLeitor());
            disposiroseTodos.Add(CategoriaDispositivo.DispositivoEntrada, new Entidades.DispositivoEntrada());
            disposiroseTodos.Add(CategoriaDispositivo.DispositivoSaida, new Entidades.DispositivoSaida());
            disposiroseTodos.Add(CategoriaDispositivo.ModuloControlador, new Entidades.DispositivoModuloControlador());

            return disposiroseTodos;
        }
        
        /// <summary>
        /// Treats the value as seconds. Zero or negative input returns 1 January 1970 itself, and a
        /// parse or range failure is logged and gives DateTime.MinValue.
        /// </summary>
        public static DateTime ConverterNumeroParaData_s(Int64 data)
        {
            try
            {
                DateTime unixEpoch = DateTime.Parse("1/1/1970");

                if (data > 0)
                {
                    return unixEpoch.AddSeconds(data);
                }
                else
                {
                    return unixEpoch;
                }
            }
            catch (Exception err)
            {
                LOGManager.GetInstance().GravaLogException(err);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Same as the seconds version but in milliseconds: 1000 gives 00:00:01. Calls with an
        /// Int32 argument bind to the overload below, which counts seconds instead.
        /// </summary>
        public static DateTime ConverterNumeroParaData(Int64 data)
        {
            try
            {
                DateTime unixEpoch = DateTime.Parse("1/1/1970");

                if (data > 0)
                {
                    return unixEpoch.AddMilliseconds(data);
                }
                else
                {
                    return unixEpoch;
                }
            }
            catch (Exception err)
            {
                LOGManager.GetInstance().GravaLogException(err);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Counts seconds, and negative values are kept, giving dates before 1970.
        /// </summary>
        public static DateTime ConverterNumeroParaData(Int32 data)
        {
            try
            {
                DateTime unixEpoch = DateTime.Parse("1/1/1970");
                return unixEpoch.AddSeconds(data);
            }
            catch (Exception err)
            {
                LOGManager.GetInstance().GravaLogException(err);
                return DateTime.MinValue;
            }
        }

        public static Int32 ConverterDataParaNumero(DateTime data)
        {
            try
            {
                // The epoch's ticks as a TimeSpan, so subtracting it leaves ticks since 1970.
                // Dividing by 10,000,000 gives whole seconds, truncated.
                TimeSpan minDate = new TimeSpan(DateTime.Parse("01/01/1970").Ticks);
                // Dates at or before the epoch return 0. Example: 1970-01-01 00:01:30 gives 90.
                if (data.Subtract(DateTime.Parse("01/01/1970")).TotalSeconds > 0)
                {
                    DateTime calc = data.Subtract(minDate);
                    return (Int32)(calc.Ticks / 10000000);
                }
                return 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static Int64 ConverterDataParaNumeroLong(DateTime data)
        {
            try
            {
                TimeSpan minDate = new TimeSpan(DateTime.Parse("01/01/1970").Ticks);
                // With no guard, a date before the epoch makes Subtract throw
                // ArgumentOutOfRangeException, which the catch turns into 0.
                DateTime calc = data.Subtract(minDate);

                return (Int64)(calc.Ticks / 10000000);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static TimeSpan ConverterNumeroParaHora(Int16 numero)
        {
            // Adds the minutes to DateTime.MinValue and keeps only the time of day, so the result
            // wraps at 24 hours. 90 gives 01:30 and 1500 gives 01:00. Seconds are always 0. A
            // negative count makes AddMinutes throw ArgumentOutOfRangeException, which is not
            // caught here.
            DateTime calc = new DateTime();
            calc = calc.AddMinutes(numero);
            TimeSpan novaHora = new TimeSpan(calc.Hour, calc.Minute, calc.Second);                
            return novaHora;
        }
    }
}
