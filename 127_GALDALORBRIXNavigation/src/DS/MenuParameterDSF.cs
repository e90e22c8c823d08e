using System;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Navigation.DS
{
  /// <summary>
  /// Factory class used to access the menu parameter object.
  /// </summary>
  internal static class MenuParameterDSF
  {
    /// <summary>
    /// Validate a CMenuParameter object by asserting that it has
    /// * a valid non-zero C_OID that is used as a key by the DataSet
    /// * an alias defined, used by the Menu.
    /// Throws AssertionException if anything is wrong.
    /// </summary>
    public static void Validate(DSNavigation.CMenuParameter row)
    {
      BxAssert.Assert(row != null, "row == null");
      BxAssert.Assert(row.C_OID != Guid.Empty, "Cannot have an empty C_OID");
      BxAssert.Assert(row.mAlias != null && row.mAlias.Length > 0, "Alias must be set");
    }

    /// <summary>
    /// Create a CMenuParameter instance.
    /// </summary>
    /// <param name="ds">The data set to create the instance in.</param>
    /// <param name="element">The owner menu element.</param>
    /// <param name="alias">The unique mAlias for the parameter.</param>
    public static DSNavigation.CMenuParameter Create(DSNavigation ds, DSNavigation.CMenuElement element, string alias)
    {
      DSNavigation.CMenuParameter row = ds.CMenuParameterTable.NewCMenuParameter();
      row.C_OID = Guid.NewGuid();
      row.mAlias = alias;
      row.C_TSTAMP = null;
      row.C_UID = string.Empty;
      row.mDescription = string.Empty;
      row.mName = string.Empty;
      // Each new parameter gets order 0. Callers must set mOrder if they want GetParametersInOrder
      // to return a defined sequence.
      row.mOrder = 0;
      // New parameters are excluded from the site map by default.
      row.mUsedBySiteMap = false;
      row.mValue = string.Empty;
      // The owner element is assigned before the row is added, so the relation to that element is
      // valid when the row enters the table.
      row.rCElement = element;

      ds.CMenuParameterTable.AddCMenuParameter(row);
      Validate(row);

      return row;
    }

    /// <summary>
    /// Delete the specified parameter.
    /// </summary>
    /// <param name="parameter"> Parameter to delete. </param>
    public static void Delete(DSNavigation.CMenuParameter parameter)
    {
      // This calls DataRow.Delete, so a row that has already been persisted is only marked as
      // deleted until changes are accepted.
      parameter.Delete();
    }

    /// <summary>
    /// Find the menu parameter with the specified alias, null if not found.
    /// </summary>
    public static DSNavigation.CMenuParameter FindByAlias(DSNavigation.CMenuParameterDataTable dt, string alias)
    {
      foreach (DSNavigation.CMenuParameter item in dt)
      {
        if (item.RowState == System.Data.DataRowState.Deleted)
        {
          continue;
        }
        // The alias match ignores case, and the first match in table order wins.
        if (0 == string.Compare(item.mAlias, alias, true))
        {
          return item;
        }
      }
      return null;
    }
  }
}
