/*
 * Wraps each security query in the same client-side envelope before handing it to the
 * ISecurityAuth held in _securityAuth, which SecurityClientFacade chooses at construction. Each
 * method builds a trace prefix and a start time, shows the wait cursor, calls GetLatestTicket,
 * delegates, then calls SetLatestTicket and logs the elapsed time. On an exception the method logs
 * it through the shared trace switch and rethrows it. The cursor is restored either way. The five
 * methods differ only in the delegated call and its trace label.
 */
using System;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Security;

namespace GALDALOR.BRIX.Security.Internal
{
	public partial class SecurityCF:ClientFacadeBase, ISecurity, GALDALOR.BRIX.Basis.ISecurityAuth
	{

        /// <summary>
        /// Shared by every instance; the "GALDALOR.CF" switch level decides whether timing and
        /// exception entries from these calls are written.
        /// </summary>
        protected static System.Diagnostics.TraceSwitch _traceSwitch = new System.Diagnostics.TraceSwitch("GALDALOR.CF", "Client facade tracing for GALDALOR components");

        /// <summary>
        /// Validates a user.
        /// </summary>
        /// <param name="userName">The user's user name</param>
        /// <returns>A UserInfo object if valid</returns>
        public virtual UserInfo ValidateUser(string userName)
        {
            // The prefix and start time are taken before any work, so the logged span covers the
            // ticket sync and the delegated call together.
            string prefix         = this.GetTracePrefix(this._securityAuth, "SecurityCF.ValidateUser");
            DateTime start        = DateTime.Now;
            // The wait cursor is shown only when a current cursor exists, and orgCursor remembers
            // it so finally can put it back.
            System.Windows.Forms.Cursor orgCursor = System.Windows.Forms.Cursor.Current; 
            if (orgCursor != null)                                                       
            {                                                                            
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;            
            }                                                                            
            
            try
            {
                // Synchronize security.
                this.GetLatestTicket();

                // GetLatestTicket runs before this call and SetLatestTicket only after it returns.
                // If the delegated call throws, SetLatestTicket is skipped and only the exception
                // is logged.
                UserInfo result = this._securityAuth.ValidateUser(userName);
                
                // Synchronize security.
                this.SetLatestTicket();

                // Timing is logged only on success, while a failing call reaches LogException
                // instead, so a call never logs both.
                base.LogTimeSpan(prefix, start, _traceSwitch);

                return result;
            }
            catch(Exception e)
            {
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers see the provider's error rather than a wrapped one.
                base.LogException(prefix, "", e, _traceSwitch, true);

                // No return, exception is rethrown
                throw; 
            }
            finally
            {
                // This runs on both return and rethrow, so the cursor is never left as the wait
                // cursor. The null check matches the one that decided whether the cursor was
                // changed.
                if (orgCursor != null) 
                { 
                    System.Windows.Forms.Cursor.Current  = orgCursor; 
                }
            }
        }

        /// <summary>
        /// Same envelope as ValidateUser, but the provider resolves the user from a session Guid
        /// instead of a user name.
        /// </summary>
        public virtual UserInfo ValidateUserFromSession(System.Guid sessionId)
        {
            string prefix         = this.GetTracePrefix(this._securityAuth,
                "SecurityCF.ValidateUserFromSession");
            DateTime start        = DateTime.Now;
            System.Windows.Forms.Cursor orgCursor = System.Windows.Forms.Cursor.Current; 
            if (orgCursor != null)                                                       
            {                                                                            
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;            
            }                                                                            
            
            try
            {
                // Synchronize security.
                this.GetLatestTicket();

                // The Guid is passed through unchanged, and no result is substituted here:
                // whatever the provider returns or throws reaches the caller after the ticket and
                // logging steps.
                UserInfo result = this._securityAuth.ValidateUserFromSession(sessionId);
                
                // Synchronize security.
                this.SetLatestTicket();

                base.LogTimeSpan(prefix, start, _traceSwitch);

                return result;
            }
            catch(Exception e)
            {
                base.LogException(prefix, "", e, _traceSwitch, true);

                // No return, exception is rethrown
                throw; 
            }
            finally
            {
                if (orgCursor != null) 
                { 
                    System.Windows.Forms.Cursor.Current  = orgCursor; 
                }
            }
        }

