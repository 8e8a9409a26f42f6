/*
 * Event arguments for registration messages. Each class holds the number of the message that
 * produced it and the data parsed from that message, all set once in its constructor. The
 * constructors store the lists they receive by reference, so the event and its builder share the
 * same list objects, and a change made through either one is seen by both. Some classes have
 * identical fields, such as InsereEmpresa and DeleteEmpresa, so a handler chooses its action by
 * the event's class.
 */
using System.Collections.Generic;
using Tallania.Entidades;

namespace Tallania.Evento
{
    /// <summary>
    /// The device list (R00_04): the devices, the biometric technologies and the outputs.
    /// </summary>
    public class InserirDispositivo : Evento
    {
        public List<DispositivoGerenciador> ListaDispositivos { get; set; }
        public List<TecnologiaBioDispositivo> ListaTecnologiaBio { get; set; }
        public List<Acionamento> ListaAcionamento { get; set; }

        /// <summary>
        /// The parameters come in a different order from the properties: technologies first, then
        /// devices, then outputs.
        /// </summary>
        public InserirDispositivo(byte numero, List<TecnologiaBioDispositivo> tecnologiaBio, List<DispositivoGerenciador> dispositivos, List<Acionamento> acionamentos)
        {
            NumeroMensagem = numero;
            ListaTecnologiaBio = tecnologiaBio;
            ListaDispositivos = dispositivos;
            ListaAcionamento = acionamentos;
        }
    }

    /// <summary>
    /// Carries only the device list, unlike InserirDispositivo, which also brings technologies and
    /// outputs.
    /// </summary>
    public class AtualizarDispositivo : Evento
    {
        public List<DispositivoGerenciador> ListaDispositivos { get; set; }

        public AtualizarDispositivo(byte numero, List<DispositivoGerenciador> dispositivos)
        {
            NumeroMensagem = numero;
            ListaDispositivos = dispositivos;
        }
    }

    public class InsereEmpresa : Evento
    {
        public Empresa Empresa { get; set; }
        public List<int> Dispositivos { get; set; }

        /// <summary>
        /// Dispositivos is stored as given, and nothing here checks for a null, empty or duplicated
        /// entry.
        /// </summary>
        public InsereEmpresa(byte numero, Empresa empresa, List<int> dispositivos)
        {
            NumeroMensagem = numero;
            Empresa = empresa;
            Dispositivos = dispositivos;
        }
    }

    /// <summary>
    /// Has the same fields and constructor as InsereEmpresa, so only the type tells the two apart.
    /// </summary>
    public class DeleteEmpresa : Evento
    {
        public Empresa Empresa { get; set; }
        public List<int> Dispositivos { get; set; }

        public DeleteEmpresa(byte numero, Empresa empresa, List<int> dispositivos)
        {
            NumeroMensagem = numero;
            Empresa = empresa;
            Dispositivos = dispositivos;
        }
    }

    /// <summary>
    /// One employee for a device (M05_31). Operacao: 0 insert or update, 1 delete the cards, any
    /// other value removes the person.
    /// </summary>
    public class AtualizaEmpregado : Evento
    {
        public int Dispositivo { get; set; }
        public Empregado Empregado { get; set; }
        /// <summary>
        /// Kept as a raw int rather than an enum, so a handler compares it against the values
        /// listed in the class summary.
        /// </summary>
        public int Operacao { get; set; }

        public AtualizaEmpregado(byte numero, int dispositivo, Empregado empregado, int operacao)
        {
            NumeroMensagem = numero;
            Dispositivo = dispositivo;
            Empregado = empregado;
            Operacao = operacao;
        }
    }

    /// <summary>
    /// The employee list of a device (M05_32).
    /// </summary>
    public class AtualizaListaCartoesEmpregado : Evento
    {
        /// <summary>
        /// A bool here, while ListarCartoes keeps its own SobreEscreve as an int.
        /// </summary>
        public bool SobreEscreve { get; set; }
        public int Dispositivo { get; set; }
        /// <summary>
        /// Stored as passed, so a null or empty list reaches the handler unchanged.
        /// </summary>
        public List<Empregado> ListaEmpregado { get; set; }

        public AtualizaListaCartoesEmpregado(byte numero, bool sobreEscreve, int dispositivo, List<Empregado> listaEmpregado)
        {
            NumeroMensagem = numero;
            SobreEscreve = sobreEscreve;
            Dispositivo = dispositivo;
            ListaEmpregado = listaEmpregado;
        }
    }

