/*
 * Enumerations for what a selection targets and which tool makes it.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization {

  public enum SelectMode { Concept, Node, Panel, Set}
  public enum Tool { SelectPoint, SelectPolygon }
}
