using System;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Preferences
{
	/// <summary>
	/// A data access library for managing UserDataObjects.
	/// </summary>
	public static class UserDSF {
		/// <summary>
		/// Validates that a User row has been correctly constructed.
		/// </summary>
		/// <param name="dr">The User to validate.</param>
		public static void
		Validate(
			PreferencesDataSet.CUser dr) {
			// The only check made is that the row exists.
			BxAssert.Assert(
				dr != null,
				"dr == null");
		}

		/// <summary>
		/// Creates a new User row with the given userId.
		/// </summary>
		/// <param name="ds">The User dataset to create the row into.</param>
		/// <param name="mUserId">The new users username.</param>
		/// <returns>A populated UserRow.</returns>
		public static PreferencesDataSet.CUser
		CreateUser(
			PreferencesDataSet ds,
			string C_UID,
			string mUserId) {
			PreferencesDataSet.CUser
				CUser = ds.CUserTable.NewCUser();

			// The fields are set inside BeginEdit/EndEdit, so the row sees them as one edit before
			// it is added to the table.
			CUser.BeginEdit();
			CUser.C_OID = Guid.NewGuid();
			CUser.C_UID = C_UID;
			CUser.mUserId = mUserId;
			CUser.EndEdit();

			Validate(CUser);
			ds.CUserTable.AddCUser(CUser);

			return CUser;
		}
	}
}
