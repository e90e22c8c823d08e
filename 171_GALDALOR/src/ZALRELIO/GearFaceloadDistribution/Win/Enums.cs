namespace GALDALOR.ZALRELIO.GearFaceloadDistribution.Win
{
	/// <summary>
	/// Side of the gear: torque input end, helix hand, correction side. Left and Right keep the
	/// signs the older files stored (-1 and 1); None is "not chosen".
	/// </summary>
	public enum Direction
	{
		Left = -1,
		None = 0,
		Right = 1
	}

	/// <summary>
	/// Shaft segment holding a mesh; the value is the segment number (element (int)mesh - 1), and
	/// None means no second mesh.
	/// </summary>
	public enum Mesh
	{
		None = 0,
		Third = 3,
		Fifth = 5
	}
}
