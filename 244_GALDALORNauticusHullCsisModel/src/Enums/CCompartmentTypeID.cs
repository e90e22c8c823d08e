namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Compartment type ids compared with the CSR and MELVENIX types of a CSIS compartment.
    /// Water ballast is the CSR ballast water tank; the weather tight kinds have no evidence for
    /// their codes and follow the last CSR compartment type.
    /// </summary>
    public enum CCompartmentTypeID
    {
        WaterBallast = GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank,
        WeatherTight = 72,
        NonWeatherTight = 73
    }
}
