/*
 * A SOAP header that carries user identity. It delegates the five IUserInfo properties to a
 * private UserInfo, so user-name truncation applies here too. It also adds ticket expiry, kept as
 * a minute count plus the local time at which that count was set, from which TicketExpires is
 * computed.
 */
using System;
using System.Web.Services.Protocols;

namespace GALDALOR.BRIX.Basis
{
    /// <summary>
    /// Represents the SoapHeader class that carries authentication,
    /// impersonation and delegation information. It uses a UserInfo
    /// object to capture the data.
    /// </summary>
    public class UserInfoSoapHeader : SoapHeader, IUserInfo
    {
        /// <summary>
        /// Created in the constructor, so the delegating properties never see null.
        /// </summary>
        private UserInfo _auth;
		private DateTime _ticketExpires;
		private int _ticketExpiresInMinutes;
		private DateTime _ticketExpiresInMinutesBase;


		public UserInfoSoapHeader()
		{
            _auth =  new UserInfo();
            _ticketExpires = DateTime.MinValue;
        }

		public String UserName
		{
			get
			{
                return _auth.UserName;
			}
			set
			{
                _auth.UserName = value;
			}
		}

		public String FullName
		{
			get
			{
				return _auth.FullName;
			}
			set
			{
				_auth.FullName = value;
			}
		}

		public String UserDomainName
		{
			get
			{
                return _auth.UserDomainName;
			}
			set
			{
                _auth.UserDomainName = value;
			}
		}

		public String Password
		{
			get
			{
                return _auth.Password;
			}
			set
			{
                _auth.Password = value;
			}
		}

		public String Ticket
		{
			get
			{
                return _auth.Ticket;
			}
			set
			{
                _auth.Ticket = value;
			}
		}

		public DateTime TicketExpires
		{
			get
			{
				// Computed on each read: setting 30 minutes at 10:00 reports 10:30. Before
				// TicketExpiresInMinutes is set, the base is DateTime's default, so the result is
				// DateTime.MinValue.
				return _ticketExpiresInMinutesBase + TimeSpan.FromMinutes(_ticketExpiresInMinutes);
			}
			set
			{
				_ticketExpires = value;
			}
		}

		public Int32 TicketExpiresInMinutes
		{
			get
			{
				return _ticketExpiresInMinutes;
			}
			set
			{
				_ticketExpiresInMinutes = value;
				// Each set restarts the base at the current local time, so assigning the same
				// count again moves the expiry later.
				_ticketExpiresInMinutesBase = DateTime.Now;
			}
		}
		
		public void CopyUserInfo(IUserInfo source)
		{
			// Copies into the inner UserInfo. The expiry fields are left unchanged.
			_auth.CopyUserInfo(source);
		}
    }
}
