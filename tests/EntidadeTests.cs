/*
 * Unit tests that need no database, covering the sortable binding list behind the grids, the
 * automatic collection interval derived from its index, and the conversion of a biometric template
 * from hex text to bytes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ferramentas;
using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;
using ColetaAutomatica = BrimeNo.GerenciadorRep.Bi.Entidade.ColetaAutomatica;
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
            // Sorting goes through the IBindingList interface, as a grid would call it.
            IBindingList grade = lista;
            PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(RepBase))["Desc"];
            int resets = 0;
            // Each ApplySort must raise exactly one Reset, so the two sorts give 2.
            lista.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.Reset) resets++; };

            grade.ApplySort(prop, ListSortDirection.Ascending);
            // A null description sorts first in ascending order and last in descending order.
            Assert.Equal(new[] { null, "A", "B", "C" }, lista.Select(r => r.Desc));
            grade.ApplySort(prop, ListSortDirection.Descending);
            Assert.Equal(new[] { "C", "B", "A", null }, lista.Select(r => r.Desc));
            Assert.True(grade.IsSorted);
            Assert.Equal(ListSortDirection.Descending, grade.SortDirection);
            Assert.Equal(2, resets);
        }

        /// <summary>
        /// The mapping does not follow index order: index 25 gives 0 while 26 gives 180, and 4
        /// gives 1800.
        /// </summary>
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
            // Each pair of hex digits becomes one byte, in either case. Null gives an empty array,
            // and an odd-length string throws FormatException.
            Assert.Equal(new byte[] { 0x0A, 0xFF, 0x00 }, usuario.ConverterTemplateStringParaByteArray("0aFF00"));
            Assert.Empty(usuario.ConverterTemplateStringParaByteArray(null));
            Assert.Throws<FormatException>(() => usuario.ConverterTemplateStringParaByteArray("ABC"));
        }
    }
}
