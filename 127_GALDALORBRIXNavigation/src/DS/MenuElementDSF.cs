using System;
using System.Data;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Navigation.DS
{
  /// <summary>
  /// Factory class used to access the menu element object.
  /// </summary>
  internal static class MenuElementDSF
  {
    /// <summary>
    /// Validate a CMenuElement object by asserting that it has
    /// * a valid non-zero C_OID that is used as a key by the DataSet
    /// * an alias defined, used by the Menu.
    /// Throws AssertionException if anything is wrong.
    /// </summary>
    public static void Validate(DSNavigation.CMenuElement row)
    {
      BxAssert.Assert(row != null, "row == null");
      BxAssert.Assert(row.C_OID != Guid.Empty, "Cannot have an empty C_OID");
      BxAssert.Assert(row.mAlias != null && row.mAlias.Length > 0, "Alias must be set");
    }

    /// <summary>
    /// Create a CMenuElement instance.
    /// </summary>
    /// <param name="ds">The data set to create the instance in.</param>
    /// <param name="menu">The owner menu.</param>
    /// <param name="parent">The parent element. May be null for the root element.</param>
    /// <param name="alias">The unique mAlias for the menu element.</param>
    /// <param name="C_TYPE">The type of menu element. "WinMenuElement" or "WebMenuElement".</param>
    public static DSNavigation.CMenuElement Create(DSNavigation ds, DSNavigation.CMenu menu, DSNavigation.CMenuElement parent, string alias, string C_TYPE)
    {
      DSNavigation.CMenuElement row = ds.CMenuElementTable.NewCMenuElement();
      row.C_OID = Guid.NewGuid();
      row.C_TYPE = C_TYPE;
      row.mAlias = alias;
      row.C_TSTAMP = null;
      row.C_UID = string.Empty;
      row.mHelpUrl = string.Empty;
      row.mMenuAlias = string.Empty;
      row.mName = string.Empty;
      row.mNoAccessAction = (int) DSNavigation.EnumNoAccessAction.HideItem;
      // Every new element gets order 0. Siblings with equal order keep no defined relative
      // position after sorting.
      row.mOrder = 0;
      row.mServiceAlias = string.Empty;
      row.mState = (int) DSNavigation.EnumMenuElementState.Enabled;
      row.mToolTip = string.Empty;

      // Type names are compared without case. Only the columns belonging to the chosen element
      // kind are initialised.
      if (0 == string.Compare(C_TYPE, "WinMenuElement", true))
      {
        row.mCLRType = string.Empty;
        row.mConfig = string.Empty;
        row.mIconKey = string.Empty;
        row.mOfflineAction = (int) DSNavigation.EnumOfflineAction.NoAction;
        row.mToolType = (int) DSNavigation.EnumToolType.Unknown;
      }
      else if (0 == string.Compare(C_TYPE, "WebMenuElement", true))
      {
        row.mIconUrl = string.Empty;
        row.mInfoUrl = string.Empty;
        row.mProvider = string.Empty;
        row.mTarget = (int) DSNavigation.EnumTarget.NewWindow;
        row.mTargetUrl = string.Empty;
        row.mUrl = string.Empty;
        row.mExplicitResourceKeys = string.Empty;
        row.mImplicitResourceKey = string.Empty;
      }
      else
      {
        // Any other type is rejected before the row is attached to the menu or added to the table,
        // so nothing is left half-created.
        throw new ApplicationException(string.Format("Invalid C_TYPE when creating menu element '{0}'.", alias));
      }

      row.rCMenu = menu;
      // Root elements keep a null parent, which is how FindRootElement tells them apart from other
      // elements.
      if (parent != null)
      {
        row.rCParent = parent;
      }
      ds.CMenuElementTable.AddCMenuElement(row);
      Validate(row);

      return row;
    }

    /// <summary>
    /// Delete a menu element and it's descendants.
    /// </summary>
    /// <param name="element">Element to delete.</param>
    public static void Delete(DSNavigation.CMenuElement element)
    {
      // Delete parameters
      foreach (DSNavigation.CMenuParameter parameter in element.rCParameterSet())
      {
        MenuParameterDSF.Delete(parameter);
      }

      // Delete children
      foreach (DSNavigation.CMenuElement child in element.rCChildSet())
      {
        Delete(child);
      }

      element.Delete();
    }

    /// <summary>
    /// Find the menu element with the specified alias, null if not found.
    /// </summary>
    public static DSNavigation.CMenuElement FindByAlias(DSNavigation.CMenuElementDataTable dt, string alias)
    {
      foreach (DSNavigation.CMenuElement item in dt)
      {
        if (item.RowState == DataRowState.Deleted)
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

    /// <summary>
    /// Find the menu element with the specified alias from an array of menu elements, null if not found.
    /// </summary>
    public static DSNavigation.CMenuElement FindByAlias(DSNavigation.CMenuElement[] menuElements, string alias)
    {
      foreach (DSNavigation.CMenuElement item in menuElements)
      {
        // The array must not contain null entries. The first case-insensitive match is returned.
        if (0 == string.Compare(item.mAlias, alias, true))
        {
          return item;
        }
      }
      return null;
    }

    /// <summary> Get parameters sorted by order. </summary>
    public static DSNavigation.CMenuParameter[] GetParametersInOrder(DSNavigation.CMenuElement menuElement)
    {
      DSNavigation.CMenuParameter[] unsorted = menuElement.rCParameterSet();
      int[] keys = new int[unsorted.Length];
      for(int i=0; i<unsorted.Length; ++i)
      {
        keys[i] = unsorted[i].mOrder;
      }
      // Array.Sort reorders the row array alongside the order keys. For example, orders {3, 1, 2}
      // give rows in the sequence 1, 2, 3. The sort is unstable, so equal orders may swap.
      Array.Sort(keys, unsorted);
      return unsorted;
    }

    /// <summary> Get child elements sorted by order. </summary>
    public static DSNavigation.CMenuElement[] GetChildElementsInOrder(DSNavigation.CMenuElement menuElement)
    {
      DSNavigation.CMenuElement[] unsorted = menuElement.rCChildSet();
      int[] keys = new int[unsorted.Length];
      for(int i=0; i<unsorted.Length; ++i)
      {
        keys[i] = unsorted[i].mOrder;
      }
      // Children are sorted the same way as parameters. The returned array is a new array taken
      // from the child relation.
      Array.Sort(keys, unsorted);
      return unsorted;
    }
  }
}
