using System;
using GALDALOR.BRIX.Basis;
using System.IO;

namespace GALDALOR.BRIX.Offline
{
    /// <summary>
    /// Manages a OfflineBaseFolder on a client by session Id and support cleaning old sessions
    /// </summary>
    public class OfflineManager
    {
        public const string OfflineManagerCLRTypeKey = "OfflineManagerCLRType";

        private static OfflineManager _instance;
        /// <summary>
        /// Lazy singleton. An app setting may name a subclass; if it is empty or the created object
        /// is not an OfflineManager, the default class is used. The lazy set has no locking.
        /// </summary>
        public static OfflineManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    string className = BxContext.GetStringValueFromAppSettings(OfflineManagerCLRTypeKey, string.Empty);
                    if (!string.IsNullOrEmpty(className))
                        _instance = BasisCommon.CreateObjectFromType(className) as OfflineManager;
                    
                    if (_instance == null)
                        _instance = new OfflineManager();
                }

                return _instance;
            }
        }
        #region public interface

        /// <summary>
        /// Gets the root path of the offline folder. 
        /// </summary>
        public virtual string OfflineRoot
        {
            get { return FileConfig.GetOfflineSessionFolder(); }
        }

        /// <summary>
        /// for all the sessions for userName
        /// </summary>
        public virtual string GetUserOfflineRoot(string userName)
        {
            return FileConfig.GetUserOfflineSessionFolder(userName);
        }

        
        /// <summary>
        /// Gets all the session id's for userName
        /// </summary>
        public virtual string[] GetAllSessionIds(string userName)
        {
            BxAssert.ArgStringLength(userName, 1, "User name cannot be null or empty string");

            DirectoryInfo userSessionsFolder = new DirectoryInfo(GetUserOfflineRoot(userName));

            DirectoryInfo[] sessionFolders = null;

            string[] sessionIds = null;

            // Throws DirectoryNotFoundException if the user's folder does not exist yet; it is not
            // created here.
            sessionFolders = userSessionsFolder.GetDirectories();

            sessionIds = new string[sessionFolders.Length];
            int i = 0;
            foreach(DirectoryInfo di in sessionFolders)
            {
                sessionIds[i] = di.Name;
                i++;
            }

            return sessionIds;
        }

        public virtual string GetSessionPath(string userName, string sessionId)
        {
            BxAssert.ArgStringLength(userName, 1, "User name cannot be null or empty string");
            BxAssert.ArgStringLength(sessionId, 1, "Session Id cannot be null or empty string");

            // A session path is the user's root folder plus the session id.
            string path = Path.Combine(GetUserOfflineRoot(userName), sessionId);

            return path;
        }

        /// <summary>
        /// Creates a new OfflineSession for user
        /// </summary>
        /// <param name="userName">the user which owns the session</param>
        /// <param name="sessionId">the session it</param>
        /// <returns>the session</returns>
        public virtual OfflineSession CreateSession(string userName, string sessionId)
        {
            return CreateSession(userName, sessionId, false);
        }

        public virtual OfflineSession CreateSession(string userName, string sessionId, bool createdOffline)
        {
            BxAssert.ArgStringLength(userName, 1, "User name cannot be null or empty string");
            
            // An empty id is replaced by a new GUID, so every session created here has a unique
            // folder name.
            if (sessionId == null || sessionId.Length == 0)
            {
                sessionId = Guid.NewGuid().ToString();
            }

            GALDALOR.BRIX.Basis.OfflineSession session = null;

            // The folder is created before the session object, so the session always points at a
            // directory that exists.
            CreateOfflineSessionRoot(userName, sessionId, createdOffline);
            session = new OfflineSession(userName, sessionId);
            
            return session;
        }

        /// <summary>
        /// Gets a session from a remoteSessionPath, do not call this method for a local session, use OfflineManager.GetSession(string userName, string sessionId) insted.
        /// (no call to FileIO.CreateDirectory)
        /// </summary>
        /// <param name="userName">the user the session belongs to</param>
        /// <param name="path">the path of the session</param>
        public virtual OfflineSession GetSessionFromPath(string userName, string path)
        {
            BxAssert.ArgStringLength(userName, 1, "User name cannot be null or empty string");

            DirectoryInfo sessionFolder = new DirectoryInfo(path);

            OfflineSession session = new OfflineSession(userName, sessionFolder);

            return session;

        }

        /// <summary>
        /// Gets a local session (no call to FileIO.CreateDirectory)
        /// </summary>
        /// <param name="userName">the user the session belongs to</param>
        /// <param name="sessionId">the session</param>
        public virtual OfflineSession GetSession(string userName, string sessionId)
        {
            BxAssert.ArgStringLength(userName, 1, "User name cannot be null or empty string");
            BxAssert.ArgStringLength(sessionId, 1, "Session Id cannot be null or empty string");

            OfflineSession session = null;

            session = new OfflineSession(userName, sessionId);

            return session;
        }

        /// <summary>
        /// Deletes a local session (no call to FileIO.CreateDirectory)
        /// </summary>
        /// <param name="userName">the user the session belongs to</param>
        /// <param name="sessionId">the session</param>
        public virtual void DeleteSession(string userName, string sessionId)
        {
            BxAssert.ArgStringLength(userName, 1, "User name cannot be null or empty string");
            BxAssert.ArgStringLength(sessionId, 1, "Session Id cannot be null or empty string");

            DeleteOfflineSessionRoot(userName, sessionId);
        }

        /// <summary>
        /// Deletes a remote session (no call to FileIO.CreateDirectory)
        /// </summary>
        /// <param name="path">the path of the session</param>
        public virtual void DeleteSessionFromPath(string path)
        {
            BxAssert.ArgStringLength(path, 1, "Path name cannot be null or empty string");

            DirectoryInfo sessionFolder = new DirectoryInfo(path);

            // Deletes recursively, removing every file of the session.
            sessionFolder.Delete(true);

        }

        #endregion

        #region folder structure management
    
        /// <summary>
        /// Creates the session root folder
        /// </summary>
        protected virtual void CreateOfflineSessionRoot(string userName, string sessionId, bool createdOffline)
        {
            string sessionPath = GetSessionPath(userName, sessionId);

            DirectoryInfo sessionRoot = new DirectoryInfo(sessionPath);

            // Does nothing if the folder already exists, so creating a session with an existing id
            // keeps its contents.
            sessionRoot.Create();

            if (createdOffline)
                MarkAsCreatedOffline(sessionPath);
         }

        /// <summary>
        /// Delete session folders
        /// </summary>
        protected virtual void DeleteOfflineSessionRoot(string userName, string sessionId)
        {
            string sessionPath = GetSessionPath(userName, sessionId);

            DirectoryInfo sessionRoot = new DirectoryInfo(sessionPath);

            sessionRoot.Delete(true);
        }


        public virtual bool IsCreatedOffline(string offlineDirOrPath)
        {
            string dir = offlineDirOrPath;
            // Also accepts a file path: if the argument is not an existing directory, its parent
            // directory is checked instead.
            if (!Directory.Exists(dir))
                dir = System.IO.Path.GetDirectoryName(offlineDirOrPath);

            if (Directory.GetFiles(dir, "CreatedOffline.info").Length > 0)
                return true;
            else
                return false;
        }

        public virtual void MarkAsCreatedOffline(string offlineDirectory)
        {
            // The marker file only needs to exist; IsCreatedOffline checks its name, not its
            // content.
            System.IO.TextWriter writer = new StreamWriter(System.IO.Path.Combine(offlineDirectory, "CreatedOffline.info"));
            writer.WriteLine("Created offline");
            writer.Close();
        }



        #endregion

    }
}
