namespace Tallania.DriverCliente.Recepcao
{
    /// <summary>
    /// Stands for a message whose type and code are not in Utils.GetRespostaSenior. DriverCliente
    /// answers such a message with R00_06 and does not hand it to this class.
    /// </summary>
    public class R00_06ComandoDesconhecido : MsgRespostaConteudo
    {
        protected override void Interpretar(byte numero, ref byte[] conteudo)
        {
            Driver.RaiseR00_06ComandoDesconhecido(numero, BufferOriginal);
        }
    }
}
