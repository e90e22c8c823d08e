/*
 * Forwards each IFileHandler call made on a Windows Forms client to a backend held in
 * _fileHandler. That backend is either an in-process business facade loaded by type name, or a
 * SOAP web service proxy. The connection type and user info go to the base class, and one of the
 * Create...Connections overrides fills _fileHandler. Every interface method then runs the same
 * wrapper: show a wait cursor, push the current ticket into the SOAP header, forward the call,
 * read the possibly renewed ticket back, log the elapsed time, and on failure log and rethrow.
 * _wsProxy is set only on the SOAP path, so the ticket header is copied only there.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.FileHandler.WSProxies;


namespace GALDALOR.BRIX.FileHandler {
	/// <summary>
	///	Client Facade proxy class. The class must inherit from ClientFacadeBase.
	/// </summary>
	public class FileHandlerSharepointCF : ClientFacadeBase , IFileHandler
	{
		#region Fields (3) 
		// connection types	
		protected IFileHandler _fileHandler;
		/// <summary>
		/// Points to the same object as _fileHandler when the SOAP path built the connection, and
		/// stays null for direct connections. The two ticket methods test it to decide whether
		/// there is a SOAP header to read or write.
		/// </summary>
		protected FileHandlerSharepointWS _wsProxy = null;

		/// <summary>
		/// Static, so all instances share one switch. Its level is read from the application
		/// configuration under the name "GALDALOR.CF", and it governs both the timing and the
		/// exception logging below.
		/// </summary>
		protected static System.Diagnostics.TraceSwitch  _traceSwitch = new System.Diagnostics.TraceSwitch("GALDALOR.CF", "Client facade tracing for GALDALOR components");
		#endregion 

		#region Constructors (2) 

		/// <summary>
		/// Behaves like the overload below, but passes an empty session id to the base.
		/// </summary>
		public FileHandlerSharepointCF(BFConnectionType connectionType, IUserInfo userInfo) : base(connectionType, userInfo, "")
		{
		}

		/// <summary>
		/// All three arguments go to the base unchanged. This constructor creates no connection
		/// itself, so _fileHandler is filled only by a Create...Connections override.
		/// </summary>
		public FileHandlerSharepointCF(BFConnectionType connectionType, IUserInfo userInfo, string sessionId) : base(connectionType, userInfo, sessionId)
		{
		}

		#endregion 

		#region Overrides (5) 

		/// <summary>
		/// Create the direct connections to the server business tier
		/// </summary>
		protected override void CreateDirectConnections ()
		{			
			// The string has the form "TypeName,AssemblyName", so the server assembly must be
			// loadable from the client process. UserInfo is passed as the single constructor
			// argument of the created object.
			_fileHandler = (IFileHandler)BasisCommon.CreateObjectFromType("GALDALOR.BRIX.FileHandler.FileHandlerSharepointBF"+ ",GALDALOR.BRIX.FileHandler.Sharepoint.Web.Services", false, new object[] { UserInfo });
			// A null result is turned into an exception that names this client assembly. A missing
			// server type therefore shows up here, at connect time, and not as a
			// NullReferenceException on the first forwarded call.
			if(_fileHandler == null)
			{
				throw new ApplicationException ("Unable to create the File Handler Sharepoint business facade. Ensure that the server DLL is deployed together with " + Assembly.GetExecutingAssembly().FullName);
			}
		}

		/// <summary>
		/// Create offline business tier objects. This is the entry point for offline support.
		/// </summary>
		protected override void CreateOfflineConnections (OfflineSession session)
		{
			throw new NotImplementedException("Offline support not implemented");
		}

		/// <summary>
		/// Create the SOAP web service proxy objects
		/// </summary>
		protected override void CreateSOAPConnections ()
		{
			// The proxy receives the same UserInfo. It is kept in _wsProxy for access to its SOAP
			// header and in _fileHandler for the calls themselves.
			_wsProxy = new FileHandlerSharepointWS (UserInfo);
			string url = DataObjectUtility.GetServiceString("BRIXWeb", "http://localhost/BRIXWeb");
			// The service path is appended by plain string concatenation. A configured base value
			// that ends with a slash would therefore produce a doubled slash before
			// BRIXWebServices.
			url += "/BRIXWebServices/FileHandlerSharepointWS.asmx";
			_wsProxy.Url = url;
			// SOAP proxy timeouts are in milliseconds, so the fallback of 1200000 passed here is
			// 20 minutes per call. Large blobs in AddFile or CheckIn must finish within this
			// limit.
			_wsProxy.Timeout = BxContext.GetIntValueFromAppSettings("WSTimeout", 1200000);
			// From here on, every wrapper calls the proxy through the interface, just as it would
			// call a direct facade.
			_fileHandler = _wsProxy;
		}

		/// <summary>
		/// Whenever we know that the business object can change the security ticket 
		/// we need to retrieve it. 
		/// </summary>
		protected override void GetLatestTicket ()
		{
			// The base version runs first. Whatever UserInfo.Ticket holds afterwards is then
			// copied into the header that travels with the next proxy request.
			base.GetLatestTicket();
			if(_wsProxy != null)
			{
				// This runs before every forwarded call, so each request carries the newest ticket
				// known to UserInfo.
				_wsProxy.UserInfoSoapHeaderValue.Ticket = UserInfo.Ticket;
			}
		}
		
		protected virtual void SetLatestTicket()
		{
			if(_wsProxy != null)
			{
				// After a call, the ticket and its expiry are read back from the SOAP header and
				// both are handed to the base overload. The base can then record them before the
				// next GetLatestTicket copies UserInfo.Ticket into the header again. For direct
				// connections nothing is read back.
				SetLatestTicket(_wsProxy.UserInfoSoapHeaderValue.Ticket, _wsProxy.UserInfoSoapHeaderValue.TicketExpires);
			}
		}
		#endregion Overrides 

		#region IFileHandler Members (33) 

		/// <summary>
		/// Each IFileHandler wrapper from here down follows the same sequence. It builds a trace
		/// prefix, starts a timer and sets the wait cursor. Inside try it refreshes the ticket,
		/// forwards the call with its arguments unchanged, reads the ticket back, logs the time and
		/// returns the backend's result. A catch block logs and rethrows, and finally restores the
		/// cursor. Only the forwarded member, its arguments and the trace name differ between
		/// wrappers.
		/// </summary>
		public virtual File GetFileData(Guid fileOID)
		{
			// The method name is a string literal inside the log prefix. It must be kept in step
			// by hand if the method is renamed or copied.
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetFileData");
			// The start time is taken before the cursor change and the ticket handling. The logged
			// span therefore covers the whole wrapper, not just the remote call.
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			// Cursor.Current can be null. In that case the cursor is neither changed here nor
			// restored in finally.
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				// The order matters: the ticket goes into the header before the call, and it is
				// read back only after the call returns.
				GetLatestTicket();
				File ret = _fileHandler.GetFileData(fileOID);
				SetLatestTicket();
				// Timing is logged only when the call succeeds. A failing call is recorded by
				// LogException instead, with the same trace prefix.
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				// SetLatestTicket is not reached when the forwarded call throws, so no ticket is
				// read back from a failed request.
				LogException(trace, "", ex, _traceSwitch, true);
				// A bare throw rethrows the original exception with its stack trace. Callers see
				// the backend's error type, not a wrapper exception.
				throw;
			}
			finally
			{
				// This runs on both paths, after the catch block's logging, so the cursor is
				// restored even when the call fails.
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Same wrapper as GetFileData. The File returned is the backend's object, and nothing is
		/// cached on this side.
		/// </summary>
		public virtual File GetFile(Guid fileOID)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetFile");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// Only the forwarded member differs from GetFileData; fileOID is passed through
				// unchanged.
				File ret = _fileHandler.GetFile(fileOID);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The revision number is forwarded as given. Its valid range and what happens for an
		/// unknown revision are decided by the backend.
		/// </summary>
		public virtual File GetFileRevision(File fileData, Int32 revision)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetFileRevision");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// fileData and revision both reach the backend unchanged, and the returned File is
				// passed straight back.
				File ret = _fileHandler.GetFileRevision(fileData, revision );
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The array comes back exactly as the backend produced it. Whether no match yields an
		/// empty array or null depends on _fileHandler.
		/// </summary>
		public virtual File[] GetFiles(File fileData)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetFiles");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// The fileData argument is passed as it is and serves as the input to the
				// backend's lookup.
				File[] ret = _fileHandler.GetFiles(fileData);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The FileSearch object is forwarded whole, so any criteria it holds are interpreted only
		/// by the backend.
		/// </summary>
		public virtual File[] SearchFiles(FileSearch fileSearch)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.SearchFiles");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// The result array is returned unchanged, with the same empty-or-null behaviour as
				// GetFiles.
				File[] ret = _fileHandler.SearchFiles(fileSearch);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The whole blob travels in one call. On the SOAP path, its size counts against the
		/// configured proxy timeout.
		/// </summary>
		public virtual Guid AddFile(Byte[] fileBlob,File fileData,bool forceNewFile)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.AddFile");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// forceNewFile is forwarded untouched. The Guid returned is the backend's result,
				// passed through as it is.
				Guid ret = _fileHandler.AddFile(fileBlob, fileData, forceNewFile );
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Like AddFile, the blob is sent whole in a single request, together with fileData.
		/// </summary>
		public virtual File AddFileRevision(Byte[] fileBlob,File fileData)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.AddFileRevision");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// The File the backend returns is handed back. It is a separate object from the
				// fileData argument as far as this wrapper is concerned.
				File ret = _fileHandler.AddFileRevision(fileBlob, fileData );
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// A false result is returned to the caller as it is. Only exceptions are logged here, not
		/// a false return value.
		/// </summary>
		public virtual bool UpdateFileData(File fileData)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.UpdateFileData");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// fileData is forwarded unchanged; the backend's bool is the result.
				bool ret = _fileHandler.UpdateFileData(fileData);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The new contents and the target id are forwarded unchanged. As with UpdateFileData, a
		/// false return value is not logged.
		/// </summary>
		public virtual bool ReplaceFileContents(Guid fileOID,Byte[] fileBlob)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.ReplaceFileContents");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// The blob size again counts against the proxy timeout on the SOAP path.
				bool ret = _fileHandler.ReplaceFileContents(fileOID, fileBlob);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The bool result is passed through. A false return value does not enter the catch block,
		/// so it is not logged as an error.
		/// </summary>
		public virtual bool DeleteFile(Guid fileOID)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.DeleteFile");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.DeleteFile(fileOID);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// groupOID is forwarded unchanged; what counts as a revision group is decided by the
		/// backend.
		/// </summary>
		public virtual bool DeleteAllFileRevisions(Guid groupOID)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.DeleteAllFileRevisions");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.DeleteAllFileRevisions(groupOID);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// This method returns nothing, so the success path ends once the elapsed time has been
		/// logged.
		/// </summary>
		public virtual void CheckOut(Guid groupOID,String userName)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.CheckOut");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// userName is passed explicitly. This wrapper does not take it from UserInfo.
				_fileHandler.CheckOut(groupOID, userName );
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The blob, the file data and the user name are forwarded in one call, and the backend's
		/// File is returned.
		/// </summary>
		public virtual File CheckIn(Byte[] fileBlob,File fileData,String userName)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.CheckIn");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// Ticket handling surrounds this call exactly as in the other wrappers.
				File ret = _fileHandler.CheckIn(fileBlob, fileData, userName );
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Has the same shape as CheckOut, with the same explicit userName argument.
		/// </summary>
		public virtual void UndoCheckOut(Guid groupOID,String userName)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.UndoCheckOut");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				_fileHandler.UndoCheckOut(groupOID, userName );
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}
		
		/// <summary>
		/// Both out parameters are assigned only by the forwarded call. If that call throws, the
		/// exception propagates and the caller never reads them.
		/// </summary>
		public virtual void GetCheckOutStatus(Guid groupOID,out Boolean isCheckedOut,out String editors)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetCheckOutStatus");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// The out arguments are passed straight through, so the backend's values reach the
				// caller without being copied again here.
				_fileHandler.GetCheckOutStatus(groupOID, out  isCheckedOut, out  editors );
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// typeData is forwarded unchanged, and the backend's bool becomes the result.
		/// </summary>
		public virtual bool AddFileType(Type typeData)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.AddFileType");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.AddFileType(typeData);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// errorMsg is written only by the backend. A false result together with its message is
		/// returned normally and is not logged by this wrapper.
		/// </summary>
		public virtual bool DeleteFileType(String typeName, out String errorMsg)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.DeleteFileType");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// Both the return value and errorMsg come directly from _fileHandler.
				bool ret = _fileHandler.DeleteFileType(typeName, out errorMsg);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Has the same shape as AddFileType and differs only in the forwarded member.
		/// </summary>
		public virtual bool AddFileAttributeType(Type typeData)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.AddFileAttributeType");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.AddFileAttributeType(typeData);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Same out-parameter rule as DeleteFileType: errorMsg is filled by the backend, and is
		/// never seen by the caller when an exception propagates.
		/// </summary>
		public virtual bool DeleteFileAttributeType(String typeName, out String errorMsg)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.DeleteFileAttributeType");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.DeleteFileAttributeType(typeName, out errorMsg);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Forwards typeData as it is. As in every wrapper, the ticket is refreshed before the
		/// call.
		/// </summary>
		public virtual bool AddItemType(Type typeData)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.AddItemType");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.AddItemType(typeData);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Follows the DeleteFileType pattern: a bool result plus a message filled by the backend.
		/// </summary>
		public virtual bool DeleteItemType(String typeName, out String errorMsg)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.DeleteItemType");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.DeleteItemType(typeName, out errorMsg);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// itemData is passed through unchanged and the backend's bool is returned.
		/// </summary>
		public virtual bool AddItem(Item itemData)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.AddItem");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.AddItem(itemData);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The item is identified by two strings, both forwarded as given. errorMsg is assigned
		/// only by the backend.
		/// </summary>
		public virtual bool DeleteItem(String itemId,String itemType, out String errorMsg)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.DeleteItem");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.DeleteItem(itemId, itemType, out errorMsg);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}
		
		/// <summary>
		/// Takes no arguments. The wrapper still refreshes and reads back the ticket around the
		/// call.
		/// </summary>
		public virtual Type[] GetFileTypes()
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetFileTypes");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				Type[] ret = _fileHandler.GetFileTypes();
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Has the same shape as GetFileTypes; only the forwarded member differs.
		/// </summary>
		public virtual Type[] GetItemTypes()
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetItemTypes");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				Type[] ret = _fileHandler.GetItemTypes();
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Returns the backend's array unchanged, like the other type listings.
		/// </summary>
		public virtual Type[] GetAttributeTypes()
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetAttributeTypes");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				Type[] ret = _fileHandler.GetAttributeTypes();
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}
		
		/// <summary>
		/// The DSFileHandler returned is the backend's object, with nothing merged or cached on
		/// this side.
		/// </summary>
		public virtual DSFileHandler GetAllTypes()
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetAllTypes");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				DSFileHandler ret = _fileHandler.GetAllTypes();
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}
		
		/// <summary>
		/// itemIds and itemTypes are each forwarded as a single string. Any list format inside them
		/// is parsed only by the backend.
		/// </summary>
		public virtual Item[] GetItems(String itemIds,String itemTypes)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetItems");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				Item[] ret = _fileHandler.GetItems(itemIds, itemTypes );
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// Returns the Item produced by the backend, not the argument that was passed in. This
		/// wrapper touches neither of them.
		/// </summary>
		public virtual Item MakeSureItemExists(Item item)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.MakeSureItemExists");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				Item ret = _fileHandler.MakeSureItemExists(item);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The id, name, description and image bytes are forwarded unchanged. The image size counts
		/// against the proxy timeout on the SOAP path.
		/// </summary>
		public virtual bool AddThumbnail(Guid C_OID, String name, String description, Byte[] thumbnailImage)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.AddThumbnail");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				// The bool from the backend is returned as it is.
				bool ret = _fileHandler.AddThumbnail(C_OID, name, description, thumbnailImage);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// C_OID is passed through unchanged, in the same way as in AddThumbnail.
		/// </summary>
		public virtual bool DeleteThumbnail(Guid C_OID)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.DeleteThumbnail");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.DeleteThumbnail(C_OID);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}
		
		/// <summary>
		/// Returns the backend's data set directly, in the same way as GetAllTypes.
		/// </summary>
		public virtual DSFileHandler GetAllThumbnails()
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.GetAllThumbnails");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				DSFileHandler ret = _fileHandler.GetAllThumbnails();
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    Cursor.Current = oldCursor;
                }
			}
		}

		/// <summary>
		/// The whole data set is sent in one call and the backend's bool is returned. On failure,
		/// the same exception reaches the caller after it has been logged.
		/// </summary>
		public virtual bool CommitChanges(DSFileHandler ds)
		{
			string trace = GetTracePrefix(_fileHandler, "FileHandlerSharepointCF.CommitChanges");
			DateTime start = DateTime.Now;
			Cursor oldCursor = Cursor.Current;
			if (oldCursor != null)
			{
			    Cursor.Current = Cursors.WaitCursor;
			}
			try
			{
				GetLatestTicket();
				bool ret = _fileHandler.CommitChanges(ds);
				SetLatestTicket();
				LogTimeSpan(trace, start, _traceSwitch);
				return ret;
            }
			catch(Exception ex)
			{
				LogException(trace, "", ex, _traceSwitch, true);
				throw;
			}
			finally
			{
				if (oldCursor != null)
				{
                    // Any IFileHandler member added later needs this same sequence: the trace name
                    // literal, GetLatestTicket before the call and SetLatestTicket after it,
                    // timing on success, logging and rethrow on failure, and cursor restoration in
                    // finally.
                    Cursor.Current = oldCursor;
                }
			}
		}

		#endregion IFileHandler Members 
	}// end class
} // end namespace
