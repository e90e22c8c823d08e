/*
 * Presents a DesignCodeLibrary as an IDesignCodeLibrary. On each call, lists from the library are
 * turned into IList<IDesignCode> with Cast and ToList. AddDesignCode returns the library's result
 * unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class DesignCodeLibraryAdapter : IDesignCodeLibrary
  {
    DesignCodeLibrary _library;

    #region Constructors
    public DesignCodeLibraryAdapter()
    {
      _library = new DesignCodeLibrary();
    }
    #endregion

    #region Properties
    public IList<IDesignCode> DesignCodes
    {
      get 
      { 
        // Cast throws InvalidCastException for any element that is not an IDesignCode, and ToList
        // builds a new list on every read, so adding to or removing from the returned list leaves
        // the library unchanged.
        return _library.DesignCodes.Cast<IDesignCode>().ToList();
      }
    }
    #endregion

    #region Methods
    public IDesignCode AddDesignCode(string society, string chapter, string version)
    {
      return _library.AddDesignCode(society, chapter, version);
    }

    public IList<IDesignCode> ChapterVersions(string society, string chapter)
    {
      return _library.ChapterVersions(society, chapter).Cast<IDesignCode>().ToList();
    }

    public IList<IDesignCode> SocietyChapters(string society)
    {
      return _library.SocietyChapters(society).Cast<IDesignCode>().ToList();
    }
    #endregion
  }
}
