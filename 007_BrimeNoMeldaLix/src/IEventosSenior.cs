using System;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using System.Runtime.InteropServices;

namespace BrimeNo.MeldaLix
{
    /// <summary>
    /// Servico Basico de eventos que serao disparados pelo Gerenciador de banco de                    
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IEventosSenior
    {       
        /// <summary>
        /// Late-bound COM events. The handler reports its result back through the ref bool
        /// argument.
        /// </summary>
        [DispId(1)]
        void AtualizarHora([In][Out] ref bool atualizada, [In] ref RepBase rep, DateTime hora);
        [DispId(2)]
        void VerificaEquipamento([In][Out] ref bool disponivel, [In] ref RepBase rep);     
    }
}
