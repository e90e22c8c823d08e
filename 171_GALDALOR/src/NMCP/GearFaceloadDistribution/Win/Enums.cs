namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
	// Values follow the numbers the older files stored (see the GearFaceloadDistribution conversion in 088).

	/// <summary>
	/// Which gear of the pair a calculation step works on.
	/// </summary>
	public enum Object
	{
		Pinion,
		Wheel
	}

	public enum HelixType
	{
		Single = 0,
		Double = 1
	}

	public enum Rotation
	{
		Clockwise = 0,
		CounterClockwise = 1
	}

	public enum DriveType
	{
		Driving = 0,
		Driven = 1
	}

	public enum MisalignmentDirection
	{
		Negative = -1,
		Unknown = 0,
		Positive = 1
	}

	/// <summary>
	/// Gear material for the running-in allowance; NoSteel leaves the run-in inputs unchecked.
	/// </summary>
	public enum SteelType
	{
		SurfaceHardened = 0,
		Alloyed = 1,
		Carbon = 2,
		NoSteel = 3
	}

	/// <summary>
	/// Which lead modification curve a helix image draws; None draws nothing.
	/// </summary>
	public enum ModificationType
	{
		None,
		Crowning,
		PinionEndRelief,
		WheelEndRelief,
		Correction,
		Result
	}

	/// <summary>
	/// Which result curve a graph page of the result tab draws.
	/// </summary>
	public enum CurveType
	{
		PinionElasticShaft,
		PinionElasticMesh,
		WheelElasticShaft,
		WheelElasticMesh,
		Deflections,
		Load,
		Single
	}
}
