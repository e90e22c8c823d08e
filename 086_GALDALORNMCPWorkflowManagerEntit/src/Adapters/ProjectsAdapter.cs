/*
 * Keeps a list of light project proxies and narrows it with optional filters. GetAllProjects loads
 * every project through ProjectServices and wraps each in a LightProjectProxyEntity.
 * FilterProjects copies into a new list only the items a FilterBy accepts, leaving the input list
 * unchanged. The string overload turns each filter text into a flag on FilterBy, skipping empty
 * texts and "All". A project matches only if every flagged field equals the filter value, ignoring
 * case.
 */
using System;
using System.Collections.Generic;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.EntityFramework.Services;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
  public class ProjectsAdapter : List<ILightProjectProxy>, ILightProjectsProxy
  {
    #region CTOR
    /// <summary>
    /// Internal, so code outside this assembly gets instances only from GetAllProjects or
    /// FilterProjects.
    /// </summary>
    internal ProjectsAdapter()
    {
    }
    #endregion

    #region ILightProjectsProxy Interface Implemntation
    
    public ILightProjectProxy Find(Guid oid)
    {
      // Returns the first item whose LightProjectID equals oid, or null when none does, as
      // List.Find returns the default.
      return base.Find(x => (x.LightProjectID == oid));
    }

    public static ProjectsAdapter GetAllProjects()
    {
      ProjectsAdapter projectsAdapter = new ProjectsAdapter();
      var projectEntities = new ProjectServices(null).FindAllProjects();
      foreach (ProjectEntity projectEntity in projectEntities)
      {
        projectsAdapter.Add(new LightProjectProxyEntity(projectEntity, null));
      }
      return projectsAdapter;
    }

    public static ProjectsAdapter FilterProjects(ProjectsAdapter projects, FilterBy filterby)
    {
      ProjectsAdapter result = new ProjectsAdapter();
      foreach (ILightProjectProxy item in projects)
      {
        if (filterby.Matches(item))
        {
          result.Add(item);
        }
      }
      return result;
    }

    public static ProjectsAdapter FilterProjects(
      ProjectsAdapter projects,
      string namefilter,
      string responsiblefilter,
      string unitfilter,
      string statusfilter)
    {
      FilterBy filterby = new FilterBy();
      // A filter counts only when it is non-empty and not "All" in any letter case; for example
      // "all" is skipped, while "Alpha" sets the Name flag.
      if (!String.IsNullOrEmpty(namefilter) && String.Compare(namefilter, "All", true) != 0)
      {
        filterby.Filters |= ProjectFilter.Name;
        filterby.Name = namefilter;
      }
      if (!String.IsNullOrEmpty(responsiblefilter) && String.Compare(responsiblefilter, "All", true) != 0)
      {
        filterby.Filters |= ProjectFilter.Responsible;
        filterby.Responsible = responsiblefilter;
      }
      if (!String.IsNullOrEmpty(unitfilter) && String.Compare(unitfilter, "All", true) != 0)
      {
        filterby.Filters |= ProjectFilter.Unit;
        // The unit text is stored in Department, which Matches compares against the project's
        // Department.
        filterby.Department = unitfilter;
      }
      if (!String.IsNullOrEmpty(statusfilter) && String.Compare(statusfilter, "All", true) != 0)
      {
        filterby.Filters |= ProjectFilter.Status;
        filterby.Status = statusfilter;
      }
      // When no text qualifies, Filters stays None and every project is copied.
      return FilterProjects(projects, filterby);
    }

    /// <summary>
    /// Explicit implementation that forwards to List.FindIndex, which returns -1 when nothing
    /// matches.
    /// </summary>
    int ILightProjectsProxy.FindIndex(Predicate<ILightProjectProxy> match)
    {
      return base.FindIndex(match);
    }
    #endregion
  }

  /// <summary>
  /// Bit flags, so several filters combine; for example Name | Status is 9.
  /// </summary>
  public enum ProjectFilter { None = 0, Name = 1, Responsible = 2, Unit = 4, Status = 8 }

  public sealed class FilterBy
  {
    public ProjectFilter Filters { get; set; }
    public string Responsible { get; set; } = string.Empty;
    public string Department { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Status { get; set; } = string.Empty;

    public bool Matches(ILightProjectProxy project)
    {
      // Starts true and ANDs in each active check, so with Filters set to None every project
      // matches.
      var result = true;
      if ((Filters & ProjectFilter.Name) != 0)
      {
        // Ordinal, case-insensitive comparison of whole strings, so a partial name does not match.
        result &= String.Compare(project.ProjectName, this.Name, StringComparison.OrdinalIgnoreCase) == 0;
      }
      if ((Filters & ProjectFilter.Responsible) != 0)
      {
        result &= String.Compare(project.Responsible, this.Responsible, StringComparison.OrdinalIgnoreCase) == 0;
      }
      if ((Filters & ProjectFilter.Unit) != 0)
      {
        result &= String.Compare(project.Department, this.Department, StringComparison.OrdinalIgnoreCase) == 0;
      }
      if (((Filters & ProjectFilter.Status) != 0))
      {
        result &= (String.Compare(project.Status, this.Status, StringComparison.OrdinalIgnoreCase) == 0);
      }
      return result;
    }

    /// <summary>
    /// Builds a new instance on each call; Matches ignores its "All" values because no flag is set.
    /// </summary>
    public static FilterBy Default
    {
      get
      {
        return new FilterBy()
        {
          Filters = ProjectFilter.None,
          Name = "All",
          Responsible = "All",
          Department = "All",
          Status = "All"
        };
      }
    }
  }
}
