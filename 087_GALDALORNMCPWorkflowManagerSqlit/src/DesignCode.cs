/*
 * Holds a design code as society, chapter and version strings and looks up its database id only
 * when first needed. DesignCodeId is cached in a nullable field, and each of the three setters
 * clears that cache so the next read looks the id up again through DesignCodeLibrary. A code whose
 * three parts are all blank resolves to Guid.Empty without a query, and ToString joins the three
 * parts with semicolons.
 */
using System;

using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// Simple POCO class for a DesignCode.
    /// </summary>
    public class DesignCode : IDesignCode 
    {
        #region Private Static readonly Field

        /// <summary>
        /// One shared instance backs Empty for every caller.
        /// </summary>
        private static readonly DesignCode _empty = new DesignCode(string.Empty, string.Empty, string.Empty);
        
        #endregion

        #region Private Field

        /// <summary>
        /// Null means the id is not yet resolved; Guid.Empty is a resolved value for a blank code.
        /// </summary>
        private Guid? _designCodeId;
        private string _chapter;
        private string _society;
        private string _version;
        
        #endregion

        #region Public Constructor

        /// <summary>
        /// Null arguments become empty strings, so the getters start out non-null.
        /// </summary>
        public DesignCode(string society, string chapter, string version)
        {
            Society = society ?? string.Empty;
            Chapter = chapter ?? string.Empty;
            Version = version ?? string.Empty;
            _designCodeId = null;
        }

        #endregion

        #region Public Static Read Only Property

        /// <summary>
        /// Gets an empty version of a DesignCode
        /// </summary>
        public static DesignCode Empty
        {
            get
            {
                return _empty;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Checks whether society, chapter and version are all empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Whitespace counts as empty, e.g. society " ", chapter "" and version "" give
                // true.
                return string.IsNullOrWhiteSpace(Society) && string.IsNullOrWhiteSpace(Chapter) && string.IsNullOrWhiteSpace(Version);
            }
        }

        public string Chapter
        {
            get { return _chapter; }
            // Any change to a part invalidates the cached id.
            set { _chapter = value; _designCodeId = null; }
        }

        public string Society
        {
            get { return _society; }
            set { _society = value; _designCodeId = null; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; _designCodeId = null; }
        }
        internal Guid DesignCodeId
        {
            get
            {
                // Only the first read after construction or after a change reaches the database;
                // later reads use the cache.
                if (!_designCodeId.HasValue)
                {
                    if (IsEmpty)
                    {
                        _designCodeId = Guid.Empty;
                    }
                    else
                    {
                        try
                        {
                            _designCodeId = DesignCodeLibrary.GetDesignCode(Society, Chapter, Version);
                        }
                        catch (Exception exception)
                        {
                           new Logger().Error(typeof(DesignCode), "Error loading DesignCodeId for " + Society + "/" + Chapter + "/" + Version, exception);
                           // A failed lookup is logged and not cached, so it is
                           // retried on later gets.
                           return Guid.Empty;
                        }
                    }
                }

                return _designCodeId.GetValueOrDefault(Guid.Empty);
            }
            set
            {
                // Setting the id directly skips the lookup, but a later change to society, chapter
                // or version clears it again.
                _designCodeId = value;
            }
        }
        #endregion

        /// <summary>
        /// Override ToString method
        /// </summary>
        public override string ToString()
        {
            // E.g. society "A", chapter "B" and version "1" give "A;B;1", and Empty gives ";;".
            return Society + ";" + Chapter + ";" + Version;
        }
    }
}
