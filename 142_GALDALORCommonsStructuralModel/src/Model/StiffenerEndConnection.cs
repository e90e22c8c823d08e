/*
 * Stores the dimensions and flags of a stiffener end connection as independent settable values,
 * and derives two read-only views from them: a compact type label and an emptiness test. Neither
 * view caches anything; each reads the current values on every access. No property checks the
 * others, so callers must keep related values consistent themselves, such as a bracket length and
 * its radius.
 */
using System;

namespace GALDALOR.Commons.StructuralModel.Model
{
	[Obsolete]
	public class StiffenerEndConnection
	{
		private double _supportedStiffenerHeightBottom;
		private double _supportedStiffenerHeightTop;
		private double _supportedStiffenerHeight;
		private double _softToeLength;
		private double _softToeRadius;
		private double _fwdBracketLength;
		private double _fwdBracketRadius;
		private double _aftBracketLength;
		private double _aftBracketRadius;
		private bool _toeScallop;
		private bool _softHeel;

		public bool EndConnectionFlipped { get; set; }
		public double SupportedStiffenerHeightBottom
		{
			get { return _supportedStiffenerHeightBottom; }
			set { _supportedStiffenerHeightBottom = value; }
		}
		public double SupportedStiffenerHeightTop
		{
			get { return _supportedStiffenerHeightTop; }
			set { _supportedStiffenerHeightTop = value; }
		}
		public double SupportedStiffenerHeight
		{
			get { return _supportedStiffenerHeight; }
			set { _supportedStiffenerHeight = value; }
		}
		public double SoftToeLength
		{
			get { return _softToeLength; }
			set { _softToeLength = value; }
		}
		public double SoftToeRadius
		{
			get { return _softToeRadius; }
			set { _softToeRadius = value; }
		}
		public double FwdBracketLength
		{
			get { return _fwdBracketLength; }
			set { _fwdBracketLength = value; }
		}
		public double FwdBracketRadius
		{
			get { return _fwdBracketRadius; }
			set { _fwdBracketRadius = value; }
		}
		public double FwdLengthOfWeld { get; set; }

		public double FwdLengthOfTriangleSide { get; set; }

		public double AftBracketLength
		{
			get { return _aftBracketLength; }
			set { _aftBracketLength = value; }
		}
		public double AftBracketRadius
		{
			get { return _aftBracketRadius; }
			set { _aftBracketRadius = value; }
		}
		public double AftLengthOfWeld { get; set; }

		public double AftLengthOfTriangleSide { get; set; }
		
		public bool ToeScallop
		{
			get { return _toeScallop; }
			set { _toeScallop = value; }
		}
		public bool SingleSkin { get; set; }
		public StiffenerEndConnection()
		{
			// ConventionalHeel starts true, but IsEmpty never reads it, so a freshly constructed
			// instance still reports empty.
			ConventionalHeel = true;
		}
		public bool ConventionalHeel { get; set; }

		public bool SoftHeel
		{
			get { return _softHeel; }
			set { _softHeel = value; }
		}

		public bool TightCollar { get; set; }

		public bool WeldedToStiffenerFlange { get; set; }

		public bool WeldedToStiffenerWeb { get; set; }

		/// <summary>
		/// Builds the label by appending segments with no separators in a fixed order: base, soft
		/// toe, aft bracket, forward bracket, SoftHeel, then ToeScallop. The soft toe segment
		/// depends on its radius, while the bracket segments depend on their lengths. For example,
		/// with Top 0, Bottom 150, SoftToeLength 50, SoftToeRadius 20 and SoftHeel true, the label
		/// is "Web:150SoftToe50/20SoftHeel". Numbers are formatted with the current culture.
		/// </summary>
		public string EndConnectionType
		{
			get
			{
				string result;
				// A positive top height selects the three-value "TrBr" form. Otherwise only the
				// bottom height appears, and SupportedStiffenerHeight is left out.
				if (SupportedStiffenerHeightTop > 0)
				{
					result = $"TrBr:{_supportedStiffenerHeightBottom}/{_supportedStiffenerHeightTop}/{_supportedStiffenerHeight}";
				}
				else
				{
					result = $"Web:{_supportedStiffenerHeightBottom}";
				}

				if (SoftToeRadius > 0)
				{
					result = $"{result}SoftToe{_softToeLength}/{_softToeRadius}";
				}

				if (AftBracketLength > 0)
				{
					result = $"{result}AftBr{_aftBracketLength}/{_aftBracketRadius}";
				}

				if (FwdBracketLength > 0)
				{
					result = $"{result}FwdBr{_fwdBracketLength}/{_fwdBracketRadius}";
				}

				if (_softHeel)
				{
					result += "SoftHeel";
				}

				if (_toeScallop)
				{
					result += "ToeScallop";
				}

				return result;
			}
		}
		/// <summary>
		/// Returns true only when no numeric dimension is greater than zero, so zero, negative or
		/// NaN values all count as empty, and ToeScallop, SoftHeel and TightCollar are all false.
		/// EndConnectionFlipped, SingleSkin, ConventionalHeel and the two welded flags do not
		/// affect the result.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				if (SupportedStiffenerHeightBottom > 0) return false;
				if (SupportedStiffenerHeightTop > 0) return false;
				if (SupportedStiffenerHeight > 0) return false;
				if (SoftToeLength > 0) return false;
				if (SoftToeRadius > 0) return false;
				if (FwdBracketLength > 0) return false;
				if (FwdBracketRadius > 0) return false;
				if (FwdLengthOfWeld > 0) return false;
				if (FwdLengthOfTriangleSide > 0) return false;
				if (AftBracketLength > 0) return false;
				if (AftBracketRadius > 0) return false;
				if (AftLengthOfWeld > 0) return false;
				if (AftLengthOfTriangleSide > 0) return false;
				if (ToeScallop) return false;
				if (SoftHeel) return false;
				if (TightCollar) return false;
				return true;
			}
		}
	}
}
