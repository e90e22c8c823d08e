using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Core;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents an item in the workspace history.
    /// </summary>
    [DataContract]
    public class WorkspaceHistoryItem : WorkspaceObject
    {
        private DateTime time;
        private string user;
        private string machine;
        private string version;
        private string comment;

        /// <summary>
        /// Stamps the entry with the local time, the current user and machine, and the running
        /// application version.
        /// </summary>
        internal void Initialize(string c)
        {
            // Local time, not UTC, so entries written in different time zones do not compare
            // directly.
            Time = DateTime.Now;
            User = Environment.UserName;
            Machine = Environment.MachineName;
            Version = ApplicationUtilities.GetApplicationVersion().ToString();
            Comment = c;
        }

        /// <summary>
        /// Gets the time.
        /// </summary>
        /// <value>The time.</value>
        [ReadOnly(true)]
        [DataMember]
        public DateTime Time
        {
            get { return time; }
            // SetValue stores the value through the base class.
            set { SetValue(ref time, value); }
        }

        /// <summary>
        /// Gets the user.
        /// </summary>
        /// <value>The user.</value>
        [ReadOnly(true)]
        [DataMember]
        public string User
        {
            get { return user; }
            set { SetValue(ref user, value); }
        }

        /// <summary>
        /// Gets the name of the machine.
        /// </summary>
        /// <value>The name of the machine.</value>
        [ReadOnly(true)]
        [DataMember]
        public string Machine
        {
            get { return machine; }
            set { SetValue(ref machine, value); }
        }

        /// <summary>
        /// Gets the application version.
        /// </summary>
        /// <value>The application version.</value>
        [ReadOnly(true)]
        [DataMember]
        public string Version
        {
            get { return version; }
            set { SetValue(ref version, value); }
        }

        /// <summary>
        /// Gets the comment.
        /// </summary>
        /// <value>The comment.</value>
        [ReadOnly(true)]
        [DataMember]
        public string Comment
        {
            get { return comment; }
            set { SetValue(ref comment, value); }
        }
    }
}
