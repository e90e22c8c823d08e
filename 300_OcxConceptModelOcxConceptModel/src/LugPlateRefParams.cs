namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Lug plate placement relative to its connection target, in metres.
   /// </summary>
   public class LugPlateRefParams
   {
      /// <summary>
      /// Length of the connection target in Meter to occupy for a LugPlate object.
      /// </summary>
      public double ConnectionLengthInMeters { get; set; }

      /// <summary>
      /// Distance of the LugPlate root side in Meter relative to the connection target.
      /// </summary>
      public double DistanceAboveInMeters { get; set; }
   }
}
