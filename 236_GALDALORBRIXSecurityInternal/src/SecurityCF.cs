/*
 * Gives client code the audit-log, role, group, data-domain and scheme operations of ISecurity,
 * and forwards each call to one back end: an in-process SecurityBF or a SOAP proxy aimed at a
 * web-service page. The connection hooks, overridden from ClientFacadeBase, fill the shared
 * _security and _securityAuth fields. Every ISecurity method here then follows the same sequence
 * against _security: show a wait cursor, copy the current ticket into the proxy header, make the
 * call, pass the header's ticket back on, log the elapsed time and restore the cursor. Failures
 * are logged and rethrown unchanged. The proxy-specific ticket steps do nothing when no proxy
 * exists.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Windows.Forms;
using System.Security.Principal;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Security.Internal
{
    public partial class SecurityCF : ClientFacadeBase, ISecurity, ISecurityAuth
    {
        #region Instance fields
        /// <summary>
        /// Target of every ISecurity method in this class. It is assigned only inside the
        /// connection hooks below, so it stays null until one of them has run, and a method called
        /// before that would hit a null reference.
        /// </summary>
        protected ISecurity _security;
        /// <summary>
        /// Assigned together with _security. In SOAP mode both fields refer to the same proxy
        /// object. In direct mode they hold two separate SecurityBF instances.
        /// </summary>
        protected ISecurityAuth _securityAuth;

        /// <summary>
        /// Kept apart from the interface fields because the ticket methods need the proxy's SOAP
        /// header, which the interfaces do not expose. It stays null outside SOAP mode, and that
        /// null is what GetLatestTicket and SetLatestTicket test.
        /// </summary>
        protected Security.Internal.WSProxies.SecurityWS _wsProxy = null;

        #endregion Instance fields

        #region Constructor

        /// <summary>
        /// Passes an empty session id to the base constructor; the three-argument overload lets the
        /// caller supply one.
        /// </summary>
        public SecurityCF(BFConnectionType connectionType, IUserInfo userInfo)
            : base(connectionType, userInfo, "") { }

        /// <summary>
        /// All three arguments go to the base constructor unchanged; this class keeps no copy of
        /// them.
        /// </summary>
        public SecurityCF(BFConnectionType connectionType, IUserInfo userInfo, string sessionId)
            : base(connectionType, userInfo, sessionId) { }

        #endregion Constructor

        #region Methods

        #region Infrastructure Methods
        protected override void CreateDirectConnections()
        {
            // Each SecurityBF is given its own BRIXPrincipal built from UserInfo.UserName alone.
            // In this mode _wsProxy is never assigned, so the ticket methods below only run their
            // base steps.
            _security = new SecurityBF(new BRIXPrincipal(UserInfo.UserName));
            // A second, separate instance rather than a shared one, unlike the SOAP path where
            // both fields hold the same proxy.
            _securityAuth = new SecurityBF(new BRIXPrincipal(UserInfo.UserName));
        }

        protected override void CreateOfflineConnections(OfflineSession session)
        {
            // Offline sessions are rejected outright: the exception leaves _security and
            // _securityAuth unassigned and propagates to whatever invoked this hook.
            throw new NotImplementedException("Offline support not implemented");
        }

        protected override void CreateSOAPConnections()
        {
            // The proxy is built from UserInfo. Its SOAP header is where GetLatestTicket writes
            // the ticket before each call and where SetLatestTicket reads ticket and expiry
            // afterwards.
            _wsProxy = new Security.Internal.WSProxies.SecurityWS(UserInfo);

            // The base address of the web application is looked up under the key BRIXWeb, with a
            // default passed as the second argument.
            string storedProcedureAddress = DataObjectUtility.GetServiceString("BRIXWeb", "http://localhost/BRIXWeb");

            // Plain string concatenation with a path that starts with a slash, so the looked-up
            // base is expected without a trailing one. For example, a base ending in /app gives a
            // URL ending in /app/BRIXWebServices/SecurityWS.asmx.
            storedProcedureAddress = storedProcedureAddress + "/BRIXWebServices/SecurityWS.asmx";

            _wsProxy.Url = storedProcedureAddress;
            // The value is in milliseconds: 1,200,000 / 60,000 = 20. One slow call, such as
            // fetching the whole audit log, can therefore block the calling thread, with the wait
            // cursor showing, for that long before it times out.
            _wsProxy.Timeout = 1200000; //20 min

            // Both interface fields point at the one proxy, so a ticket written into its header by
            // GetLatestTicket applies to calls made through either field.
            _security = _wsProxy;
            _securityAuth = _wsProxy;
        }

        protected override void GetLatestTicket()
        {
            // The base step runs first, so UserInfo.Ticket holds whatever the base class leaves
            // there before it is copied into the header.
            base.GetLatestTicket();
            // With no proxy, as in direct mode, only the base step runs.
            if (_wsProxy != null)
            {
                // The header is refreshed before every call in this class rather than once at
                // construction. A ticket that UserInfo has gained since the previous call is
                // therefore the one the next call carries.
                _wsProxy.UserInfoSoapHeaderValue.Ticket = UserInfo.Ticket;
            }
        }

        /// <summary>
        /// Counterpart of GetLatestTicket, run only after a call has succeeded. It takes the ticket
        /// and expiry held in the proxy header after the call and hands them to the two-argument
        /// SetLatestTicket. Without a proxy it does nothing.
        /// </summary>
        protected virtual void SetLatestTicket()
        {
            if (_wsProxy != null)
            {
                // This call has two arguments, so overload resolution sends it to the other
                // SetLatestTicket instead of recursing into this parameterless one.
                this.SetLatestTicket(_wsProxy.UserInfoSoapHeaderValue.Ticket, _wsProxy.UserInfoSoapHeaderValue.TicketExpires);
            }
        }
        #endregion Infrastructure Methods

        #region ISecurity Members

        // Description: Adds audit log information.
        // Return type: void                        
        public virtual void AddAuditLogEntry(AuditOperationEnum operation,AuditedObjectEnum auditedObject,string objectName,Guid guid1,Guid guid2,string value,string application)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddAuditLogEntry");
            // Captured before the cursor change and the remote call, so the span that LogTimeSpan
            // reports covers the ticket handling as well as the call itself.
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            // The wait cursor is shown only when a current cursor exists. The restore in finally
            // uses the same test, so the swap and the restore always pair up and a null is never
            // written back.
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            try{
                // Ticket in before the call, ticket out after it. This order lets the header
                // values present after one call be passed on before the next call starts.
                GetLatestTicket();
                // All seven arguments, including both Guids and the application string, are
                // forwarded unchanged; this wrapper validates none of them. Being void, the method
                // reports failure only by the exception rethrown below.
                _security.AddAuditLogEntry(operation,auditedObject,objectName,guid1,guid2,value,application);             
                // Skipped when the call throws, so header values from a failed call are never
                // passed on.
                SetLatestTicket();
                // Only successful calls reach the timing log; failures go to LogException instead.
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               // The empty string and the final true are passed to LogException as they stand.
               // After logging, the bare throw rethrows the same exception object with its
               // original stack trace, so callers see the back end's error rather than a wrapped
               // one.
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   // Runs on success and on failure alike, so an exception never leaves the wait
                   // cursor showing.
                   Cursor.Current = oldCursor;
               }
            }
           
        }
        
                
        // Description: Method on Security to retrieve all audit log information - this could be an enormous amount of data
        //              so use only if you really need all information!
        // Return type: GALDALOR.BRIX.Security.Internal.DSSecurity                        
        public virtual DSSecurity GetAllAuditLogEntries()
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetAllAuditLogEntries");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            // Declared outside the try so it can be returned after finally. The compiler accepts
            // it as definitely assigned because the catch block always rethrows.
            DSSecurity ds;
            try{
                GetLatestTicket();
                // No filter is sent, so the entire result comes back in one DSSecurity held in
                // client memory. Only the 20-minute proxy timeout set in CreateSOAPConnections
                // bounds how long the fetch may take.
                ds = _security.GetAllAuditLogEntries();                   
                SetLatestTicket();
                // The elapsed time here includes moving the whole result set, which makes this the
                // call most likely to show a long span in the trace.
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            // Reached only when the call succeeded; on failure the exception has already left the
            // method.
            return ds;
        }
        
        // Description: Main method on Security to retrieve audit log information starting from a specific point in time till now.
        // Return type: GALDALOR.BRIX.Security.Internal.DSSecurity                        
        public virtual DSSecurity GetAuditLogEntriesFromDateTime(DateTime fromDateTime)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetAuditLogEntriesFromDateTime");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            DSSecurity ds;
            try{
                GetLatestTicket();
                // fromDateTime is forwarded as given. Its Kind and time zone are not adjusted
                // here, so the caller's value is exactly what the back end receives.
                ds = _security.GetAuditLogEntriesFromDateTime(fromDateTime);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               // Rethrowing keeps the finally block in force: the cursor is restored before the
               // exception reaches the caller.
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ds;
        }
        
        // Description: Main method on Security to retrieve audit log information starting from a specific point in time till now.
        // Return type: GALDALOR.BRIX.Security.Internal.DSSecurity                        
        public virtual DSSecurity GetAuditLogEntriesFromTstamp(Byte[] fromTstamp)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetAuditLogEntriesFromTstamp");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            // Same pattern as the other queries: assigned inside the try and returned only if no
            // exception escaped.
            DSSecurity ds;
            try{
                GetLatestTicket();
                // The starting point here is a byte array rather than a DateTime. The array
                // reference is passed on as it is; a null or empty array is not checked by this
                // wrapper.
                ds = _security.GetAuditLogEntriesFromTstamp(fromTstamp);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ds;
        }
        
        // Description: Method on Security to retrieve the newest audit log entry for an operation.
        // Return type: GALDALOR.BRIX.Security.Internal.DSSecurity                        
        public virtual DSSecurity GetNewestAuditLogEntry(AuditOperationEnum operation)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetNewestAuditLogEntry");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            DSSecurity ds;
            try{
                GetLatestTicket();
                // Even a single newest entry comes back as a DSSecurity, so callers read it from
                // the dataset rather than receiving a row object.
                ds = _security.GetNewestAuditLogEntry(operation);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ds;
        }
        
        // Description: Main method on Security to retrieve audit log information. Use any or all or none of the fields to limit the number of records.                         
        // Return type: GALDALOR.BRIX.Security.Internal.DSSecurity                        
        public virtual DSSecurity GetAuditLogEntries(Byte[] TstampGT, DateTime logTimeGT,int operationEqual,int auditedObjectEqual,string objectNameLike,Guid guid1Equal,Guid guid2Equal,string valueLike,string applicationLike,bool andCondition)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetAuditLogEntries");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            // Assigned only inside the try; the rethrowing catch means there is no path that
            // returns it unassigned.
            DSSecurity ds;
            try{
                GetLatestTicket();
                // All ten filter values and andCondition go through in declaration order. The
                // wrapper gives no special meaning to any value, so which filters count as unused
                // is decided by the implementation behind _security.
                ds = _security.GetAuditLogEntries(TstampGT, logTimeGT, operationEqual, auditedObjectEqual, objectNameLike, guid1Equal, guid2Equal, valueLike, applicationLike, andCondition);                   
                SetLatestTicket();
                // The timing is logged only after SetLatestTicket has finished, so ticket handling
                // is part of the measured span.
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ds;
        }

        // Description: Method on Security to retrieve a single audit log entry by its id.
        // Return type: GALDALOR.BRIX.Security.Internal.DSSecurity                        
        public virtual DSSecurity GetAuditLogEntry(Guid OID)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.GetAuditLogEntry");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            DSSecurity ds;
            try{
                GetLatestTicket();
                // OID is a Guid, a value type, so it cannot be null here; Guid.Empty is forwarded
                // like any other value.
                ds = _security.GetAuditLogEntry(OID);
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               // The same exception is rethrown after logging, so callers can catch the specific
               // type the back end raised.
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ds;
        }
                           
        
        // Description: Adds a group membership in a role.
        // Return type: bool                        
        public virtual bool AddGroupToRole(Guid groupId,Guid roleId)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddGroupToRole");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            // Same declared-outside-try pattern as ds in the query methods: assigned inside the
            // try, returned after finally.
            bool ret;
            try{
                GetLatestTicket();
                // The bool comes straight from the back end and is returned unchanged. This
                // wrapper gives true and false no meaning of its own, and a call that throws never
                // produces a return value.
                ret = _security.AddGroupToRole(groupId,roleId);                             
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to assign a group multiple roles.
        // Return type: bool                        
        public virtual bool AddGroupToRoles(Guid groupId,Guid[] roleIds)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddGroupToRoles");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // The whole roleIds array goes in a single call, with one bool back. Any per-role
                // handling or partial success is left to the back end; the array is not checked
                // for null or duplicates here.
                ret = _security.AddGroupToRoles(groupId,roleIds);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Adds a service on a role.
        // Return type: bool                        
        public virtual bool AddRoleToService(Guid roleId,Guid serviceId)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddRoleToService");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // Forwarded in the order roleId, serviceId, matching the parameters. Because both
                // are Guids, swapping them at a call site would compile without any warning.
                ret = _security.AddRoleToService(roleId,serviceId);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to add a service to multiple roles.
        // Return type: bool                        
        public virtual bool AddRoleToServices(Guid roleId,Guid[] serviceIds)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddRoleToServices");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // Takes one roleId with an array of serviceIds, despite what the description above
                // says. The back end reduces the outcome for all of them to a single bool.
                ret = _security.AddRoleToServices(roleId,serviceIds);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
                        
        // Description: Most likely to be removed in later releases.Is used to descend datadomains down the category path.
        // Return type: bool                        
        public virtual bool AddDataDomainToCategory(Guid dataDomainId,string dataDomainAlias,Guid catId,string categoryAlias)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddDataDomainToCategory");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // Both ids and both aliases are forwarded; the wrapper does not check that each
                // alias belongs to its id.
                ret = _security.AddDataDomainToCategory(dataDomainId,dataDomainAlias,catId,categoryAlias);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
                        
        // Description: Adds a datadomain-orgunit relationship.
        // Return type: bool                        
        public virtual bool AddDataDomainToOrgUnit(Guid dataDomainId,string dataDomainAlias,Guid ouId,string orgUnitAlias,string domainAlias)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddDataDomainToOrgUnit");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // Five arguments, all passed in the order received: the data domain id and alias,
                // the org unit id and alias, then domainAlias.
                ret = _security.AddDataDomainToOrgUnit(dataDomainId,dataDomainAlias,ouId,orgUnitAlias,domainAlias);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Adds a datadomain-group relationship.
        // Return type: bool                        
        public virtual bool AddDataDomainToGroup(Guid dataDomainId,string dataDomainAlias,Guid groupId,string groupAlias,string domainAlias,bool inheritAccess)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddDataDomainToGroup");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // inheritAccess is passed through as given; whatever it changes happens in the
                // implementation behind _security, not in this wrapper.
                ret = _security.AddDataDomainToGroup(dataDomainId,dataDomainAlias,groupId,groupAlias,domainAlias,inheritAccess);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Adds a datadomain on a role.
        // Return type: bool                        
        public virtual bool AddDataDomainToRole(Guid dataDomainId,string dataDomainAlias,Guid roleId,string roleAlias)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddDataDomainToRole");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // Like the other Add methods, the back end's bool is the method's result, and the
                // ticket steps around the call are the same.
                ret = _security.AddDataDomainToRole(dataDomainId,dataDomainAlias,roleId,roleAlias);
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to add a datadomain to multiple roles.
        // Return type: bool                        
        public virtual bool AddDataDomainToRoles(Guid dataDomainId,string dataDomainAlias,Guid[] roleIds,string[] roleAliases)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.AddDataDomainToRoles");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // roleIds and roleAliases travel as two separate arrays. This wrapper neither
                // checks that their lengths match nor pairs their elements; it forwards both
                // references as they are.
                ret = _security.AddDataDomainToRoles(dataDomainId,dataDomainAlias,roleIds,roleAliases);
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to remove a datadomain from a role.
        // Return type: bool                        
        public virtual bool RemoveDataDomainFromRole(Guid domainId,Guid roleId)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveDataDomainFromRole");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // Only the two ids are sent. Unlike AddDataDomainToRole, no aliases are part of
                // the removal.
                ret = _security.RemoveDataDomainFromRole(domainId,roleId);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to remove a datadomain from multiple roles.
        // Return type: bool                        
        public virtual bool RemoveDataDomainFromRoles(Guid domainId,Guid[] roleIds)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveDataDomainFromRoles");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // A single call covers every role in roleIds, with no alias array. The one bool
                // returned reflects the back end's combined outcome.
                ret = _security.RemoveDataDomainFromRoles(domainId,roleIds);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to remove a datadomain from an organizationunit.
        // Return type: bool                        
        public virtual bool RemoveDataDomainFromOrgUnit(Guid dataDomainId,string dataDomainAlias,Guid orgUnitId,string orgUnitAlias,string domainAlias)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveDataDomainFromOrgUnit");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // Unlike the other removals, this one carries aliases too, in the same
                // five-argument order as AddDataDomainToOrgUnit.
                ret = _security.RemoveDataDomainFromOrgUnit(dataDomainId,dataDomainAlias,orgUnitId,orgUnitAlias,domainAlias);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               // After the rethrow, ret is never read, so a failed removal cannot be mistaken for
               // a false result.
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to remove a datadomain from a group.
        // Return type: bool                        
        public virtual bool RemoveDataDomainFromGroup(Guid domainId,Guid groupId)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveDataDomainFromGroup");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // The parameter is named domainId, as in RemoveDataDomainFromRole, and is passed
                // first, before groupId.
                ret = _security.RemoveDataDomainFromGroup(domainId,groupId);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            // A false result and an exception are two different outcomes here: false is a normal
            // return from the back end, while errors arrive as the rethrown exception.
            return ret;
        }
        
        // Description: Used to remove an itemreference from a scheme.
        // Return type: bool                        
        public virtual bool RemoveItemFromScheme(Guid itemId,Guid schemeId)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveItemFromScheme");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // The item id goes first and the scheme id second, the same order as the
                // parameters.
                ret = _security.RemoveItemFromScheme(itemId,schemeId);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to remove a scheme from a category - its usage link.
        // Return type: bool                        
        public virtual bool RemoveSchemeFromCategory(Guid schemeId,Guid catId)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveSchemeFromCategory");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // The scheme id comes first and the category id second. Only the link between them
                // is named in the call; neither object is passed in any other form.
                ret = _security.RemoveSchemeFromCategory(schemeId,catId);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to remove a scheme from an organizationunit - its usage.
        // Return type: bool                        
        public virtual bool RemoveSchemeFromOrgUnit(Guid schemeId,Guid ouId)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveSchemeFromOrgUnit");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            bool ret;
            try{
                GetLatestTicket();
                // Same scheme-first argument order as the other RemoveScheme methods; ouId is
                // forwarded unchanged.
                ret = _security.RemoveSchemeFromOrgUnit(schemeId,ouId);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to remove a scheme from a group - its usage.
        // Return type: bool                        
        public virtual bool RemoveSchemeFromGroup(Guid schemeId,Guid groupId)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveSchemeFromGroup");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // The ticket is pushed before and read back after this call exactly as in every
                // other method, so a removal also passes on the header's ticket.
                ret = _security.RemoveSchemeFromGroup(schemeId,groupId);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to remove a scheme from a role - its usage.
        // Return type: bool                        
        public virtual bool RemoveSchemeFromRole(Guid schemeId,Guid roleId)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveSchemeFromRole");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // Forwards the single-role form; RemoveSchemeFromRoles below covers several roles
                // in one call.
                ret = _security.RemoveSchemeFromRole(schemeId,roleId);                   
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   Cursor.Current = oldCursor;
               }
            }
            return ret;
        }
        
        // Description: Used to remove a scheme from multiple roles - its usage.
        // Return type: bool                        
        public virtual bool RemoveSchemeFromRoles(Guid schemeId,Guid[] roleIds)
        {
            // infrastructure code
            string tracePrefix = GetTracePrefix(_security, "SecurityCF.RemoveSchemeFromRoles");
            DateTime startTime = DateTime.Now;
            // save old cursor and display WaitCursor
            Cursor oldCursor = Cursor.Current;
            if (oldCursor != null)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            
            bool ret;
            try{
                GetLatestTicket();
                // The entire roleIds array is sent in one call, and the array is not checked for
                // null or emptiness here.
                ret = _security.RemoveSchemeFromRoles(schemeId,roleIds);                   
                // As everywhere else, this runs only after a successful call, keeping ticket state
                // from a failed removal out of the client.
                SetLatestTicket();
                LogTimeSpan(tracePrefix, startTime, _traceSwitch);
            }
            catch (System.Exception ex)
           {
               // Failures in this bulk call are logged with the method's own trace prefix before
               // being rethrown unchanged.
               LogException(tracePrefix,"",ex,_traceSwitch, true);
               throw;
            }
            finally{
                // restore old cursor
               if (oldCursor != null)
               {
                   // Restored in finally, like every method here, so the cursor recovers whether
                   // the bulk removal succeeded or threw.
                   Cursor.Current = oldCursor;
               }
            }
            // Reached only on success, returning the back end's bool for the whole set of roles.
            return ret;
        }
        #endregion ISecurity Members



        #endregion Methods
    }
}
