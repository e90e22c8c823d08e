/*
 * A row that exposes a Guid-keyed referencable object.
 */
using System;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
  public interface IRowWithReference
  {
    IReferencable<Guid> Referencable { get; }
  }
}
