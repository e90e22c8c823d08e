/*
 * A combo box item linking a frame number, a name and a combined flag to a geometry part.
 */
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.ViewModels
{
	public class ComboBoxEntry
	{
		public string FrameNo { get; set; }
		public string Name { get; set; }
		public bool Combined { get; set; }
		public GeometryPartConceptModel GeometryPart { get; set; }
	}
}
