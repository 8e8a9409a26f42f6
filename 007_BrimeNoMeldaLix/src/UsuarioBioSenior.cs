/*
 * Extends UsuarioBio with three ulong number properties and a DataGravacao timestamp, adding no
 * logic of its own.
 */
using System;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.MeldaLix
{
    public class UsuarioBioSenior : UsuarioBio 
    {
        #region Propriedades
        public ulong NumeroSmart { get; set; }

        public ulong NumeroProx { get; set; }

        public ulong NumeroBarras { get; set; }

        private DateTime _dataGravacao;

        #endregion

        #region Construtores

        public UsuarioBioSenior(){ }

        #endregion

        #region Métodos de acesso

        /// <summary>
        /// Backed by _dataGravacao, which stays DateTime.MinValue until a value is set.
        /// </summary>
        public DateTime DataGravacao
        {
            get { return _dataGravacao; }
            set { _dataGravacao = value; }
        }

        #endregion
    }
}
