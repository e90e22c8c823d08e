/*
 * Presents an IconLibrary as an IIconLibrary. It converts the icon list on every read and forwards
 * adds, removals and membership checks to the library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class IconLibraryAdapter : IIconLibrary
  {
    private IconLibrary _iconlibrary;

    #region Constructors
    public IconLibraryAdapter()
    {
      _iconlibrary = new IconLibrary();
    }
    #endregion

    #region Properties
    public IList<IIconLibraryItem> Icons
    {
      get 
      { 
        // ToList makes a new list on each read, so changes to it never reach the library.
        return _iconlibrary.Icons.Cast<IIconLibraryItem>().ToList(); 
      }
    }
    #endregion

    #region Methods
    public IIconLibraryItem AddIcon(String file)
    {
      return _iconlibrary.AddIcon(file);
    }

    public void RemoveIcon(IIconLibraryItem item)
    {
      // Only an IconEntity reaches the library; any other IIconLibraryItem, including an
      // IconEntityAdapter or null, is skipped without an error.
      if(item is IconEntity)
        _iconlibrary.RemoveIcon((IconEntity)item);
    }

    public Boolean IconIsInLibrary(String file)
    {
      return _iconlibrary.IconIsInLibrary(file);
    }
    #endregion

  }
}
