using System;
using BrimeNo.IxvaTix;
using BrimeNo.IxvaTix.Properties;
using Xunit;

namespace DriverRep.Tests
{
    public class IxvaTixTests
    {
        [Fact]
        public void DotNetToUnix_AddsThreeHoursAndUnixToDotNetDoesNot()
        {
            Assert.Equal(10800, Ferramentas.DotNetToUnix(new DateTime(1970, 1, 1)));
            Assert.Equal(new DateTime(2020, 5, 1, 12, 0, 0), Ferramentas.UnixToDotNet(1588334400));
            DateTime local = new DateTime(2021, 3, 4, 5, 6, 7);
            Assert.Equal(local.AddHours(3), Ferramentas.UnixToDotNet((uint)Ferramentas.DotNetToUnix(local)));
        }

        [Fact]
        public void DeslocaBufferResposta_DropsLeadingBytesAndThrowsPastTheEnd()
        {
            byte[] buffer = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Ferramentas.DeslocaBufferResposta(ref buffer, 4);
            Assert.Equal(new byte[] { 5, 6, 7, 8, 9, 10 }, buffer);
            Assert.ThrowsAny<Exception>(() => Ferramentas.DeslocaBufferResposta(ref buffer, 7));
        }

        [Fact]
        public void ResourceSenior_StringsAreEmbeddedWithTheirPlaceholders()
        {
            Assert.Equal("Empregado atualizado com sucesso.", ResourceSenior.COMUNIC_ATUALIZAR_EMPREGADO);
            Assert.Equal("Cartões do empregado: x atualizados com sucesso.",
                string.Format(ResourceSenior.COMUNIC_ATUALIZAR_LISTA_CARTOES, "x"));
        }
    }
}
