namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
  /// <summary>
  /// Position and resistance value
  /// </summary>
  public class VonMisesPoint
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public VonMisesPoint()
    {
      // All values start at zero, so a new point has no position and zero inverse section values.
      this.PosY = 0.0;
      this.PosZ = 0.0;
      this.OneOnAx = 0.0;
      this.OneOnAy = 0.0;
      this.OneOnAz = 0.0;
      this.OneOnWx = 0.0;
      this.OneOnWy = 0.0;
      this.OneOnWz = 0.0;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="otherPoint">Other Von Mises point</param>
    public VonMisesPoint(VonMisesPoint otherPoint)
    {
      // Copies each value; a null otherPoint throws NullReferenceException here.
      this.PosY = otherPoint.PosY;
      this.PosZ = otherPoint.PosZ;
      this.OneOnAx = otherPoint.OneOnAx;
      this.OneOnAy = otherPoint.OneOnAy;
      this.OneOnAz = otherPoint.OneOnAz;
      this.OneOnWx = otherPoint.OneOnWx;
      this.OneOnWy = otherPoint.OneOnWy;
      this.OneOnWz = otherPoint.OneOnWz;
    }

    /// <summary>
    /// Gets or sets Y-value of point
    /// </summary>
    public double PosY { get; set; }

    /// <summary>
    /// Gets or sets Z-value of point
    /// </summary>
    public double PosZ { get; set; }

    /// <summary>
    /// Gets or sets 1/Ax-value
    /// </summary>
    public double OneOnAx { get; set; }

    /// <summary>
    /// Gets or sets 1/Ay-value
    /// </summary>
    public double OneOnAy { get; set; }

    /// <summary>
    /// Gets or sets 1/Az-value
    /// </summary>
    public double OneOnAz { get; set; }

    /// <summary>
    /// Gets or sets 1/Wx-value
    /// </summary>
    public double OneOnWx { get; set; }

    /// <summary>
    /// Gets or sets 1/Wy-value
    /// </summary>
    public double OneOnWy { get; set; }

    /// <summary>
    /// Gets or sets 1/Wz-value
    /// </summary>
    public double OneOnWz { get; set; }
  }
}
