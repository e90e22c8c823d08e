namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Names of the result file data groups the administrators create and read: the SIF idents of
    /// the cards each group holds.
    /// </summary>
    public static class AdmDataGroups
    {
        public static class ModelDataGroup
        {
            public const string Gelmnt1ModelDataGroupName = "GELMNT1 ";
        }

        public static class DisplacementDataGroup
        {
            public const string RdmlfactDataGroupName = "RDMLFACT";
            public const string RdnodbocDataGroupName = "RDNODBOC";
            public const string RdnodreaDataGroupName = "RDNODREA";
            public const string RsumloadDataGroupName = "RSUMLOAD";
            public const string RsummassDataGroupName = "RSUMMASS";
            public const string RsumreacDataGroupName = "RSUMREAC";
            public const string RvnodaccDataGroupName = "RVNODACC";
            public const string RvnoddisDataGroupName = "RVNODDIS";
            public const string RvnodreaDataGroupName = "RVNODREA";
            public const string RvnodvelDataGroupName = "RVNODVEL";
        }

        public static class StressDataGroup
        {
            public const string RdielcorDataGroupName = "RDIELCOR";
            public const string RdpointsDataGroupName = "RDPOINTS";
            public const string RdstrainDataGroupName = "RDSTRAIN";
            public const string RdstressDataGroupName = "RDSTRESS";
            public const string RvforcesDataGroupName = "RVFORCES";
            public const string RvstrainDataGroupName = "RVSTRAIN";
            public const string RvstressDataGroupName = "RVSTRESS";
        }
    }

    /// <summary>
    /// Idents of the internal bucket files that keep the top-level node transformations apart
    /// from the model's own BNDOF and BNTRCOS cards.
    /// </summary>
    public static class AdmInternalDataGroupStructure
    {
        public const string TopLevelTransformationBndofSifCardName = "BNDOFTOP";
        public const string TopLevelTransformationBntrcosSifCardName = "BNTRCTOP";
    }
}
