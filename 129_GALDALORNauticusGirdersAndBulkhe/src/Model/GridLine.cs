/*
 * Models a grid line whose length value can vary along the ship's X coordinate, stored as a list
 * of intervals ordered by X position. Callers build that list through SetFirstInterval or
 * AddXPositionSorted. AddXPositionSorted keeps the entries sorted by X and orders entries that
 * share an X by their fore/aft side. GetValue then reads the list to return an exact, boundary or
 * linearly interpolated Length for a given x. The unit helpers, Label, AxisValue and Equals all go
 * through GetValue, most of them at x = 0. The operator overloads do not compute numbers; they
 * wrap their operands in addition, subtraction, multiplication, division and comparison objects.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;
using QuantityTypes;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model
{
    /// <summary>
    /// XmlInclude lets XmlSerializer recognise the listed derived types when it serializes members
    /// declared with the base type.
    /// </summary>
    [XmlInclude(typeof(GridLineInterval))]
    [XmlInclude(typeof(GridLineY))]
    [XmlInclude(typeof(GridLineZ))]
    public abstract class GridLine : Concept, IAxisElement, IGridLineConcept
    {
        /// <summary>
        /// Backing list for ValuesAtX; it stays null until the property is first read, and GetValue
        /// reads this field directly, so GetValue never creates it.
        /// </summary>
        private RelationalList<GridLineInterval> _valuesAtX;

        public abstract AxisType AxisType { get; }
        public abstract bool IsY();
        public abstract bool IsZ();


        [XmlIgnore]
        public RelationalList<GridLineInterval> ValuesAtX
        {
            get
            {
                if (_valuesAtX == null)
                {
                    // Created on first access, so reading ValuesAtX on a new instance gives an
                    // empty list rather than null.
                    _valuesAtX = new RelationalList<GridLineInterval>(this, "ValuesAtX", true);
                }
                return _valuesAtX;
            }
        }

        /// <summary>
        /// The as cast yields null when the parent is missing or is not a YZGrid.
        /// </summary>
        public YZGrid ParentGrid => this.GetParent() as YZGrid;

        /// <summary>
        /// Required default Constructor
        /// </summary>
        protected GridLine()
        {
        }

        protected GridLine(CompositeConcept parent, string name) : base(parent, name)
        {
            // ScriptableName is the source for Label, GetLabel and GetScriptExpression.
            ScriptableName = name;
        }


        public double GetValueInMeter(double x)
        {
            return GetValue(x).ConvertTo(Length.Metre);
        }

        public double GetValueInMillimeter(double x)
        {
            return GetValue(x).ConvertTo(Length.Millimetre);
        }

        /// <summary>The value at X = 0 (as AxisValue), in metres and in millimetres.</summary>
        public double GetValueInMeter() => GetValueInMeter(0);

        public double GetValueInMillimeter() => GetValueInMillimeter(0);

        public Length GetValue(double x)
        {
            return this.GetValue(x, FwdAndAftDirections.FwdAndAft);
        }




        public string GetLabel()
        {
            return Label;
        }



        /// <summary>
        /// The checks run in a fixed order: empty list, single interval, first interval, last
        /// interval, then each adjacent pair. The first check that holds wins, and default(Length)
        /// is returned when none does. An x that lies on the first or last interval therefore never
        /// reaches interpolation.
        /// </summary>
        public Length GetValue(double x, FwdAndAftDirections fwdAndAft)
        {
            if (_valuesAtX == null || _valuesAtX.Count <= 0)
            {
                // no grid line 
                return default(Length);
            }

            if (_valuesAtX.Count == 1)
            {
                // this grid line has only one interval, 
                // which can be used to interpolate any position on the ship x(X-Coordinate)
                if (_valuesAtX[0].IsOnInterval(x, fwdAndAft))
                {
                    return _valuesAtX[0].Value.Value;
                }

                return default(Length);
            }

            // first interval has smaller than or equals x, it is minimal x in this list
            if (_valuesAtX[0].IsLessThanOrEqual(x, fwdAndAft) && _valuesAtX[0].IsOnInterval(x, fwdAndAft))
            {
                return _valuesAtX[0].Value.Value;
            }

            // last interval has larger than or equals x, it is maximal x in this list
            GridLineInterval lastValueInterval = _valuesAtX[_valuesAtX.Count - 1];
            if (lastValueInterval.IsGreaterThanOrEqual(x, fwdAndAft) && lastValueInterval.IsOnInterval(x, fwdAndAft))
            {
                return _valuesAtX[_valuesAtX.Count - 1].Value.Value;
            }

            // given x is inside [first,...,last], use linear interpolation to calculate
            for (int i = 0; i < _valuesAtX.Count - 1; ++i)
            {
                GridLineInterval leftPos = _valuesAtX[i];
                GridLineInterval rightPos = _valuesAtX[i + 1];
                // Interpolation is used only when both side tests hold strictly for x; exact hits
                // on either end of the pair are caught by the Equals checks that follow.
                if (leftPos.IsGreaterThan(x, fwdAndAft) && rightPos.IsLessThan(x, fwdAndAft))
                {
                    return GetInterpolatedValue(x, leftPos, rightPos);
                }

                if (leftPos.Equals(x, fwdAndAft))
                {
                    return leftPos.Value.Value;
                }

                if (rightPos.Equals(x, fwdAndAft))
                {
                    return rightPos.Value.Value;
                }
            }

            // no match happened, then return zero
            return default(Length);
        }

        /// <summary>
        /// When the left entry is Aft or the right entry is Fwd, the neighbouring value is returned
        /// unchanged instead of being blended.
        /// </summary>
        private static Length GetInterpolatedValue(double xInMeter, GridLineInterval interval1,
            GridLineInterval interval2)
        {
            // if on same position, return the value of "after girder" 
            if (interval1.FwdAndAft == FwdAndAftDirections.Aft)
            {
                return interval2.Value.Value;
            }

            // if on same position, return the value of "before girder" 
            if (interval2.FwdAndAft == FwdAndAftDirections.Fwd)
            {
                return interval1.Value.Value;
            }

            Length v1 = interval1.Value.Value;
            Length v2 = interval2.Value.Value;

            // Worked example: left at 10 m with value 2 m, right at 20 m with value 4 m, and x =
            // 15. That gives dx = 10 and xdx1 = 5, so the result is 2 m + 0.5 × (4 m − 2 m) = 3 m.
            // Both distances are absolute, so the blend matches the line only when x lies between
            // the two positions.
            double dx = Math.Abs(interval1.XPos.ValueInMeter - interval2.XPos.ValueInMeter);
            double xdx1 = Math.Abs(xInMeter - interval1.XPos.ValueInMeter);


            return v1 + (xdx1 / dx * (v2 - v1));
        }

        public string GetExpression(double x)
        {
            // The x argument is not used; the expression comes from the first interval. "0m" is
            // returned when the list is null or empty or the expression is null.
            return ((ParameterWithScriptingExpression)_valuesAtX?.FirstOrDefault()?.Value)?.Expression ?? "0m";
        }

        public string GetScriptExpression()
        {
            return this.ScriptableName;
        }

        public void SetFirstInterval(LengthParameter xPos, FwdAndAftDirections fAndA, string val)
        {
            // Clearing first makes the new interval the only one, so all earlier values are
            // discarded.
            ValuesAtX.Clear();
            ValuesAtX.Add(new GridLineInterval{ XPos = xPos, FwdAndAft = fAndA, Value = new LengthParameter(val) });
        }


        public GridLineInterval AddXPositionSorted(string x, string val, FwdAndAftDirections fAndA)
        {
            GridLineInterval pos = new GridLineInterval() { XPos = new LengthParameter(x), Value = new LengthParameter(val), FwdAndAft = fAndA };
            // Returns null without changing the list when an entry already sits at this X with an
            // overlapping fore/aft side, so callers must handle a null result.
            if (ValuesAtX.Any(p => p.XEqualsAndFwdAftOverlapping(pos)))
                return null;
            // The first and last comparisons put a new minimum or maximum at the ends without
            // scanning the list.
            if (ValuesAtX.Count == 0)
                ValuesAtX.Add(pos);
            else if (ValuesAtX[0].XPos > pos.XPos)
                ValuesAtX.Insert(0, pos);
            else if (ValuesAtX[ValuesAtX.Count - 1].XPos < pos.XPos)
                ValuesAtX.Add(pos);
            else // exactly: xList.Count>1 && xList[0].X < x < xList[n-1].X
            {
                // The search starts at index 0 so that an X equal to the first interval's X is
                // placed by side; the branches above already handled an X below or above the list.
                for (int i = 0; i < ValuesAtX.Count; ++i)
                {
                    // Positions within 0.00001 m count as the same X. A new entry goes after an
                    // existing Aft entry and before any other entry, which keeps the fore/aft
                    // order at one X that GetValue and its interpolation rely on.
                    if (Math.Abs(ValuesAtX[i].XPos.ValueInMeter - pos.XPos.ValueInMeter) < 0.00001)
                    {
                        // same X-position
                        if (ValuesAtX[i].FwdAndAft == FwdAndAftDirections.Aft)
                        {
                            ValuesAtX.Insert(i + 1, pos);
                        }
                        else
                        {
                            ValuesAtX.Insert(i, pos);
                        }
                        break;
                    }
                    else if (ValuesAtX[i].XPos > pos.XPos)
                    {
                        // The first entry with a strictly larger X marks the insertion point,
                        // which keeps the list in ascending order.
                        ValuesAtX.Insert(i, pos);
                        break;
                    }
                }
            }

            return pos;
        }


        public bool Equals(GridLine otherLine)
        {
            // Compares only the values at x = 0, with a tolerance of 1e-7 m, so lines that differ
            // elsewhere along X still count as equal. This overload takes a GridLine and is
            // separate from object.Equals.
            return Math.Abs(this.GetValueInMeter(0) - otherLine.GetValueInMeter(0)) < 0.0000001;
        }

        public string Label => ScriptableName;
        /// <summary>
        /// AxisValue is in millimetres at x = 0, whereas Equals works in metres.
        /// </summary>
        public double AxisValue => GetValueInMillimeter(0);

        public bool IsX()
        {
            // This type always reports that it is not an X axis element.
            return false;
        }

        public static GridLineAddition operator +(GridLine lp1, GridLine lp2)
        {
            // Each arithmetic operator returns an expression object holding its operands rather
            // than a computed Length.
            return new GridLineAddition(lp1, lp2);
        }

        public static GridLineAddition operator +(GridLine lp1, LengthParameter term)
        {
            return new GridLineAddition(lp1, term);
        }

        public static GridLineAddition operator +(LengthParameter term, GridLine lp2)
        {
            return new GridLineAddition(term, lp2);
        }

        public static GridLineAddition operator +(GridLine lp1, Length term)
        {
            return new GridLineAddition(lp1, term);
        }

        public static GridLineAddition operator +(Length term, GridLine lp2)
        {
            return new GridLineAddition(term, lp2);
        }

        public static GridLineSubtraction operator -(GridLine lp1, GridLine lp2)
        {
            return new GridLineSubtraction(lp1, lp2);
        }

        public static GridLineSubtraction operator -(GridLine lp1, LengthParameter term)
        {
            return new GridLineSubtraction(lp1, term);
        }
        public static GridLineSubtraction operator -(LengthParameter term, GridLine lp2)
        {
            return new GridLineSubtraction(term, lp2);
        }

        public static GridLineSubtraction operator -(GridLine lp1, Length term)
        {
            return new GridLineSubtraction(lp1, term);
        }

        public static GridLineSubtraction operator -(Length term, GridLine lp2)
        {
            return new GridLineSubtraction(term, lp2);
        }
        public static GridLineMultiplication operator *(double factor, GridLine lp1)
        {
            return new GridLineMultiplication(factor, lp1);
        }

        public static GridLineMultiplication operator *(GridLine lp1, double factor)
        {
            return new GridLineMultiplication(lp1, factor);
        }

        public static GridLineDivision operator /(GridLine lp1, double divisor)
        {
            return new GridLineDivision(lp1, divisor);
        }

        //for greater than comparisons
        public static GridLineComparison operator >(GridLine lp1, GridLine lp2)
        {
            return new GridLineGreaterThan(lp1, lp2);
        }

        public static GridLineComparison operator >(GridLine lp1, Length d2)
        {
            return new GridLineGreaterThan(lp1, d2);
        }

        public static GridLineComparison operator >(Length d1, GridLine lp2)
        {
            // Length > line is built as GridLineLessThan with the grid line as the first operand,
            // so the comparison keeps its meaning with the operands swapped.
            return new GridLineLessThan(lp2, d1);
        }

        //for less than comparisons
        public static GridLineComparison operator <(GridLine lp1, GridLine lp2)
        {
            // Line < line is built as GridLineGreaterThan with the operands swapped, and Length <
            // line below is built the same way.
            return new GridLineGreaterThan(lp2, lp1);
        }

        public static GridLineComparison operator <(GridLine lp1, Length d2)
        {
            return new GridLineLessThan(lp1, d2);
        }

        public static GridLineComparison operator <(Length d1, GridLine lp2)
        {
            return new GridLineGreaterThan(lp2, d1);
        }
    }
}
