/*
 * Plain data holder pairing a permission ID with a device ID under its own ID; each property wraps
 * a backing field with no checks.
 */
namespace BrimeNo.IxvaTix
{ 
    public class PermissaoSenior
    {
        private int _id;

        private int _permissaoId;

        private int _dispositivoId;

        /// <summary>
        /// Leaves all three IDs at zero until they are set.
        /// </summary>
        public PermissaoSenior()
        {
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int PermissaoId
        {
            get { return _permissaoId; }
            set { _permissaoId = value; }
        }

        public int DispositivoId
        {
            get { return _dispositivoId; }
            set { _dispositivoId = value; }
        }
    }
}
