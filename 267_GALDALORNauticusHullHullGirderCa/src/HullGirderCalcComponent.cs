namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent
{
   /// <summary>
   /// Holds hull girder efficiency type. 
   /// </summary>
   public enum MEnumEfficiencyType { Bending, Shear }

   /// <summary>
   /// Marks how a plate part is used in the hull girder model.
   /// </summary>
   public enum HgPlatePartType
   {
      /// <summary>
      /// Use this to fill in usage number when part is used with no assignment
      /// </summary>
      None,
      /// <summary>
      /// ;--Use cutout to describe a plate that is cut out in the model
      /// </summary>
      CutOut,
      /// <summary>
      /// ;--Use  SymmetricDamage for full damaged parts when using a symmetrical 
      /// ;  hull.
      /// </summary>
      SymmetricDamage,
      /// <summary>
      /// ;--Use NonSymmetricDamage for damaged parts when using a non-symmetrical 
      /// ; hull.
      /// </summary>
      NonSymmetricDamage
   }

}
