/*
 * Plain data holder for IScantlingsProjection: a 2D projection, a projection value and attached
 * objects, all freely settable without checks.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model
{
	public class ScantlingsProjection : IScantlingsProjection
    {
        public List<object> Attachments { get; set; }
		public IProjection2D Projection { get; set; }
		public double ProjectionValue { get; set; }
	}
}
