using System;
using System.Data;
using Oracle.DataAccess.Client;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Navigation.DS
{
  /// <summary>
  /// Factory class used to access the menu group object.
  /// </summary>
  internal static class MenuGroupDSF
  {
    /// <summary>
    /// Validate a CMenuGroup object by asserting that it has
    /// * a valid non-zero C_OID that is used as a key by the DataSet
    /// * an alias defined, used by the Menu.
    /// Throws AssertionException if anything is wrong.
    /// </summary>
    public static void Validate(DSNavigation.CMenuGroup row)
    {
      BxAssert.Assert(row != null, "row == null");
      BxAssert.Assert(row.C_OID != Guid.Empty, "Cannot have an empty C_OID");
      BxAssert.Assert(row.mAlias != null && row.mAlias.Length > 0, "Alias must be set");
    }

    /// <summary>
    /// Create a CMenuGroup instance.
    /// </summary>
    /// <param name="ds">The data set to create the instance in.</param>
    /// <param name="alias">The unique mAlias for the menu group.</param>
    public static DSNavigation.CMenuGroup Create(DSNavigation ds, string alias)
    {
      DSNavigation.CMenuGroup row = ds.CMenuGroupTable.NewCMenuGroup();
      row.C_OID = Guid.NewGuid();
      row.mAlias = alias;
      row.C_TSTAMP = null;
      row.C_UID = string.Empty;
      row.mDescription = string.Empty;
      // The environment starts as Unknown until someone sets it explicitly.
      row.mEnvironment = (int) DSNavigation.EnumEnvironment.Unknown;
      row.mInfrastructureAlias = string.Empty;
      row.mName = string.Empty;

      // No constraint toggling is needed here because a group has no required parent reference.
      ds.CMenuGroupTable.AddCMenuGroup(row);
      Validate(row);

      return row;
    }

    /// <summary>
    /// Delete the menu group which also deletes all menus, variables and tools within the group.
    /// </summary>
    /// <param name="menuGroup"> Menu group to delete. </param>
    public static void Delete(DSNavigation.CMenuGroup menuGroup)
    {
      // Menus, variables and tools are deleted before the group so that none of them keeps a
      // reference to a deleted group row.
      foreach (DSNavigation.CMenu menu in menuGroup.rCMenuSet())
      {
        MenuDSF.Delete(menu);
      }
      foreach (DSNavigation.CMenuVariable variable in menuGroup.rCVariableSet())
      {
        MenuVariableDSF.Delete(variable);
      }
      foreach (DSNavigation.CTool tool in menuGroup.rCToolSet())
      {
        ToolDSF.Delete(tool);
      }
      // The group row is deleted last, after all of its dependents are gone.
      menuGroup.Delete();
    }

    /// <summary>
    /// Find the menu group with the specified alias.
    /// </summary>
    public static DSNavigation.CMenuGroup FindByAlias(DSNavigation.CMenuGroupDataTable dt, string alias)
    {
      foreach (DSNavigation.CMenuGroup item in dt)
      {
        // The alias match ignores case. A null result means no group has that alias.
        if (0 == string.Compare(item.mAlias, alias, true))
        {
          return item;
        }
      }
      return null;
    }
  }
}
