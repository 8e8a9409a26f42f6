/*
 * Buffer states; only bufferInicializado is zero, so the enum's default value equals it.
 */
namespace BrimeNo.IxvaTix
{
    public enum EnumEstadoEnvelopeSenior
    {
        bufferInicializado = 0,
        bufferOk = 1,
        Keep_alive = 2,
        bufferTerminado = 3,
        chksumOk = 4,
        chksumNotOk = 5,
        bufferIncompleto = 6,
        bufferCorrumpido = 7
    }
}
