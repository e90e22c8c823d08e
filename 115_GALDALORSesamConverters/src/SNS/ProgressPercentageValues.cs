namespace GALDALOR.Sesam.Converters.SNS
{
    /// <summary>
    /// Percent of a Nastran to Sesam conversion reached when each step starts.
    /// </summary>
    public enum ProgressPercentageValues
    {
        Nodes = 5,
        RodBarsAndBeams = 15,
        SurfaceElements = 20,
        RigidBodyElements = 25,
        BeamLoads = 30,
        ElementLoads = 35,
        GravityLoads = 40,
        NodalLoads = 55,
        BoundaryConditions = 70,
        ThicknessAndMaterial = 80,
        GroupsConversion = 90
    }
}
