namespace GALDALOR.ShipRules.GALRETO
{
    public static class PolarClassRules
    {
        /// <summary>
        /// The polar classes as the ice codes of the ship data hold them: 8 is PC1, 14 is PC7.
        /// </summary>
        public enum PolarClass
        {
            PC1 = 8,
            PC2 = 9,
            PC3 = 10,
            PC4 = 11,
            PC5 = 12,
            PC6 = 13,
            PC7 = 14
        }
    }
}
