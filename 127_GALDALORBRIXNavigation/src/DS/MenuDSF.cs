using System;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Navigation.DS
{
  /// <summary>
  /// Factory class used to access the Menu object.
  /// </summary>
  internal static class MenuDSF
  {
    /// <summary>
    /// Validate a CMenu object by asserting that it
    /// * has a valid non-zero C_OID that is used as a key by the DataSet
    /// * has an alias defined, used by the Menu.
    /// Throws AssertionException if anything is wrong.
    /// </summary>
    public static void Validate(DSNavigation.CMenu row)
    {
      BxAssert.Assert(row != null, "row == null");
      BxAssert.Assert(row.C_OID != Guid.Empty, "Cannot have an empty C_OID");
      BxAssert.Assert(row.mAlias != null && row.mAlias.Length > 0, "Alias must be set");
    }

    /// <summary>
    /// Create a CMenu instance.
    /// </summary>
    /// <param name="ds">The data set to create the instance in.</param>
    /// <param name="group">The owner menu group.</param>
    /// <param name="alias">The unique mAlias for the menu.</param>
    /// <param name="rootElementAlias"> Alias of the new root element. </param>
    /// <param name="rootElementC_TYPE"> C_TYPE to use when creating the new root element. @see MenuElementDSF::Create. </param>
    public static DSNavigation.CMenu Create(DSNavigation ds, DSNavigation.CMenuGroup group, string alias, string rootElementAlias, string rootElementC_TYPE)
    {
      DSNavigation.CMenu row = ds.CMenuTable.NewCMenu();
      row.C_OID = Guid.NewGuid();
      row.mAlias = alias;
      // Row version and user fields start blank and are left for the persistence layer to fill.
      row.C_TSTAMP = null;
      row.C_UID = string.Empty;
      row.mDescription = string.Empty;
      row.mHelpUrl = string.Empty;
      row.mName = string.Empty;
      row.mServiceAlias = string.Empty;
      // New menus always start in the Draft state.
      row.mState = (int) DSNavigation.EnumMenuState.Draft;
      row.mVersion = string.Empty;
      row.rCGroup = group;

      // Constraints are switched off because the menu must be added before its root element can
      // reference it, and the menu's root element reference is only set after that element exists.
      bool bOldEnforceConstraints = ds.EnforceConstraints;
      ds.EnforceConstraints = false;
      DSNavigation.CMenuElement rootElement = null;
      try
      {
        ds.CMenuTable.AddCMenu(row);
        // The root element is created with a null parent, which is what FindRootElement later relies
        // on to recognise it.
        rootElement = MenuElementDSF.Create(ds, row, null, rootElementAlias, rootElementC_TYPE);
        row.rCRootElement = rootElement;
        Validate(row);
      }
      catch
      {
        if (rootElement != null)
        {
          MenuElementDSF.Delete(rootElement);
        }
        row.Delete();
        throw;
      }
      finally
      {
        // The previous setting is restored rather than forced to true, also when Create or Validate throws.
        ds.EnforceConstraints = bOldEnforceConstraints;
      }

      return row;
    }

    /// <summary>
    /// Delete a menu.
    /// </summary>
    /// <param name="menu"> Menu to delete. </param>
    public static void Delete(DSNavigation.CMenu menu)
    {
      // Remove root element.
      MenuElementDSF.Delete(menu.rCRootElement);
      // The root element and its subtree are removed before the menu row itself is deleted.
      menu.Delete();
    }

    /// <summary>
    /// Find the menu with the specified alias.
    /// </summary>
    public static DSNavigation.CMenu FindByAlias(DSNavigation.CMenuDataTable dt, string alias)
    {
      foreach (DSNavigation.CMenu item in dt)
      {
        // The alias match ignores case, and the first match in table order wins if aliases repeat.
        if (0 == string.Compare(item.mAlias, alias, true))
        {
          return item;
        }
      }
      return null;
    }

    /// <summary>
    /// Find the root element (parent = null) of the specified menu.
    /// </summary>
    public static DSNavigation.CMenuElement FindRootElement(DSNavigation.CMenu menu)
    {
      // This returns the first element without a parent. If none exists, the result is null.
      foreach (DSNavigation.CMenuElement item in menu.rCElementSet())
      {
        if (item.rCParent == null)
        {
          return item;
        }
      }
      return null;
    }
  }
}
