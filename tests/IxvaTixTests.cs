/*
 * Checks that two ResourceSenior strings used in the link's logs are compiled in with their exact
 * text.
 */
using BrimeNo.IxvaTix.Properties;
using Xunit;

namespace DriverRep.Tests
{
    public class IxvaTixTests
    {
        [Fact]
        public void ResourceSenior_TheLinkLogsStringsAreEmbedded()
        {
            Assert.Equal("Empregado atualizado com sucesso.", ResourceSenior.COMUNIC_ATUALIZAR_EMPREGADO);
            Assert.Equal("Erro ao enviar biometria para o equipamento", ResourceSenior.EXCEPTION_COMUNIC_ENVIAR_BIO);
        }
    }
}
