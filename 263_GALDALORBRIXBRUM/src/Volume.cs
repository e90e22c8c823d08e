namespace GALDALOR.BRIX.BRUM {
	/// <summary>
	/// This class describes a block or cube, i.e. a 3D rectangle.
	/// </summary>
	public class Volume : Geometry {
		/// <summary>
		/// Items that bound the volume. These are plain public fields that the base class does not
		/// track.
		/// </summary>
		public Item Above;
		public Item Below;
		public Item Between1;
		public Item Between2;
		public Item And1;
		public Item And2;
		
		public Volume():base(){
		}
		
	}
}
