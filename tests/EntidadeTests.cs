using System;
using System.ComponentModel;
using System.Linq;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.GerenciadorRep.Ferramentas;
using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;
using ColetaAutomatica = BrimeNo.GerenciadorRep.Bi.Entidade.ColetaAutomatica;
using Empregador = BrimeNo.GerenciadorRep.Bi.Entidade.Empregador;
using Xunit;

namespace DriverRep.Tests
{
    public class EntidadeTests
    {
        [Fact]
        public void SortableBindingList_SortsByTheColumnPropertyBothWays()
        {
            var lista = new SortableBindingList<RepBase>();
            foreach (var desc in new[] { "B", null, "C", "A" })
            {
                lista.Add(new RepBase { Desc = desc });
            }
            IBindingList grade = lista;
            PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(RepBase))["Desc"];
            int resets = 0;
            lista.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.Reset) resets++; };

            grade.ApplySort(prop, ListSortDirection.Ascending);
            Assert.Equal(new[] { null, "A", "B", "C" }, lista.Select(r => r.Desc));
            grade.ApplySort(prop, ListSortDirection.Descending);
            Assert.Equal(new[] { "C", "B", "A", null }, lista.Select(r => r.Desc));
            Assert.True(grade.IsSorted);
            Assert.Equal(ListSortDirection.Descending, grade.SortDirection);
            Assert.Equal(2, resets);
        }

        [Theory]
        [InlineData(26, 180)]
        [InlineData(25, 0)]
        [InlineData(4, 1800)]
        public void ColetaAutomatica_IntervalInSecondsFollowsTheIndex(int indice, int segundos)
        {
            Assert.Equal(segundos, new ColetaAutomatica { ColetaAutoIntervaloIndex = indice }.ColetaAutoIntervaloS);
        }

        [Fact]
        public void UsuarioBio_HexTemplateBecomesItsBytes()
        {
            var usuario = new UsuarioBio();
            Assert.Equal(new byte[] { 0x0A, 0xFF, 0x00 }, usuario.ConverterTemplateStringParaByteArray("0aFF00"));
            Assert.Empty(usuario.ConverterTemplateStringParaByteArray(null));
            Assert.Throws<FormatException>(() => usuario.ConverterTemplateStringParaByteArray("ABC"));
        }

        [Fact]
        public void NovaTarefa_StartsInTheStateThatIsStarted_AndCollectionNamesMatch()
        {
            Assert.Equal(STATUS_PROCESSO_TAREFA.PARADO, default(STATUS_PROCESSO_TAREFA));
            Assert.Equal(STATUS_PROCESSO_TAREFA.PARADO, STATUS_PROCESSO_TAREFA.PENDENTE);
            Assert.Equal(STATUS_PROCESSO_TAREFA.PARADO, STATUS_PROCESSO_TAREFA.NAO_INICIADA);
            Assert.Equal(TIPO_TAREFA.COLETA_AUTOMATICA, TIPO_TAREFA.COLETAR_REG_AFD);
            Assert.Equal(TIPO_TAREFA.COLETA_AUTOMATICA, TIPO_TAREFA.COLETAR);
            Assert.NotEqual(TIPO_TAREFA.COLETA_AUTOMATICA, TIPO_TAREFA.COLETA_MANUAL);
            Assert.Empty(new Empregador().ListaRep);
        }

        [Fact]
        public void EstadosDeResultado_SynonymsMatchAndAFreshNotificationIsInProgress()
        {
            var e = new NotificarParaUsuarioEventArgs();
            Assert.Equal(EnumEstadoResultadoFinalProcesso.NaoFinalizado, e.EstadoResultadoProcesso);
            Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, EnumEstadoResultadoFinalProcesso.AtribuidoSucesso);
            Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComFalha, EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA);
            Assert.NotEqual(EnumEstadoResultadoFinalProcesso.FinalizadoSucesso, EnumEstadoResultadoFinalProcesso.FinalizadoSucessoSemCarregarTemplates);
            Assert.Equal(EnumEstadoNotificacaoParaUsuario.Falha, EnumEstadoNotificacaoParaUsuario.FALHA);
            Assert.NotEqual(EnumEstadoNotificacaoParaUsuario.FALHA, EnumEstadoNotificacaoParaUsuario.SemResposta);
        }
    }
}
