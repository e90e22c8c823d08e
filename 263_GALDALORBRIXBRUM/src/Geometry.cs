/*
 * Empty base type; Area holds item references that bound a region.
 */
namespace GALDALOR.BRIX.BRUM {
	public class Geometry {
		public Geometry() {
		}
	}

	public class Area : Geometry {
		public Item On;
		public Item Between1,And1;
		public Item Between2,And2;

		public Area() {}
    }
}
