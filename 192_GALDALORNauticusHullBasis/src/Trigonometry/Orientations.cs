using System;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	/// <summary>
	/// Backed by a byte so the values fit a single stored byte; Undefined is zero, the default for
	/// new fields.
	/// </summary>
	[Serializable]
		public enum Orientations : byte
	{
			/// <summary>
			/// Undefined
			/// </summary>
			Undefined = 0,
			/// <summary>
			/// Only X
			/// </summary>
			X,
			/// <summary>
			/// Only Y
			/// </summary>
			Y,
			/// <summary>
			/// Only Z
			/// </summary>
			Z,
			/// <summary>
			/// X and Y
			/// </summary>
			XY,
			/// <summary>
			/// X and Z
			/// </summary>
			XZ,
			/// <summary>
			/// Y and Z
			/// </summary>
			YZ,
			/// <summary>
			/// X, Y and Z
			/// </summary>
			XYZ
	
	}
}
