/*
 * Keeps User objects in a BindingList and looks them up by OID, username, e-mail, or username plus
 * domain. Searching is enabled by overriding SupportsSearchingCore, and IBindingList.Find then
 * routes to the linear scan in FindCore. Every lookup holds the read side of one static lock, so
 * all UserCollection instances share it.
 */
using System;
using GALDALOR.BRIX.Security.Classes.Interfaces;
using System.ComponentModel;

namespace GALDALOR.BRIX.Security
{
	/// <summary>
	/// The collection of users.
	/// </summary>
	public class UserCollection : BindingList<User>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public UserCollection()
		{
		}

		/// <summary>
		/// The Guid key is boxed and compared through object.Equals, so matching is by value, and
		/// the first matching index wins.
		/// </summary>
		public User FindByOID(Guid userId)
		{
			PropertyDescriptorCollection properties =
				TypeDescriptor.GetProperties(typeof(User));

			ReadWriteLock.EnterReadLock();
			try
			{
				PropertyDescriptor prop =
					properties.Find("OID", false);

				int foundIndex = ((IBindingList)this).Find(prop, userId);
				if (foundIndex < 0)
					return null;


				return this[foundIndex];

			}
			finally
			{
				ReadWriteLock.ExitReadLock();
			}
		}

		/// <summary>
		/// The comparison is exact and case-sensitive, while User stores Username uppercased, so a
		/// lowercase key finds nothing.
		/// </summary>
		public User FindByUsername(string username)
		{
			PropertyDescriptorCollection properties =
				TypeDescriptor.GetProperties(typeof(User));

			ReadWriteLock.EnterReadLock();
			try
			{
				PropertyDescriptor prop =
					properties.Find("Username", false);

				int foundIndex = ((IBindingList)this).Find(prop, username);
				if (foundIndex < 0)
					return null;

				return this[foundIndex];

			}
			finally
			{
				ReadWriteLock.ExitReadLock();
			}
		}

		public User FindByUsernameAndDomain(string username, string domain)
		{
			ReadWriteLock.EnterReadLock();
			try
			{
                for (int i = 0; i < Count; i++)
                {
                    User user = Items[i];
                    // The domain may match either the Alias or the WindowsName; each user scanned
                    // needs a non-null OrgUnit and Domain.
                    if (user != null
                        && user.Username.Equals(username)
                        && (user.OrgUnit.Domain.Alias.Equals(domain) || user.OrgUnit.Domain.WindowsName.Equals(domain)))
                        return user;
                }
				return null;
			}
			finally
			{
				ReadWriteLock.ExitReadLock();
			}
		}

		public User FindByEMail(string emailAddress)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(User));

			ReadWriteLock.EnterReadLock();
			try
			{
				PropertyDescriptor prop = properties.Find("EMail", false);

				int foundIndex = ((IBindingList)this).Find(prop, emailAddress);
				if (foundIndex < 0)
				{
					return null;
				}

				return this[foundIndex];
			}
			finally
			{
				ReadWriteLock.ExitReadLock();
			}
		}

		#region Internal Methods

        private static volatile ReaderWriterSpinLock readLock = new ReaderWriterSpinLock();

		internal ReaderWriterSpinLock ReadWriteLock
		{
            get { return readLock;}
		}

		/// <summary>
		/// Without this override, IBindingList.Find throws NotSupportedException.
		/// </summary>
		protected override bool SupportsSearchingCore
		{
			get { return true; }
		}

		#endregion Internal Methods

		/// <summary>
		/// Returns the index of the first non-null item whose property value equals key, or -1 when
		/// none does or the list is empty.
		/// </summary>
		protected override int FindCore(PropertyDescriptor property, object key)
		{
			// Simple iteration
			int index = -1;
			for (int idx = 0; idx < this.Count; idx++)
			{
				User item = this.Items[idx];
				if (item != null && object.Equals(property.GetValue(item), key))
				{
					index = idx;
					break;
				}
			}
			return index;
		}
	}
}
