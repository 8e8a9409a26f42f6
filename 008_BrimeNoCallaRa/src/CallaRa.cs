/*
 * Reads, updates and inserts the settings held in the Senior table, mapping each column to a
 * ConfigSenior property. The CPF column is the only one transformed. AlterarConfiguracoes and
 * InserirConfiguracoes pass it through Criptografar before binding, and PesquisarConfiguracoes
 * passes the stored text through Descriptografar, so the two helpers must keep the same key
 * derivation, cipher mode and padding. Database work goes through the inherited ExecuteDataReader
 * and ExecuteNonQuery, on commands built from ConexaoDao.getInstance().Provedor.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Security.Cryptography;
using BrimeNo.GerenciadorRep.Da.Conexao;
using BrimeNo.IxvaTix;

namespace BrimeNo.CallaRa
{
    public class CallaRa : AcessoBanco
    {
        /// <summary>
        /// Source text of the cipher key. It is never used directly but is hashed with MD5 in both
        /// Criptografar and Descriptografar, so changing it makes previously stored CPF values
        /// undecryptable.
        /// </summary>
        private const string chave = "CHAVE_CRIPTOGRAFIA_PLACEHOLDER";

        #region construtor
        public CallaRa()
        {
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Builds the ConfigSenior from the first row of Senior only; extra rows are ignored, and
        /// with no row every property keeps the value the new ConfigSenior starts with. NULL
        /// columns become false, 0 or an empty string instead of throwing.
        /// </summary>
        public ConfigSenior PesquisarConfiguracoes()
        {
            DbDataReader dr = null;
            ConfigSenior configSenior = new ConfigSenior();

            string sql = " SELECT InterfaceHabilitada, Porta,IP, DriverID, CaminhoCer ,EnvioAutomatico,GerarLogs, CPFResponsavel "
                       + " FROM  Senior";
            try
            {
                using (DbCommand cmd = ConexaoDao.getInstance().Provedor.Comando(sql))
                {
                    dr = ExecuteDataReader(cmd);

                    if (dr.Read())
                    {
                        // Boolean columns go through GetValue and Convert.ToBoolean, so a stored
                        // bit or any nonzero number both yield true.
                        configSenior.HabilitaInterface = !(dr[0] is DBNull) && Convert.ToBoolean(dr.GetValue(0));
                        configSenior.Port = dr[1] is DBNull ? 0 : dr.GetInt32(1);
                        configSenior.IP = dr[2] is DBNull ? "" : dr.GetString(2);
                        configSenior.DriverId = dr[3] is DBNull ? 0 : dr.GetInt32(3);
                        configSenior.CaminhoCer = dr[4] is DBNull ? "" : dr.GetString(4);
                        configSenior.EnvioAutomaticoEventos = !(dr[5] is DBNull) && Convert.ToBoolean(dr.GetValue(5));
                        configSenior.GeracaoLogsHabilitado = !(dr[6] is DBNull) && Convert.ToBoolean(dr.GetValue(6));
                        // The stored CPF is Base64 ciphertext; text that is not valid Base64 or
                        // does not decrypt throws, and that lands in the general catch below.
                        configSenior.CpfResponsavel = dr[7] is DBNull ? "" : Descriptografar(dr.GetString(7));
                    }
                }
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                string strMensagem = "";
                ex.Data.Add("mensagem", strMensagem);

                // The Enterprise Library policy decides whether the exception propagates; when it
                // returns false the method goes on to return whatever was filled in before the
                // failure.
                bool rethrow = Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(ex, "Politica Da");

                if (rethrow)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                string strMensagem = "";
                ex.Data.Add("mensagem", strMensagem);

                bool rethrow = Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(ex, "Politica Da");

                if (rethrow)
                {
                    throw;
                }
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                }
            }

            return configSenior;
        }

        /// <summary>
        /// Overwrites every row of Senior, since the UPDATE has no WHERE clause, and returns true
        /// only when at least one row changed. Any exception is swallowed, so false means either a
        /// failure or an empty table.
        /// </summary>
        public bool AlterarConfiguracoes(ConfigSenior config)
        {

            int ret = 0;
            string sql = "";
            bool bRet = false;
            sql = "UPDATE Senior" + " SET "
                     + " InterfaceHabilitada = @InterfaceHabilitada,"
                     + " Porta = @Porta,"
                     + " IP = @IP, "
                     + " DriverID = @DriverID,"
                     + " CaminhoCer = @CaminhoCer,"
                     + " EnvioAutomatico = @EnvioAutomatico,"
                     + " GerarLogs = @GerarLogs,"
                     + " CpfResponsavel = @CpfResponsavel";
            try
            {
                using (DbCommand cmd = ConexaoDao.getInstance().Provedor.Comando(sql))
                {
                    cmd.Parameters.Add(ValidaBIT("@InterfaceHabilitada", config.HabilitaInterface));
                    cmd.Parameters.Add(ValidaInteiro("@Porta", config.Port));
                    cmd.Parameters.Add(ValidaString("@IP", config.IP));
                    cmd.Parameters.Add(ValidaInteiro("@DriverID", config.DriverId));
                    cmd.Parameters.Add(ValidaString("@CaminhoCer", config.CaminhoCer));
                    cmd.Parameters.Add(ValidaBIT("@EnvioAutomatico", config.EnvioAutomaticoEventos));
                    cmd.Parameters.Add(ValidaBIT("@GerarLogs", config.GeracaoLogsHabilitado));
                    // The CPF is encrypted before binding; a null CpfResponsavel makes
                    // Criptografar throw, which the catch turns into a false result.
                    cmd.Parameters.Add(ValidaString("@CpfResponsavel", Criptografar(config.CpfResponsavel)));
                    ret = ExecuteNonQuery(cmd);
                }
            }
            catch
            {
                bRet = false;
            }

            if (ret > 0)
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Adds a new Senior row and returns the affected-row count from ExecuteNonQuery; unlike
        /// AlterarConfiguracoes, exceptions reach the caller unchanged.
        /// </summary>
        public int InserirConfiguracoes(ConfigSenior configEnt)
        {
           
            string sql = "";
            int ret = 0;
           
            sql = "INSERT INTO Senior (InterfaceHabilitada, Porta, IP, DriverID, CaminhoCer, EnvioAutomatico, GerarLogs,CpfResponsavel)" +
                "VALUES(@InterfaceHabilitada, @Porta, @IP, @DriverID, @CaminhoCer, @EnvioAutomatico, @GerarLogs, @CpfResponsavel)";
            
            try
            {
                using (DbCommand cmd = ConexaoDao.getInstance().Provedor.Comando(sql))
                {
                    cmd.Parameters.Add(ValidaBIT("@InterfaceHabilitada", configEnt.HabilitaInterface));
                    cmd.Parameters.Add(ValidaInteiro("@Porta", configEnt.Port));
                    cmd.Parameters.Add(ValidaString("@IP", configEnt.IP));
                    cmd.Parameters.Add(ValidaInteiro("@DriverID", configEnt.DriverId));
                    cmd.Parameters.Add(ValidaString("@CaminhoCer", configEnt.CaminhoCer));
                    cmd.Parameters.Add(ValidaBIT("@EnvioAutomatico", configEnt.EnvioAutomaticoEventos));
                    cmd.Parameters.Add(ValidaBIT("@GerarLogs", configEnt.GeracaoLogsHabilitado));
                    cmd.Parameters.Add(ValidaString("@CpfResponsavel", Criptografar(configEnt.CpfResponsavel)));
                    ret = ExecuteNonQuery(cmd);
                }
            }
            catch (System.Data.OleDb.OleDbException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return ret;
        }

        #endregion

        #region Utilidades
        /// <summary>
        /// Encrypts with Triple DES in ECB mode with PKCS7 padding, using the 16-byte MD5 digest of
        /// chave as the key, and returns Base64. Example: an 11-character CPF is 11 UTF-8 bytes,
        /// padded to 16 (two 8-byte blocks), giving 24 Base64 characters; an empty string still
        /// yields one padded block, 12 characters.
        /// </summary>
        public string Criptografar(string Message)
        {
            byte[] Results = null;

            UTF8Encoding UTF8 = new UTF8Encoding();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();

            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(chave));

            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();

            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = System.Security.Cryptography.CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;

            byte[] DataToEncrypt = UTF8.GetBytes(Message);

            try
            {
                ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
                Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
            }
            finally
            {
                // Clear runs even when encryption throws, releasing the resources of both
                // providers.
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }

            return Convert.ToBase64String(Results);
        }

        /// <summary>
        /// Reverses Criptografar by decoding Base64, decrypting with the same derived key, mode and
        /// padding, then decoding UTF-8. Input not produced by Criptografar with the same chave
        /// throws FormatException or CryptographicException.
        /// </summary>
        private string Descriptografar(string Message)
        {
            byte[] Results = null;

            UTF8Encoding UTF8 = new UTF8Encoding();

            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(chave));

            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = System.Security.Cryptography.CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;

            byte[] DataToDecrypt = Convert.FromBase64String(Message);

            try
            {
                ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
                Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
            }
            finally
            {
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }

            return UTF8.GetString(Results);
        }

        #endregion
    }
}
