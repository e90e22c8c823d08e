/*
 * Stores the gap and sag results at one point of the shaft line for charting. Each record also
 * holds the diameters of the aft and forward flanges, the position, the left and right slopes, an
 * id, a shift and a note type. The constructor fixes every value except the operating condition,
 * which is assigned afterwards through its setter.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model {
    public class GapSagResultChart {

        private readonly double _gap;
        private readonly double _sag;
        private readonly double _doAftFlange;
        private readonly double _doFwdFlange;
        private readonly double _position;
        private readonly String _description;
        private readonly int _id;
        /// <summary>
        /// Defaults to 0 when the caller omits it.
        /// </summary>
        private readonly double _shift;
        /// <summary>
        /// False unless the caller passes true, which marks the entry as a shrink fit rather than a
        /// flange pair.
        /// </summary>
        private readonly bool _isShrinkFit;
        private readonly double _slopeRight;
        private readonly double _slopeLeft;
        /// <summary>
        /// Defaults to GapSagNoteType.None.
        /// </summary>
        private readonly GapSagNoteType _gapSageNote;
        /// <summary>
        /// slopeLeft comes before slopeRight in the parameter list. All these doubles are
        /// positional, so a wrong order still compiles.
        /// </summary>
        public GapSagResultChart(double gap, double sag, double doAftFlange, double doFwdFlange,
            double position,
            string description, int id, double slopeLeft, double slopeRight, double shift = 0, bool isShrinkFit = false,
            GapSagNoteType note = GapSagNoteType.None
        ) {
            _gap = gap;
            _sag = sag;
            _doAftFlange = doAftFlange;
            _doFwdFlange = doFwdFlange;
            _position = position;
            _description = description;
            _id = id;
            _shift = shift;
            _isShrinkFit = isShrinkFit;
            _slopeRight = slopeRight;
            _slopeLeft = slopeLeft;
            _gapSageNote = note;
        }

        public double Gap {
            get { return _gap; }
        }

        public double Sag {
            get { return _sag; }
        }

        public double SlopeRight {
            get { return _slopeRight; }
        }

        public double SlopeLeft {
            get { return _slopeLeft; }
        }

        public double DoAftFlange {
            get { return _doAftFlange; }
        }

        public double DoFwdFlange {
            get { return _doFwdFlange; }
        }

        public string Description {
            get { return _description; }
        }

        public int Id {
            get { return _id; }
        }

        public double Position {
            get { return _position; }
        }

        public double Shift {
            get { return _shift; }
        }

        public bool IsShrinkFit {
            get { return _isShrinkFit; }
        }

        public GapSagNoteType GapSageNote {
            get { return _gapSageNote; }
        }

        /// <summary>
        /// Not set by the constructor, so it stays null until the caller assigns it.
        /// </summary>
        public OperatingCondition OperatingCondition { get; set; }
    }
}
