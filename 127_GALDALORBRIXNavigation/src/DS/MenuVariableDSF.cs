using System;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Navigation.DS
{
  /// <summary>
  /// Factory class used to access the menu variable object.
  /// </summary>
  internal static class MenuVariableDSF
  {
    /// <summary>
    /// Validate a CMenuVariable object by asserting that it has
    /// * a valid non-zero C_OID that is used as a key by the DataSet
    /// * an alias defined, used by the Menu.
    /// Throws AssertionException if anything is wrong.
    /// </summary>
    public static void Validate(DSNavigation.CMenuVariable row)
    {
      BxAssert.Assert(row != null, "row == null");
      BxAssert.Assert(row.C_OID != Guid.Empty, "Cannot have an empty C_OID");
      BxAssert.Assert(row.mAlias != null && row.mAlias.Length > 0, "Alias must be set");
    }

    /// <summary>
    /// Create a CMenuVariable instance.
    /// </summary>
    /// <param name="ds">The data set to create the instance in.</param>
    /// <param name="group">The owner menu group.</param>
    /// <param name="alias">The unique mAlias for the variable.</param>
    public static DSNavigation.CMenuVariable Create(DSNavigation ds, DSNavigation.CMenuGroup group, string alias)
    {
      DSNavigation.CMenuVariable row = ds.CMenuVariableTable.NewCMenuVariable();
      row.C_OID = Guid.NewGuid();
      row.mAlias = alias;
      row.C_TSTAMP = null;
      row.C_UID = string.Empty;
      row.mDescription = string.Empty;
      row.mName = string.Empty;
      row.mValue = string.Empty;
      // The group must already be in the same data set, because constraints stay on while this row
      // is added.
      row.rCGroup = group;

      ds.CMenuVariableTable.AddCMenuVariable(row);
      Validate(row);

      return row;
    }

    /// <summary>
    /// Delete a variable.
    /// </summary>
    /// <param name="variable"> Variable to delete. </param>
    public static void Delete(DSNavigation.CMenuVariable variable)
    {
      // The row is only marked as deleted, and it is removed from the table once changes are
      // accepted.
      variable.Delete();
    }

    /// <summary>
    /// Find the menu variable with the specified alias, null if not found.
    /// </summary>
    public static DSNavigation.CMenuVariable FindByAlias(DSNavigation.CMenuVariableDataTable dt, string alias)
    {
      foreach (DSNavigation.CMenuVariable item in dt)
      {
        // The alias match ignores case, and null is returned when no variable has that alias.
        if (0 == string.Compare(item.mAlias, alias, true))
        {
          return item;
        }
      }
      return null;
    }
  }
}
