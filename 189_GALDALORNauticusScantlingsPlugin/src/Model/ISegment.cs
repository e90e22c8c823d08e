namespace GALDALOR.Nauticus.Scantlings.Plugin.Model
{
   /// <summary> 
   /// Interface for a segment.
   /// </summary> 
   public interface ISegment
   {
      Node StartNode { get; }

      Node EndNode { get; }

      /// <summary> 
      /// Radius of segment if radius type, 0 if line.
      /// </summary> 
      double Radius { get; }

      SegmentTypes SegmentType { get; }
   }

   /// <summary>
   /// Line segments have radius 0; Arc segments use Radius.
   /// </summary>
   public enum SegmentTypes
   {
      Line,

      Arc,

      Curve
   }
}
