/*
 * Client-side facade that exposes the IFileHandler operations and forwards each one to a single
 * active layer held in _fileHandler. For direct or offline connections that layer is an in-process
 * FileHandlerBF; for SOAP it is a web service proxy, which is also kept in _wsProxy. Every public
 * operation uses one wrapper: show the wait cursor, copy the user's ticket into the SOAP header,
 * call the layer, read the ticket and expiry back, log the elapsed time, and restore the cursor in
 * a finally block. Failures are passed to LogException and rethrown unchanged. The ticket steps
 * act only when _wsProxy is set, so direct and offline connections skip them.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.FileHandler.WSProxies;

namespace GALDALOR.BRIX.FileHandler
{
	/// <summary>
	/// The FileHandler ClientFacade class.
	/// </summary>
	public class FileHandlerCF : ClientFacadeBase, IFileHandler
	{
        /// <summary>
        /// The active connection object.
        /// </summary>
        protected IFileHandler _fileHandler;
        /// <summary>
        /// The web service proxy, set when a SOAP connection is used.
        /// </summary>
        protected FileHandlerWS _wsProxy = null;

        /// <summary>
        /// GALDALOR.CF TraceSwitch, for use in ClientFacade development, debugging and testing.
        /// </summary>
        protected static System.Diagnostics.TraceSwitch _traceSwitch = new System.Diagnostics.TraceSwitch("GALDALOR.CF", "Client facade tracing for GALDALOR components");
		/// <summary>
		/// Constructor for FileHandler ClientFacade.
		/// </summary>
		/// <param name="connectionType">The type of connection.</param>
        /// <param name="userInfo">Holds user info for validation and logging.</param>
		public FileHandlerCF(BFConnectionType connectionType, IUserInfo userInfo) : base(connectionType, userInfo, "")
		{
		}

        /// <summary>
        /// Constructor for FileHandler ClientFacade.
        /// </summary>
        /// <param name="connectionType">The type of connection.</param>
        /// <param name="userInfo">Holds user info for validation and logging.</param>
        public FileHandlerCF(BFConnectionType connectionType, IUserInfo userInfo, string sessionId) : base(connectionType, userInfo, sessionId)
        {
        }

        /// <summary>
		/// Instantiate a direct connection object
		/// </summary>
		protected override void CreateDirectConnections()
		{
            // Direct mode creates the business layer in process with the same UserInfo. This
            // method does not set _wsProxy, so the header copying in GetLatestTicket and
            // SetLatestTicket does nothing for this connection. One of the Create methods must
            // have set _fileHandler before any wrapper below runs, or the layer call throws a
            // NullReferenceException that is logged and rethrown.
            _fileHandler = new FileHandlerBF(UserInfo);
		}

        /// <summary>
        /// Instantiate a offline connection object
        /// </summary>
        protected override void CreateOfflineConnections(OfflineSession session)
        {
            // Offline mode works like direct mode, except that the OfflineSession is handed to the
            // business layer along with UserInfo. Again _wsProxy is not set, so no SOAP ticket
            // exchange takes place.
            _fileHandler = new FileHandlerBF(UserInfo, session);
        }

		/// <summary>
		/// Instantiate a SOAP connection object
		/// </summary>
		protected override void CreateSOAPConnections()
		{
			// The proxy is kept in _wsProxy so the ticket methods can reach its
			// UserInfoSoapHeaderValue. It is also stored as _fileHandler below, so the wrappers
			// call it exactly as they would call FileHandlerBF, with no separate SOAP branch.
			_wsProxy = new FileHandlerWS(UserInfo);
			// The base web address is looked up under the key "BRIXWeb", with a second argument
			// supplied alongside the key. Only the string that comes back is used from here on.
			string webserviceURL = DataObjectUtility.GetServiceString("BRIXWeb", "http://localhost/BRIXWeb");
			// The appended path starts with a slash, so the base string is expected to have no
			// trailing slash. For example, a base ending in "/BRIXWeb" becomes
			// ".../BRIXWeb/BRIXWebServices/FileHandlerWS.asmx".
			webserviceURL += "/BRIXWebServices/FileHandlerWS.asmx";
            _wsProxy.Url = webserviceURL;
            // The timeout is set on the proxy before it is used for any call. Read as
            // milliseconds, 1200000 is twenty minutes, which gives long calls such as large blob
            // uploads time to finish.
            _wsProxy.Timeout = 1200000;
			// _fileHandler is assigned only after the proxy's Url and Timeout are set, so the
			// wrappers never see a half-configured proxy.
			_fileHandler = _wsProxy;
		}
		/// <summary>
		/// Get the ticket from the user object
		/// </summary>
		protected override void GetLatestTicket()
		{
			// The base step runs first, so the header copy below takes UserInfo.Ticket as it
			// stands after that step.
			base.GetLatestTicket();

			// _wsProxy is null for direct and offline connections, and then only the base step
			// runs. With SOAP, the outgoing request carries the ticket through the header object.
			if (_wsProxy != null)
			{
				//Use the latest ticket for this WS call
				_wsProxy.UserInfoSoapHeaderValue.Ticket = this.UserInfo.Ticket;
			}
		}
		/// <summary>
		/// Store the latest updated ticket returned by the webservice
		/// </summary>
		protected virtual void SetLatestTicket()
		{
			// After a SOAP call, the ticket and its expiry are read from the same header object
			// and passed to the two-argument SetLatestTicket overload. Without a proxy this method
			// does nothing.
			if (_wsProxy != null)
			{
				//Get the ticket refreshed by the webservice and update
				//the local user ticket
				SetLatestTicket(_wsProxy.UserInfoSoapHeaderValue.Ticket,
								_wsProxy.UserInfoSoapHeaderValue.TicketExpires);
			}
		}
		/// <summary>
		/// Commit any changes received back from SOAP access objects.
		/// Add your methods here that use Out parameters to return changes from SOAP objects.
		/// </summary>
		/// <param name="ds">Dataset.</param>
		/// <returns>True for success.</returns>
		public virtual bool CommitChanges(DSFileHandler ds)
		{
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.CommitChanges");
            // The start time is taken before the cursor change and the ticket copy, so the logged
            // span covers the ticket exchange as well as the layer call. DateTime.Now is local
            // wall-clock time.
            System.DateTime startTime = DateTime.Now;

			// The current cursor is saved so the finally block can put it back. If Cursor.Current
			// is null, the wait cursor is never shown and nothing is restored.
			Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
			try
			{
                // The ticket must be pushed into the header before the call, because a SOAP
                // request takes the header value as it is when the call is made.
                GetLatestTicket();
				// ds is passed through unchanged. The returned bool comes straight from the layer,
				// whether that is the in-process object or the proxy.
				bool retVal = _fileHandler.CommitChanges(ds);
				// This runs only when the call succeeds. If the layer throws, the possibly
				// refreshed header ticket is not copied back to the user.
				SetLatestTicket();
                // Timing is logged only on success. A failure goes to LogException in the catch
                // block instead, using the same trace prefix.
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
				return retVal;
			}
			catch(Exception ex)
			{
				//Standard logging
				LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
				// A bare throw rethrows the original exception with its stack trace intact, so
				// callers see the layer's own error after it has been logged.
				throw;
			}
			finally
			{
                // The finally block runs after a return and after a rethrow, so the wait cursor
                // does not stay on screen whether the call succeeds or fails.
                if (currentCursor != null)
                {
				    Cursor.Current = currentCursor;
                }
			}
		}


        /// <summary>
        /// This uses the same wrapper as CommitChanges. fileOID is forwarded unchanged, and the
        /// layer's File is returned unmodified, so a null from the layer reaches the caller as
        /// null.
        /// </summary>
        public virtual File GetFileData(Guid fileOID)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetFileData");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                File retVal = _fileHandler.GetFileData(fileOID);
				SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// The wrapper is identical to GetFileData's, with only the layer method and the trace
        /// label changed. The step order (ticket in, call, ticket out, timing) must stay the same
        /// in every wrapper.
        /// </summary>
        public virtual File GetFile(Guid fileOID)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetFile");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                File retVal = _fileHandler.GetFile(fileOID);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// Both fileData and revision are forwarded unchanged. No range check is made here, so any
        /// int, including zero or a negative value, reaches the layer as given.
        /// </summary>
        public virtual File GetFileRevision(File fileData, int revision)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetFileRevision");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                File retVal = _fileHandler.GetFileRevision(fileData, revision);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// The array is returned exactly as the layer produced it. Nothing here copies it or turns
        /// a null result into an empty array.
        /// </summary>
        public virtual File[] GetFiles(File fileData)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetFiles");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                File[] retVal = _fileHandler.GetFiles(fileData);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// fileSearch is handed to the layer untouched. Any filtering or matching happens there,
        /// and the resulting array comes back as is.
        /// </summary>
        public virtual File[] SearchFiles(FileSearch fileSearch)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.SearchFiles");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                File[] retVal = _fileHandler.SearchFiles(fileSearch);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// fileBlob is passed as is, with no size check. Over SOAP, a large upload has to finish
        /// within the proxy timeout set in CreateSOAPConnections. The forceNewFile flag is
        /// forwarded unchanged, and the Guid the layer returns is passed back.
        /// </summary>
        public virtual Guid AddFile(byte[] fileBlob, File fileData, bool forceNewFile)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.AddFile");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                Guid retVal = _fileHandler.AddFile(fileBlob, fileData, forceNewFile);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// This follows the same pattern as AddFile, but returns the layer's File object rather
        /// than a Guid. The blob and metadata travel together in one call, so a single ticket
        /// exchange covers both.
        /// </summary>
        public virtual File AddFileRevision(byte[] fileBlob, File fileData)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.AddFileRevision");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                File retVal = _fileHandler.AddFileRevision(fileBlob, fileData);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// The bool result is passed through. A false from the layer is not treated as an error
        /// here: it is neither logged by LogException nor turned into an exception.
        /// </summary>
        public virtual bool UpdateFileData(File fileData)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.UpdateFileData");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.UpdateFileData(fileData);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// fileOID and fileBlob are forwarded unchanged. As with AddFile, the size of the blob is
        /// limited here only by how long the layer call is allowed to run.
        /// </summary>
        public virtual bool ReplaceFileContents(Guid fileOID, byte[] fileBlob)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.ReplaceFileContents");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.ReplaceFileContents(fileOID, fileBlob);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// A false return is handed back to the caller as is. Only thrown exceptions take the
        /// logging and rethrow path.
        /// </summary>
        public virtual bool DeleteFile(Guid fileOID)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.DeleteFile");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.DeleteFile(fileOID);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// This takes a groupOID rather than a file id and forwards it unchanged. The bool result
        /// comes straight from the layer.
        /// </summary>
        public virtual bool DeleteAllFileRevisions(Guid groupOID)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.DeleteAllFileRevisions");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.DeleteAllFileRevisions(groupOID);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
		
        /// <summary>
        /// There is no return value, so success is shown only by the absence of an exception. The
        /// elapsed time is still logged after the call.
        /// </summary>
        public virtual void CheckOut(Guid groupOID, string userName)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.CheckOut");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                _fileHandler.CheckOut(groupOID, userName);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// fileBlob, fileData and userName go to the layer together. The File it returns is passed
        /// back unmodified.
        /// </summary>
        public virtual File CheckIn(byte[] fileBlob, File fileData, string userName)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.CheckIn");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                File retVal = _fileHandler.CheckIn(fileBlob, fileData, userName);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// Like CheckOut, this is void. The userName passed in is forwarded as given; this facade
        /// does not compare it with UserInfo.
        /// </summary>
        public virtual void UndoCheckOut(Guid groupOID, string userName)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.UndoCheckOut");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                _fileHandler.UndoCheckOut(groupOID, userName);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// Both out parameters are assigned by the layer call below. If that call throws, the
        /// exception propagates, so callers never read unassigned values.
        /// </summary>
        public virtual void GetCheckOutStatus(Guid groupOID, out bool isCheckedOut, out string editors)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetCheckOutStatus");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                // The out arguments are written directly by the layer, so their values reach the
                // caller without any intermediate copy in this method.
                _fileHandler.GetCheckOutStatus(groupOID, out isCheckedOut, out editors);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// typeData is forwarded unchanged, and the bool from the layer is returned. The wrapper
        /// steps match every other method here.
        /// </summary>
        public virtual bool AddFileType(Type typeData)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.AddFileType");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.AddFileType(typeData);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// errorMsg is filled by the layer through its own out parameter. The bool result and the
        /// message both go straight back to the caller.
        /// </summary>
        public virtual bool DeleteFileType(string typeName, out string errorMsg)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.DeleteFileType");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.DeleteFileType(typeName, out errorMsg);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// This has the same shape as AddFileType, with only the layer method and the trace label
        /// changed.
        /// </summary>
        public virtual bool AddFileAttributeType(Type typeData)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.AddFileAttributeType");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.AddFileAttributeType(typeData);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// Like DeleteFileType, a failure the layer reports can arrive as a false return plus
        /// errorMsg rather than as an exception. Both are passed through untouched.
        /// </summary>
        public virtual bool DeleteFileAttributeType(string typeName, out string errorMsg)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.DeleteFileAttributeType");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.DeleteFileAttributeType(typeName, out errorMsg);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// typeData is forwarded, and the layer's bool is returned as is.
        /// </summary>
        public virtual bool AddItemType(Type typeData)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.AddItemType");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.AddItemType(typeData);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// errorMsg is assigned by the layer call. It is valid whenever this method returns
        /// normally.
        /// </summary>
        public virtual bool DeleteItemType(string typeName, out string errorMsg)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.DeleteItemType");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.DeleteItemType(typeName, out errorMsg);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// itemData is passed unchanged, and the bool result comes straight from the layer.
        /// </summary>
        public virtual bool AddItem(Item itemData)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.AddItem");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.AddItem(itemData);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// itemId and itemType are both forwarded as given, and errorMsg is filled by the layer.
        /// Nothing checks the strings here, so empty or null values reach the layer unchanged.
        /// </summary>
        public virtual bool DeleteItem(string itemId, string itemType, out string errorMsg)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.DeleteItem");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.DeleteItem(itemId, itemType, out errorMsg);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// This method takes no arguments, but it still goes through the full ticket exchange, so
        /// it refreshes the user's ticket over SOAP just like the other calls.
        /// </summary>
        public virtual Type[] GetFileTypes()
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetFileTypes");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                Type[] retVal = _fileHandler.GetFileTypes();
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// This has the same pattern as GetFileTypes. The array comes back from the layer without
        /// being copied.
        /// </summary>
        public virtual Type[] GetItemTypes()
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetItemTypes");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                Type[] retVal = _fileHandler.GetItemTypes();
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// This is another parameterless query. Its timing and any exception are logged under its
        /// own trace label.
        /// </summary>
        public virtual Type[] GetAttributeTypes()
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetAttributeTypes");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                Type[] retVal = _fileHandler.GetAttributeTypes();
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// This returns the DSFileHandler object that the layer produces, unmodified.
        /// </summary>
        public virtual DSFileHandler GetAllTypes()
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetAllTypes");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                DSFileHandler retVal = _fileHandler.GetAllTypes();
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// itemIds and itemTypes are single strings forwarded as given. Any list format inside them
        /// is handled by the layer, not parsed here.
        /// </summary>
        public virtual Item[] GetItems(string itemIds, string itemTypes)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetItems");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                Item[] retVal = _fileHandler.GetItems(itemIds, itemTypes);
				SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// The item is passed in, and the layer's Item is returned. Callers should use the returned
        /// object, because this method does not copy any result back into the argument.
        /// </summary>
        public virtual Item MakeSureItemExists(Item item)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.MakeSureItemExists");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                Item retVal = _fileHandler.MakeSureItemExists(item);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// All four values, including C_OID and the image bytes, are forwarded unchanged. The bool
        /// result comes from the layer.
        /// </summary>
        public virtual bool AddThumbnail(Guid C_OID, string name, string description, byte[] thumbnailImage)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.AddThumbnail");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.AddThumbnail(C_OID, name, description, thumbnailImage);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// This uses the same wrapper steps as the other delete methods, keyed only by C_OID.
        /// </summary>
        public virtual bool DeleteThumbnail(Guid C_OID)
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.DeleteThumbnail");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                bool retVal = _fileHandler.DeleteThumbnail(C_OID);
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
        
        /// <summary>
        /// This is the last wrapper and follows the same order: wait cursor, ticket in, layer call,
        /// ticket out, timing, then cursor restore in finally.
        /// </summary>
        public virtual DSFileHandler GetAllThumbnails()
        {
            //Performance logging
            string traceMessagePrefix = GetTracePrefix(_fileHandler, "FileHandlerCF.GetAllThumbnails");
            System.DateTime startTime = DateTime.Now;

            Cursor currentCursor = Cursor.Current;
            if (currentCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            try
            {
                GetLatestTicket();
                DSFileHandler retVal = _fileHandler.GetAllThumbnails();
                SetLatestTicket();
                LogTimeSpan(traceMessagePrefix, startTime, _traceSwitch);
                return retVal;
            }
            catch (Exception ex)
            {
                //Standard logging
                LogException(traceMessagePrefix, "", ex, _traceSwitch, true);
                throw;
            }
            finally
            {
                if (currentCursor != null)
                {
                    Cursor.Current = currentCursor;
                }
            }
        }
	}
}