        /// <summary>
        /// Answers whether the named user holds the role alias. The envelope adds no caching, so
        /// each call goes to the provider and repeats the ticket sync.
        /// </summary>
        public virtual bool IsInRole(string userName, string roleAlias)
        {
            string prefix         = this.GetTracePrefix(this._securityAuth, "SecurityCF.IsInRole");
            DateTime start        = DateTime.Now;
            System.Windows.Forms.Cursor orgCursor = System.Windows.Forms.Cursor.Current; 
            if (orgCursor != null)                                                       
            {                                                                            
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;            
            }                                                                            
            
            try
            {
                // Synchronize security.
                this.GetLatestTicket();

                // The boolean comes straight from the provider. False and an exception stay
                // distinct outcomes, because failures are rethrown rather than mapped to false.
                bool result = this._securityAuth.IsInRole(userName, roleAlias);
                
                // Synchronize security.
                this.SetLatestTicket();

                base.LogTimeSpan(prefix, start, _traceSwitch);

                return result;
            }
            catch(Exception e)
            {
                base.LogException(prefix, "", e, _traceSwitch, true);

                // No return, exception is rethrown
                throw; 
            }
            finally
            {
                if (orgCursor != null) 
                { 
                    System.Windows.Forms.Cursor.Current  = orgCursor; 
                }
            }
        }

        /// <summary>
        /// Checks a user's access to a service alias through the same envelope. As in IsInRole, a
        /// provider failure propagates instead of denying access by returning false.
        /// </summary>
        public virtual bool HasAccessToService(string userName, string serviceAlias)
        {
            string prefix         = this.GetTracePrefix(this._securityAuth, "SecurityCF.HasAccessToService");
            DateTime start        = DateTime.Now;
            System.Windows.Forms.Cursor orgCursor = System.Windows.Forms.Cursor.Current; 
            if (orgCursor != null)                                                       
            {                                                                            
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;            
            }                                                                            
            
            try
            {
                // Synchronize security.
                this.GetLatestTicket();

                bool result = this._securityAuth.HasAccessToService(userName, serviceAlias);
                
                // Synchronize security.
                this.SetLatestTicket();

                // The trace label in the prefix differs per method, so each timing entry shows
                // which check it measured.
                base.LogTimeSpan(prefix, start, _traceSwitch);

                return result;
            }
            catch(Exception e)
            {
                base.LogException(prefix, "", e, _traceSwitch, true);

                // No return, exception is rethrown
                throw; 
            }
            finally
            {
                if (orgCursor != null) 
                { 
                    System.Windows.Forms.Cursor.Current  = orgCursor; 
                }
            }
        }

        /// <summary>
        /// Checks only whether the alias names a service, with no user involved, yet it still runs
        /// the ticket sync before and after like the user-based checks.
        /// </summary>
        public virtual bool IsService(string serviceAlias)
        {
            string prefix         = this.GetTracePrefix(this._securityAuth, "SecurityCF.IsService");
            DateTime start        = DateTime.Now;
            System.Windows.Forms.Cursor orgCursor = System.Windows.Forms.Cursor.Current; 
            if (orgCursor != null)                                                       
            {                                                                            
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;            
            }                                                                            
            
            try
            {
                // Synchronize security.
                this.GetLatestTicket();

                // The result goes back unchanged once SetLatestTicket and the timing log have run.
                bool result = this._securityAuth.IsService(serviceAlias);
                
                // Synchronize security.
                this.SetLatestTicket();

                base.LogTimeSpan(prefix, start, _traceSwitch);

                return result;
            }
            catch(Exception e)
            {
                base.LogException(prefix, "", e, _traceSwitch, true);

                // No return, exception is rethrown
                throw; 
            }
            finally
            {
                // This restores the cursor as in the other methods. A change to this envelope has
                // to be repeated in all five copies to keep their behaviour the same.
                if (orgCursor != null) 
                { 
                    System.Windows.Forms.Cursor.Current  = orgCursor; 
                }
            }
        }
	}
}
