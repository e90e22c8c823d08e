/*
 * Checks the credentials of SOAP login calls before the web service runs, turning away bad ones
 * with a 401. OnEnter parses the request body as XML and goes on only if there is a Header, a Body
 * child whose name contains "login", and a UserInfoSoapHeader. It reads the user name, password
 * and ticket from that header, then rewinds the input stream so the body can be read again later.
 * ValidateUser checks a non-empty ticket as a session GUID through CheckTicket and otherwise
 * checks the password through CheckUser. Each check uses a new SecurityMSSQLDF built from the
 * configured connection string, and every failure goes through DenyAccess.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Web;
using System.Xml;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// Summary description for Authentication.
    /// </summary>
    public class Authentication : System.Web.IHttpModule
    {
        // application settings
        private StringCollection _validTickets;
        /// <summary>
        /// Tickets are looked up in or added to _validTickets only while this is true; Dispose
        /// empties the collection.
        /// </summary>
        private bool _cacheTickets = false;
		
        private Authentication()
        {			
            _validTickets = new StringCollection();
        }

        public void Dispose()
        {
            _validTickets.Clear();
        }

        public void Init(System.Web.HttpApplication app)
        {
            // OnEnter runs at AuthenticateRequest, so a denied call ends before any handler reads
            // the SOAP message.
            app.AuthenticateRequest += new EventHandler(OnEnter);
        }
        
        public string ModuleName
        {
            get
            {
                return "BRIX Security Authentication HTTP Module"; 
            }
        }

        string ConnectionString
        {
            get 
            {
                // This is read from appSettings on every access. A missing or empty setting
                // throws, and ValidateUser reports that as a failed check.
                string connection = ConfigurationSettings.AppSettings["SecurityMSSQLConnectionString"];
                if (connection != null && connection.Length > 0)
                    return connection;
                else
                    throw new ApplicationException("INVALID CONNECTION STRING");
            }
        }
        
        private void OnEnter(Object source, EventArgs eventArgs) 
        {
            HttpApplication app = (HttpApplication) source;						
            HttpContext context = app.Context;
            // Only SOAP calls are inspected; requests without a SOAPAction header pass through
            // unchecked.
            if (context.Request.ServerVariables["HTTP_SOAPACTION"] == null)
                return;
					
            // Need to copy out the UserInfoSoapHeader from the stream so
            // that we can decide if we're going to proceed or not!
            Stream ins = context.Request.InputStream;
            // The position is saved so the finally block can rewind the stream after Load reads
            // it. This runs on every exit, the early returns included, so the SOAP handler that
            // follows can read the body from the same start.
            long pos = ins.Position;
            string user = String.Empty;
            string pw = String.Empty;
            string ticket = String.Empty;
            try 
            {
                // Read the soap request into an XmlDocument
                XmlDocument dom = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as DTDs named in
                // the message.
                dom.XmlResolver = null;
                dom.Load(ins);
						
                // Move down to Header/UserInfoSoapHeader
                XmlElement envelope = dom.DocumentElement;
                XmlElement header = FindNamedElement(envelope, "Header");
                if (header == null)
                    return;

                // Only login calls are checked. Any other SOAP method, or a message with no Header
                // or no UserInfoSoapHeader, is let through.
                if (!MethodIsLogin(envelope))
                    return;

                XmlElement userInfoSoapHeader = FindNamedElement(header, "UserInfoSoapHeader");
                if (userInfoSoapHeader == null)
                    return;
						
                // Read UserInfoSoapHeader
                foreach (XmlElement child in userInfoSoapHeader.ChildNodes)
                {
                    // A missing child leaves its value empty. An empty user name is rejected
                    // later, and an empty ticket selects the password check.
                    if (child.LocalName == "UserName")
                        user = child.InnerText;
                    else if (child.LocalName == "Password")
                        pw = child.InnerText;
                    else if (child.LocalName == "Ticket")
                        ticket = child.InnerText;
                }
            } 
            catch (Exception e) 
            {
                // Any exception inside the try, from malformed XML or from walking the child
                // nodes, denies the request instead of letting it through.
                DenyAccess(app, "Unable to read SOAP request: " + e.Message);
                return;
            } 
            finally 
            {
                // Reset position stream position
                ins.Position = pos;
            }

            // Determine if this user is ok...
            string message;
            if (!ValidateUser(user, pw, ticket, out message)) 
            {
                DenyAccess(app, message);
            }
        }

        private void DenyAccess(HttpApplication app, string message)
        {
            // For a wrong password the client gets status 401, the description "Access Denied
            // INVALID PASSWORD" and the body "401 Access Denied INVALID PASSWORD".
            string reason = "Access Denied " + message;
            app.Response.StatusCode = 401;
            app.Response.StatusDescription = reason;
            app.Response.Write("401 " + reason);
            // This ends the request here, so later pipeline events and the web service method do
            // not run.
            app.CompleteRequest();
        }
		
        private bool MethodIsLogin(XmlElement parent)
        {
            XmlElement body = FindNamedElement(parent, "Body");
            if (body == null)
                return false;
            // This matches the first Body child whose local name contains "login" in any case,
            // such as "LoginUser" or "doLogin", not only names that begin with it.
            XmlElement login = FindNamedElementStartingWith(body, "login");
            if (login != null)
                return true;
            return false;
        }

        private XmlElement FindNamedElement(XmlElement parent, string name)
        {
            XmlElement retVal = null;
            foreach (XmlElement elem in parent.ChildNodes) 
            {
                // Only LocalName is compared, so namespace prefixes are ignored. It returns the
                // first match, or null if none.
                if (elem.LocalName == name) 
                {
                    retVal = elem;
                    break;
                }
            }

            return retVal;
        }

        private XmlElement FindNamedElementStartingWith(XmlElement parent, string name)
        {
            XmlElement retVal = null;
            foreach (XmlElement elem in parent.ChildNodes) 
            {
                if (elem.LocalName.ToLower().IndexOf(name.ToLower()) > -1) 
                {
                    retVal = elem;
                    break;
                }
            }

            return retVal;
        }

        private bool ValidateUser(string user, string pw, string ticket, out string message)
        {
            message = "";
            // This is checked before the ticket, so a ticket sent without a user name is refused.
            if (user.Length == 0) 
            {
                message = "INVALID USER";
                return false;
            }

            try 
            {
                // Determine if this user is ok...
                if (ticket.Length > 0) 
                {
                    // If using a ticket, try to do it locally first to see if it's been verified already
                    if (_cacheTickets && _validTickets.Contains(ticket))
                        return true;
	
                    // Check the server for valid ticket
                    bool valid = CheckTicket(user, ticket);
                    if (!valid) 
                    {
                        message = "INVALID TICKET";
                        return false;
                    }
					
                    // Need to store valid tickets locally so that we don't have
                    // to go across the network every time with subsequent SOAP requests
                    if (_cacheTickets)
                        _validTickets.Add(ticket);	
                }
                else 
                {
                    // Anonymous user - must have a password.
                    bool passwordOk = CheckUser(user, pw);
                    if (!passwordOk) 
                    {
                        message = "INVALID PASSWORD";
                        return false;
                    }
                }
            } 
            catch (Exception e) 
            {
                // Any exception from the database check or from the ConnectionString property is
                // reported with this message, whatever its real cause.
                message = "INVALID CONNECTION STRING (" + e.Message + ")";
                return false;
            }
	
            return true;
        }

        private bool CheckTicket(string user, string ticket) 
        {
            if (ticket.Length == 0)
                return false;

            Guid sessionId;
            try
            {
                // The ticket must be a Guid string. For example, "abc" makes the constructor
                // throw, so the check fails without a database call.
                sessionId = new Guid(ticket);
            } 
            catch 
            {
                return false;
            }

            // A new data object is made for each check, and CheckSession opens and closes its own
            // connection.
            SecurityMSSQLDF df = new SecurityMSSQLDF(ConnectionString);
            return df.CheckSession(user, sessionId);
        }

        private bool CheckUser(string user, string pw)
        {
            SecurityMSSQLDF df = new SecurityMSSQLDF(ConnectionString);
            return df.CheckPassword(user, pw);
        }
    }
}
