using System;
using GALDALOR.BRIX.Security.Classes.Interfaces;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// Plain data holder for a country. Nothing here fills or validates it.
    /// </summary>
    public class Country
    {
        public Country()
        {
        }

        #region Private Class Attributes

        private string _name = string.Empty;
        private string _alias = string.Empty;
        private byte[] _timeStamp = null;
        private Guid _oid = Guid.Empty;
        private string _uid = string.Empty;

        #endregion

        #region Public Properties

        /// <summary>
        /// Alias of Country
        /// </summary>
        public string Alias
        {
            set { _alias = value; }
            get { return _alias; }
        }
        /// <summary>
        /// Name/Description of Country
        /// </summary>
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        /// <summary>
        /// Timestamp of when the Country was created or last modified
        /// </summary>
        public byte[] TimeStamp
        {
            set { _timeStamp = value; }
            get { return _timeStamp; }
        }
        /// <summary>
        /// Internal ObjectId
        /// </summary>
        public Guid OID
        {
            set { _oid = value; }
            get { return _oid; }
        }

        /// <summary>
        /// Internal UniqueObjId
        /// </summary>
        public string UID
        {
            set { _uid = value; }
            get { return _uid; }
        }
        #endregion

        /// <summary>
        /// Yields the full type name followed by the alias, e.g.
        /// GALDALOR.BRIX.Security.Country[SE].
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + "[" + Alias + "]";
        }
    }
}
