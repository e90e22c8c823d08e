namespace GALDALOR.NMCP.Common.Core.Security
{
    /// <summary>
    /// Encrypts a plain connection string for storing in a config file, or reads back the plain
    /// connection string from a stored value, with the chosen algorithm. A value that does not
    /// decrypt gives an empty ConnectionString.
    /// </summary>
    public class ConnectionStringCryptor
    {
        // Values stored by another build of the program under another key do not decrypt here.
        private const string Key = "NMCP.MachineryDataModel";

        private readonly string _text;
        private readonly ICryptoServiceBuilder _builder;

        public ConnectionStringCryptor(string text, CryptorEnum cryptor)
        {
            _text = text;
            switch (cryptor)
            {
                case CryptorEnum.AES:
                    _builder = new AESBuilder();
                    break;
                case CryptorEnum.DES:
                    _builder = new DESBuilder();
                    break;
                case CryptorEnum.Sql:
                    // A plain SQL connection string: read and written as it is.
                    break;
                default:
                    throw new System.NotSupportedException(cryptor.ToString());
            }
        }

        public string ConnectionString => _builder == null ? _text : _builder.Decrypt(_text, Key);

        /// <summary>
        /// True when the text decrypts with this cryptor, that is, it is stored encrypted
        /// (the builders return an empty string for text they cannot decrypt).
        /// </summary>
        public bool IsEncrypted => _builder != null && !string.IsNullOrEmpty(_text) && !string.IsNullOrEmpty(_builder.Decrypt(_text, Key));

        public string Encrypt() => _builder == null ? _text : _builder.Encrypt(_text, Key);
    }
}
