/*
 * Records who changed a workspace, on which machine, with which application version, when and why,
 * as a serializable workspace object. Initialize fills all five values from the local clock, the
 * environment and the running application version, plus the given comment. Because Initialize is
 * internal, only code in this assembly can fill an entry this way. Each property is a data member
 * marked read-only and scriptable, and every write goes through the base class's SetValue.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [DataContract]
    public class WorkspaceHistoryItem : WorkspaceObject
    {
        #region Data members

        private DateTime time;
        private string user;
        private string machine;
        private string version;
        private string comment;

        #endregion 

        #region Initialization

        internal void Initialize(string c)
        {
            // Uses local time, not UTC, so each entry reflects the clock and time zone of the
            // machine that created it.
            Time = DateTime.Now;
            User = Environment.UserName;
            Machine = Environment.MachineName;
            Version = ApplicationUtilities.GetApplicationVersion().ToString();
            Comment = c;
        }

        #endregion

        #region Properties

        [DataMember]
        [ReadOnly(true)]
        [Scriptable(true, true)]
        public DateTime Time
        {
            get { return time; }
            set { SetValue(ref time, value); }
        }

        [DataMember]
        [ReadOnly(true)]
        [Scriptable(true, true)]
        public string User
        {
            get { return user; }
            set { SetValue(ref user, value); }
        }

        [DataMember]
        [ReadOnly(true)]
        [Scriptable(true, true)]
        public string Machine
        {
            get { return machine; }
            set { SetValue(ref machine, value); }
        }

        [DataMember]
        [ReadOnly(true)]
        [Scriptable(true, true)]
        public string Version
        {
            get { return version; }
            set { SetValue(ref version, value); }
        }

        [DataMember]
        [ReadOnly(true)]
        [Scriptable(true, true)]
        public string Comment
        {
            get { return comment; }
            set { SetValue(ref comment, value); }
        }

        #endregion
    }
}