    public class ListarCartoes : Evento
    {
        public List<Cartao> Cartoes { get; set; }
        public int Dispositivo { get; set; }
        public int Tipo { get; set; }
        /// <summary>
        /// An int, unlike the bool SobreEscreve of AtualizaListaCartoesEmpregado and
        /// ListaSenhasPessoas. Tipo is also a raw int.
        /// </summary>
        public int SobreEscreve { get; set; }

        public ListarCartoes(byte numero, List<Cartao> cartoes, int dispositivo, int tipo, int sobreEscreve)
        {
            NumeroMensagem = numero;
            Cartoes = cartoes;
            Dispositivo = dispositivo;
            Tipo = tipo;
            SobreEscreve = sobreEscreve;
        }
    }

    /// <summary>
    /// Status of a card list; M05_09 passes its count as the device.
    /// </summary>
    public class StatusListaCartao : Evento
    {
        /// <summary>
        /// Holds whatever int the building message supplies, so a handler must interpret it
        /// according to the message that raised the event.
        /// </summary>
        public int Dispositivo { get; set; }
        public int Tipo { get; set; }

        public StatusListaCartao(byte numero, int dispositivo, int tipo)
        {
            NumeroMensagem = numero;
            Dispositivo = dispositivo;
            Tipo = tipo;
        }
    }

    public class EnviaListaPermissoes : Evento
    {
        public List<PermissaoLeitor> ListaPermissao { get; set; }
        public int Dispositivo { get; set; }

        public EnviaListaPermissoes(byte numero, List<PermissaoLeitor> listaPermissao, int dispositivo)
        {
            NumeroMensagem = numero;
            ListaPermissao = listaPermissao;
            Dispositivo = dispositivo;
        }
    }

    public class ListaFeriados : Evento
    {
        public List<Feriados> Feriados { get; set; }
        public int Dispositivo { get; set; }

        public ListaFeriados(byte numero, List<Feriados> feriados, int dispositivo)
        {
            NumeroMensagem = numero;
            Feriados = feriados;
            Dispositivo = dispositivo;
        }
    }

    public class ListaSenhasPessoas : Evento
    {
        public List<Senhas> Senhas { get; set; }
        public int Dispositivo { get; set; }
        public bool SobreEscreve { get; set; }

        public ListaSenhasPessoas(byte numero, List<Senhas> senhas, int dispositivo, bool sobreEscreve)
        {
            NumeroMensagem = numero;
            Senhas = senhas;
            Dispositivo = dispositivo;
            SobreEscreve = sobreEscreve;
        }
    }

    public class DeleteListaSenhas : Evento
    {
        public int Dispositivo { get; set; }
        /// <summary>
        /// Cards are identified here by string, not by Cartao objects as in ListarCartoes.
        /// </summary>
        public List<string> Cartoes { get; set; }

        public DeleteListaSenhas(byte numero, int dispositivo, List<string> cartoes)
        {
            NumeroMensagem = numero;
            Dispositivo = dispositivo;
            Cartoes = cartoes;
        }
    }

    /// <summary>
    /// Templates to load into a device (M05_36); Operacao is the update flag of the message.
    /// </summary>
    public class InserirBiometria : Evento
    {
        public List<PessoasCartaoBio> PessoasComBio { get; set; }
        public bool Operacao { get; set; }
        public int Dispositivo { get; set; }

        public InserirBiometria(byte numero, List<PessoasCartaoBio> pessoas, bool operacao, int dispositivo)
        {
            NumeroMensagem = numero;
            PessoasComBio = pessoas;
            Operacao = operacao;
            Dispositivo = dispositivo;
        }
    }

    public class RespostaReqBio : Evento
    {
        public List<PessoasBio> PessoasBio { get; set; }

        public RespostaReqBio(byte numero, List<PessoasBio> pessoasBio)
        {
            NumeroMensagem = numero;
            PessoasBio = pessoasBio;
        }
    }

    /// <summary>
    /// Wraps a single RespostaAcesso rather than a list.
    /// </summary>
    public class RetornoAcesso : Evento
    {
        public RespostaAcesso Resposta { get; set; }

        public RetornoAcesso(byte numero, RespostaAcesso resposta)
        {
            NumeroMensagem = numero;
            Resposta = resposta;
        }
    }
}
