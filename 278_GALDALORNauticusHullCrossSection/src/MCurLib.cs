/*
 * Does plane geometry in the Y-Z plane for curves made of straight and circular segments. It
 * builds arcs from points, tangents and radii, tests whether a point lies on a segment, intersects
 * segments with axis-parallel lines and with each other, and measures or steps distances along a
 * segmented curve. A segment counts as straight whenever its Radius equals 0; an arc carries a
 * Centre, a RotationDirection and a SectorAngle swept from StartNode to EndNode in that direction.
 * vectorAng, the counter-clockwise angle about a vertex, is the basis of the angle work, and
 * curSegChk is the shared on-segment test. The builders write into a caller's segment and return
 * integer codes, curLinkage chains them along a point list, and the curve searches walk the
 * segment list in order, using curLen to turn hit points into distances from the curve start.
 */
using System;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public static class MCurLib
    {
        /// <summary>
        /// Returns the travel direction at p, in radians in [0, 2π) counted counter-clockwise from
        /// the +Y axis: the chord direction for a straight segment, or the tangent for an arc,
        /// found by turning the radius-vector angle a quarter turn toward the rotation.
        /// arcTolerance is passed on to curSegChk; when p is not on the segment the result is 0,
        /// the same value as a direction along +Y.
        /// </summary>
        public static double cirAngle(MSegment arc, MPoint p, double arcTolerance = 1E-05)
        {
            double angle = 0.0;
            var arcCalc = new MPoint();

            if (curSegChk(arc, p, arcTolerance))
            {

                if (MUtil.same_val(arc.Radius, 0.0))
                {
                    // A reference point 1000 units along +Y from the start node makes vectorAng
                    // measure the chord's angle from the +Y axis; only the direction of this
                    // offset matters, not its length.
                    arcCalc.Y = arc.StartNode.Y + 1000.0;
                    arcCalc.Z = arc.StartNode.Z;
                    angle = vectorAng(arcCalc, arc.StartNode, arc.EndNode);
                }
                else
                {
                    arcCalc.Y = arc.Centre.Y + 1000.0;
                    arcCalc.Z = arc.Centre.Z;
                    // cos_a holds the angle of the radius vector centre→p from +Y in radians, not
                    // a cosine.
                    double cos_a = vectorAng(arcCalc, arc.Centre, p);
                    // The tangent is perpendicular to the radius: with centre (0,0) and p = (1,0)
                    // the radius angle is 0, so a counter-clockwise arc heads along π/2 (+Z) and a
                    // clockwise one along -π/2, which the wrap below turns into 3π/2.
                    if (arc.RotationDirection == MEnumRotationDirection.Clockwise)
                    {
                        angle = cos_a - MConst.PI * 0.5;
                    }
                    else
                    {
                        angle = cos_a + MConst.PI * 0.5;
                    }

                    // compare works with a tolerance, so an angle just below 2π can count as a
                    // full turn; Math.Max stops the subtraction from leaving a tiny negative
                    // value.
                    if (MUtil.compare(angle, ">=", MConst.TWOPI))
                    {
                        angle = Math.Max(angle - MConst.TWOPI, 0.0);
                    }

                    // Only the clockwise case can get here, when the radius angle is below π/2;
                    // adding 2π keeps the result in [0, 2π).
                    if (angle < 0.0)
                    {
                        angle += MConst.TWOPI;
                    }
                }
            }

            return angle;
        }

        /// <summary>
        /// Angle of the radius vector from the centre to p, counter-clockwise from +Y in [0, 2π),
        /// when curSegChk accepts p with a fixed tolerance of 1E-05; otherwise 0.
        /// </summary>
        public static double cirRadiusVector(MSegment arc, MPoint p)
        {
            var pHelp = new MPoint();
            double cos_a = 0.0;

            var tolerance = 1E-05;

            if (curSegChk(arc, p, tolerance))
            {
                pHelp.Y = arc.Centre.Y + 1000.0;
                pHelp.Z = arc.Centre.Z;
                cos_a = vectorAng(pHelp, arc.Centre, p);
            }
            return cos_a;
        }

        /// <summary>
        /// Fits an arc from p2 to p3 that continues the line p1→p2 and runs into the line p3→p4.
        /// The segment is first reset to a straight p2→p3 piece, and that is what remains when a
        /// line is degenerate (1 for p1≈p2, 2 for p3≈p4) or the two directions are almost parallel.
        /// Otherwise 0 is returned, unless the centre equations are singular and the work is handed
        /// to cir2PTan, whose code is returned instead.
        /// </summary>
        public static int cir2Lines(MPoint p1, MPoint p2, MPoint p3, MPoint p4, ref MSegment arc)
        {
            int cv = 0;
            double cos_fi;
            double length1;
            double length2;

            arc.StartNode.Y = p2.Y;
            arc.StartNode.Z = p2.Z;
            arc.EndNode.Y = p3.Y;
            arc.EndNode.Z = p3.Z;
            arc.Centre.Y = 0.0;
            arc.Centre.Z = 0.0;
            arc.Radius = 0.0;
            arc.RotationDirection = MEnumRotationDirection.NoRotation;
            arc.SectorAngle = 0.0;
            // The leg lengths serve both the degeneracy checks and the conversion of the leg
            // vectors into unit directions for the cosine and the centre equations.
            length1 = Math.Sqrt((p2.Y - p1.Y) * (p2.Y - p1.Y) + (p2.Z - p1.Z) * (p2.Z - p1.Z));
            length2 = Math.Sqrt((p4.Y - p3.Y) * (p4.Y - p3.Y) + (p4.Z - p3.Z) * (p4.Z - p3.Z));
            if (length1 < MConst.TOLERANCE)
            {
                cv = 1;
            }
            else if (length2 < MConst.TOLERANCE)
            {
                cv = 2;
            }

            if (cv == 0)
            {
                // Cosine of the angle between the two line directions: the dot product of the leg
                // vectors over the product of their lengths.
                cos_fi = ((p2.Y - p1.Y) * (p4.Y - p3.Y) + (p2.Z - p1.Z) * (p4.Z - p3.Z)) / (length1 * length2);
                // Almost opposite directions mean a U-turn, so the arc is taken as a half circle
                // on the chord p2-p3, centred at its midpoint: p2 = (0,0) and p3 = (4,0) give
                // centre (2,0) and radius 2.
                if (cos_fi < -0.99999)
                {
                    arc.Centre.Y = 0.5 * (p2.Y + p3.Y);
                    arc.Centre.Z = 0.5 * (p2.Z + p3.Z);
                    arc.Radius = Math.Sqrt((arc.Centre.Y - p2.Y) * (arc.Centre.Y - p2.Y) + (arc.Centre.Z - p2.Z) * (arc.Centre.Z - p2.Z));
                    // The sign of the cross product of the incoming direction p2-p1 with the
                    // vector p2→centre tells the side: a centre to the left of travel means a
                    // counter-clockwise turn; anything else, zero included, is taken as clockwise.
                    if ((p2.Y - p1.Y) * (arc.Centre.Z - p2.Z) > (arc.Centre.Y - p2.Y) * (p2.Z - p1.Z))
                    {
                        arc.RotationDirection = MEnumRotationDirection.CounterClockwise;
                    }
                    else
                    {
                        arc.RotationDirection = MEnumRotationDirection.Clockwise;
                    }
                    // The sector is measured from the arc start p2, and vectorAng gives the
                    // counter-clockwise angle. Clockwise arcs are flipped afterwards.
                    arc.SectorAngle = vectorAng(p2, arc.Centre, p3);
                }
                else if (!(cos_fi > 0.99999))
                {
                    // This branch runs unless the lines are almost parallel (cosine above
                    // 0.99999), a case that leaves the segment straight. The centre C comes from
                    // two linear equations: it lies on the perpendicular bisector of p2-p3
                    // (coefficients p3-p2, right side pa) and has equal signed distances to both
                    // lines, n1·(C-p2) = n2·(C-p3) with unit normals n1 and n2, which gives
                    // coefficients k and l and right side pb.
                    double k = (p3.Z - p4.Z) / length2 + (p2.Z - p1.Z) / length1;
                    double l = (p4.Y - p3.Y) / length2 - (p2.Y - p1.Y) / length1;
                    double pa = 0.5 * ((p3.Y + p2.Y) * (p3.Y - p2.Y) + (p3.Z + p2.Z) * (p3.Z - p2.Z));
                    double pb = (p3.Z * p4.Y - p3.Y * p4.Z) / length2 - (p2.Y * p1.Z - p2.Z * p1.Y) / length1;
                    // a_help is the determinant of that 2×2 system, and Cramer's rule gives the
                    // centre below.
                    double a_help = (p3.Y - p2.Y) * l - (p3.Z - p2.Z) * k;

                    // A near-zero determinant means the two conditions fix no single centre, so
                    // the arc is made tangent to the first line only and passed through p3 by
                    // cir2PTan.
                    if (Math.Abs(a_help) > 0.000000001)
                    {
                        arc.Centre.Y = (pa * l - pb * (p3.Z - p2.Z)) / a_help;
                        arc.Centre.Z = (pb * (p3.Y - p2.Y) - pa * k) / a_help;
                        // The radius is measured from p2.
                        arc.Radius = Math.Sqrt((arc.Centre.Y - p2.Y) * (arc.Centre.Y - p2.Y) + (arc.Centre.Z - p2.Z) * (arc.Centre.Z - p2.Z));
                        if ((p2.Y - p1.Y) * (arc.Centre.Z - p2.Z) > (arc.Centre.Y - p2.Y) * (p2.Z - p1.Z))
                        {
                            arc.RotationDirection = MEnumRotationDirection.CounterClockwise;
                        }
                        else
                        {
                            arc.RotationDirection = MEnumRotationDirection.Clockwise;
                        }
                        // Counter-clockwise sweep from p2 to p3; for clockwise arcs it is turned
                        // into the complement after this branch.
                        arc.SectorAngle = vectorAng(p2, arc.Centre, p3);
                    }
                    else
                    {
                        return cir2PTan(p1, p2, p3, 1, ref arc);
                    }
                }

                // A counter-clockwise sweep of π/2 becomes a clockwise sweep of 3π/2, since both
                // together make a full turn.
                if (arc.RotationDirection == MEnumRotationDirection.Clockwise)
                {
                    arc.SectorAngle = MConst.TWOPI - arc.SectorAngle;
                }
            }
            return cv;
        }

        /// <summary>
        /// Builds an arc of the given radius from p1 to p2, with the side of the centre chosen by
        /// rotDir. Missing nodes are created from the points; existing ones get new coordinates.
        /// Coincident points (1) or a chord longer than the diameter (2) leave a straight segment
        /// with radius 0; otherwise the result is 0.
        /// </summary>
        public static int cir2Points(MPoint p1, MPoint p2, double radius, MEnumRotationDirection rotDir, ref MSegment arc)
        {
            int cv = 0;
            double d, a;
            double aq;
            var form = MEnumForm.Circular;

            if (arc.StartNode == null)
            {
                arc.StartNode = new MNode(p1);
            }
            else
            {
                arc.StartNode.SetCoordinates(p1);
            }

            if (arc.EndNode == null)
            {
                arc.EndNode = new MNode(p2);
            }
            else
            {
                arc.EndNode.SetCoordinates(p2);
            }

            // d is the diameter; a longer chord cannot lie on a circle of this radius.
            d = 2.0 * radius;
            a = Math.Sqrt((p2.Y - p1.Y) * (p2.Y - p1.Y) + (p2.Z - p1.Z) * (p2.Z - p1.Z));
            if (a < MConst.TOLERANCE)
            {
                cv = 1;
                form = MEnumForm.Straight;
            }
            else if (a > d)
            {
                cv = 2;
                form = MEnumForm.Straight;
            }

            if (form == MEnumForm.Straight)
            {
                arc.Centre.Y = 0.0;
                arc.Centre.Z = 0.0;
                arc.Radius = 0.0;
                arc.RotationDirection = MEnumRotationDirection.NoRotation;
                arc.SectorAngle = 0.0;
            }
            else
            {
                // The half angle θ at the centre satisfies cos θ = (a/2)/radius = a/d, and the
                // centre sits (a/2)·tan θ from the chord midpoint along the chord turned a quarter
                // turn counter-clockwise, (p1.Z-p2.Z, p2.Y-p1.Y). Multiplying θ by (int)rotDir
                // uses the enum value as a sign and flips that side. Example: p1 = (0,0), p2 =
                // (2,0), radius √2, factor +1: acos(0.707) = π/4, tan = 1, centre (1,1).
                aq = Math.Tan(Math.Acos(a / d) * (int)rotDir);
                arc.Centre.Y = 0.5 * (p1.Y + p2.Y + (p1.Z - p2.Z) * aq);
                arc.Centre.Z = 0.5 * (p1.Z + p2.Z + (p2.Y - p1.Y) * aq);
                arc.Radius = radius;
                arc.RotationDirection = rotDir;
                // In that example the counter-clockwise sweep from p1 to p2 about (1,1) is π/2.
                arc.SectorAngle = vectorAng(p1, arc.Centre, p2);
                if (arc.RotationDirection == MEnumRotationDirection.Clockwise)
                {
                    arc.SectorAngle = MConst.TWOPI - arc.SectorAngle;
                }
            }
            return cv;
        }

        /// <summary>
        /// Builds an arc that is tangent at p2 to a line. With tanSide 1 the arc runs p2→p3 and
        /// continues the line p1→p2; with any other value it runs p1→p2 and leaves p2 heading along
        /// p2→p3. Codes: 1 for p1≈p2, 2 for p1≈p3, 4 for both, 3 for p2≈p3 alone, 5 for nearly
        /// collinear points. Each of these leaves a straight segment. A null arc returns 0, the
        /// same as success.
        /// </summary>
        public static int cir2PTan(MPoint p1, MPoint p2, MPoint p3, int tanSide, ref MSegment arc)
        {
            int cv = 0;

            if (arc == null)
            {
                return 0;
            }

            // Missing nodes are created from the chosen end points; existing node objects are
            // kept, and only their coordinates are set just below.
            if (arc.StartNode == null)
            {
                if (tanSide == 1)
                {
                    arc.StartNode = new MNode(p2);
                }
                else
                {
                    arc.StartNode = new MNode(p1);
                }
            }

            if (arc.EndNode == null)
            {
                if (tanSide == 1)
                {
                    arc.EndNode = new MNode(p3);
                }
                else
                {
                    arc.EndNode = new MNode(p2);
                }
            }

            if (tanSide == 1)
            {
                arc.StartNode.Y = p2.Y;
                arc.StartNode.Z = p2.Z;
                arc.EndNode.Y = p3.Y;
                arc.EndNode.Z = p3.Z;
            }
            else
            {
                arc.StartNode.Y = p1.Y;
                arc.StartNode.Z = p1.Z;
                arc.EndNode.Y = p2.Y;
                arc.EndNode.Z = p2.Z;
            }
            arc.Centre.Y = 0.0;
            arc.Centre.Z = 0.0;
            arc.Radius = 0.0;
            arc.RotationDirection = MEnumRotationDirection.NoRotation;
            arc.SectorAngle = 0.0;

            // Duplicates are checked first with MUtil.same_val's tolerance, before the
            // collinearity ratio, whose denominator is zero when p1 and p3 coincide.
            if (MUtil.same_val(p1.Y, p2.Y) && MUtil.same_val(p1.Z, p2.Z))
            {
                cv = 1;
            }
            if (MUtil.same_val(p1.Y, p3.Y) && MUtil.same_val(p1.Z, p3.Z))
            {
                cv = cv > 0 ? 4 : 2;
            }
            if ((MUtil.same_val(p2.Y, p3.Y) && MUtil.same_val(p2.Z, p3.Z)) && cv == 0)
            {
                cv = 3;
            }

            if (cv == 0)
            {
                // The cross product of p2-p1 and p3-p1 over |p3-p1|² is p2's distance from the
                // chord divided by the chord length. With p1 = (0,0) and p3 = (10,0), p2 =
                // (5,0.05) gives 0.5/100 = 0.005 and is kept, while p2 = (5,0.005) gives 0.0005
                // and counts as collinear.
                if (Math.Abs(((p2.Y - p1.Y) * (p1.Z - p3.Z) + (p2.Z - p1.Z) * (p3.Y - p1.Y)) / ((p3.Y - p1.Y) * (p3.Y - p1.Y) + (p3.Z - p1.Z) * (p3.Z - p1.Z))) < 0.001)
                {
                    cv = 5;
                }
            }

            if (cv == 0)
            {
                double cs, cu, ag;
                if (tanSide == 1)
                {
                    // Two conditions fix the centre C: C·(p2-p1) = p2·(p2-p1) puts it on the
                    // normal to the tangent line at p2, and C·(p3-p2) = ½(|p3|²-|p2|²) puts it on
                    // the perpendicular bisector of p2-p3. ag, the determinant, is the cross
                    // product of the two leg vectors and vanishes when they are parallel.
                    cs = p2.Y * (p2.Y - p1.Y) + p2.Z * (p2.Z - p1.Z);
                    cu = 0.5 * ((p3.Y + p2.Y) * (p3.Y - p2.Y) + (p3.Z + p2.Z) * (p3.Z - p2.Z));
                    ag = (p2.Y - p1.Y) * (p3.Z - p2.Z) - (p2.Z - p1.Z) * (p3.Y - p2.Y);
                    // With a near-zero determinant nothing is set: the segment stays straight, and
                    // the return value is still 0.
                    if (Math.Abs(ag) > 0.000000001)
                    {
                        arc.Centre.Y = (cs * (p3.Z - p2.Z) - cu * (p2.Z - p1.Z)) / ag;
                        arc.Centre.Z = (cu * (p2.Y - p1.Y) - cs * (p3.Y - p2.Y)) / ag;
                        arc.Radius = Math.Sqrt((arc.Centre.Y - p2.Y) * (arc.Centre.Y - p2.Y) + (arc.Centre.Z - p2.Z) * (arc.Centre.Z - p2.Z));
                        // A centre to the left of the tangent direction p2-p1 makes the arc turn
                        // counter-clockwise.
                        if ((p2.Y - p1.Y) * (arc.Centre.Z - p2.Z) - (arc.Centre.Y - p2.Y) * (p2.Z - p1.Z) > 0.0)
                        {
                            arc.RotationDirection = MEnumRotationDirection.CounterClockwise;
                        }
                        else
                        {
                            arc.RotationDirection = MEnumRotationDirection.Clockwise;
                        }
                        // vectorAng on the nodes gives the counter-clockwise sweep from start to
                        // end; the clockwise complement is taken after both branches.
                        arc.SectorAngle = vectorAng(arc.StartNode, arc.Centre, arc.EndNode);
                    }
                }
                else
                {
                    // Mirror of the tanSide 1 system: the centre lies on the normal to p2→p3 at p2
                    // and on the perpendicular bisector of p1-p2, and the turn is judged against
                    // the outgoing direction p3-p2.
                    cs = p2.Y * (p3.Y - p2.Y) + p2.Z * (p3.Z - p2.Z);
                    cu = 0.5 * ((p2.Y + p1.Y) * (p2.Y - p1.Y) + (p2.Z + p1.Z) * (p2.Z - p1.Z));
                    ag = (p3.Y - p2.Y) * (p2.Z - p1.Z) - (p3.Z - p2.Z) * (p2.Y - p1.Y);
                    if (Math.Abs(ag) > 0.000000001)
                    {
                        arc.Centre.Y = (cs * (p2.Z - p1.Z) - cu * (p3.Z - p2.Z)) / ag;
                        arc.Centre.Z = (cu * (p3.Y - p2.Y) - cs * (p2.Y - p1.Y)) / ag;
                        arc.Radius = Math.Sqrt((arc.Centre.Y - p2.Y) * (arc.Centre.Y - p2.Y) + (arc.Centre.Z - p2.Z) * (arc.Centre.Z - p2.Z));
                        if ((p3.Y - p2.Y) * (arc.Centre.Z - p2.Z) - (arc.Centre.Y - p2.Y) * (p3.Z - p2.Z) > 0.0)
                        {
                            arc.RotationDirection = MEnumRotationDirection.CounterClockwise;
                        }
                        else
                        {
                            arc.RotationDirection = MEnumRotationDirection.Clockwise;
                        }
                        arc.SectorAngle = vectorAng(arc.StartNode, arc.Centre, arc.EndNode);
                    }
                }

                if (arc.RotationDirection == MEnumRotationDirection.Clockwise)
                {
                    arc.SectorAngle = MConst.TWOPI - arc.SectorAngle;
                }
            }
            return cv;
        }

        /// <summary>
        /// Fits the circle through p1, p2 and p3 and stores the arc from p1 to p3 that passes p2.
        /// Nearly collinear points return 1 and a near-zero determinant returns 5, both leaving a
        /// straight p1→p3 segment; a null arc returns 0 unchanged. Example: (1,0), (0,1), (-1,0)
        /// give centre (0,0), radius 1, counter-clockwise, sector π.
        /// </summary>
        public static int cir3Points(MPoint p1, MPoint p2, MPoint p3, ref MSegment arc)
        {
            int cv = 0;

            if (arc == null)
            {
                return 0;
            }

            if (arc.StartNode == null)
            {
                arc.StartNode = new MNode(p1);
            }
            if (arc.EndNode == null)
            {
                arc.EndNode = new MNode(p3);
            }

            arc.StartNode.Y = p1.Y;
            arc.StartNode.Z = p1.Z;
            arc.EndNode.Y = p3.Y;
            arc.EndNode.Z = p3.Z;

            // As in cir2PTan, the cross product is divided by the squared chord length, so the
            // test is scale-free.
            if (Math.Abs(((p2.Y - p1.Y) * (p1.Z - p3.Z) + (p2.Z - p1.Z) * (p3.Y - p1.Y)) / ((p3.Y - p1.Y) * (p3.Y - p1.Y) + (p3.Z - p1.Z) * (p3.Z - p1.Z))) < 0.001)
            {
                arc.Centre.Y = 0.0;
                arc.Centre.Z = 0.0;
                arc.Radius = 0.0;
                arc.RotationDirection = MEnumRotationDirection.NoRotation;
                arc.SectorAngle = 0.0;
                cv = 1;
            }
            else
            {
                // ay is twice the cross product of p3-p2 and p1-p2, the determinant of the
                // circumcentre equations 2C·(p3-p2) = |p3|²-|p2|² and 2C·(p1-p2) = |p1|²-|p2|²,
                // whose right sides are pr1 and pr2. For (1,0), (0,1), (-1,0): ay = 4 and both
                // right sides are 0, so the centre is the origin.
                double ay = 2.0 * ((p3.Y - p2.Y) * (p1.Z - p2.Z) - (p1.Y - p2.Y) * (p3.Z - p2.Z));
                // This absolute test can still apply after the scale-free one has passed, because
                // ay grows with the square of the triangle's size and is small for points close
                // together.
                if (Math.Abs(ay) < MConst.TOLERANCE)
                {
                    arc.Centre.Y = 0.0;
                    arc.Centre.Z = 0.0;
                    arc.Radius = 0.0;
                    arc.RotationDirection = MEnumRotationDirection.NoRotation;
                    arc.SectorAngle = 0.0;
                    cv = 5;
                }
                else
                {
                    double pr1 = (p3.Y + p2.Y) * (p3.Y - p2.Y) + (p3.Z + p2.Z) * (p3.Z - p2.Z);
                    double pr2 = (p1.Y + p2.Y) * (p1.Y - p2.Y) + (p1.Z + p2.Z) * (p1.Z - p2.Z);
                    arc.Centre.Y = (pr1 * (p1.Z - p2.Z) - pr2 * (p3.Z - p2.Z)) / ay;
                    arc.Centre.Z = (pr2 * (p3.Y - p2.Y) - pr1 * (p1.Y - p2.Y)) / ay;
                    arc.Radius = Math.Sqrt((arc.Centre.Y - p1.Y) * (arc.Centre.Y - p1.Y) + (arc.Centre.Z - p1.Z) * (arc.Centre.Z - p1.Z));
                    // As in the other builders, a centre to the left of the first chord direction
                    // p2-p1 means counter-clockwise; in the example (-1)·(-1) = 1 > 0·1.
                    if ((p2.Y - p1.Y) * (arc.Centre.Z - p2.Z) > (arc.Centre.Y - p2.Y) * (p2.Z - p1.Z))
                    {
                        arc.RotationDirection = MEnumRotationDirection.CounterClockwise;
                    }
                    else
                    {
                        arc.RotationDirection = MEnumRotationDirection.Clockwise;
                    }
                    arc.SectorAngle = vectorAng(p1, arc.Centre, p3);
                    if (arc.RotationDirection == MEnumRotationDirection.Clockwise)
                    {
                        arc.SectorAngle = MConst.TWOPI - arc.SectorAngle;
                    }
                }
            }
            return cv;
        }

        /// <summary>
        /// Rounds the corner at p2 between legs p1→p2 and p2→p3 with a tangent arc of at most the
        /// requested radius, writing centre, tangent points, radius, direction and sector into arc,
        /// whose Centre and nodes must already exist. The radius is capped by the largest circle
        /// touching both legs within the shorter leg's length. The result is always 0; parallel
        /// legs set NoRotation and leave the other fields as they were.
        /// </summary>
        public static int cir2Vect(MPoint p1, MPoint p2, MPoint p3, double radius, ref MSegment arc)
        {
            int cv = 0;
            double direction, length1, length2, t;
            double b, d, l;

            // A positive cross product of the two leg vectors is a counter-clockwise turn;
            // direction carries that sign into the offset formulas below.
            if ((p2.Y - p1.Y) * (p3.Z - p2.Z) > (p3.Y - p2.Y) * (p2.Z - p1.Z))
            {
                direction = 1.0;
                arc.RotationDirection = MEnumRotationDirection.CounterClockwise;
            }
            else
            {
                direction = -1.0;
                arc.RotationDirection = MEnumRotationDirection.Clockwise;
            }

            length1 = Math.Sqrt((p2.Y - p1.Y) * (p2.Y - p1.Y) + (p2.Z - p1.Z) * (p2.Z - p1.Z));
            length2 = Math.Sqrt((p3.Y - p2.Y) * (p3.Y - p2.Y) + (p3.Z - p2.Z) * (p3.Z - p2.Z));

            double yCalc, zCalc, y1Calc, z1Calc;

            // Two points at the same distance from p2 are taken, one on each leg: the far end of
            // the shorter leg and the point that far along the longer one. A circle tangent to
            // both legs at these points is the largest whose tangent points still lie on the legs.
            if (length1 <= length2)
            {
                yCalc = p1.Y;
                zCalc = p1.Z;
                y1Calc = p2.Y + length1 / length2 * (p3.Y - p2.Y);
                z1Calc = p2.Z + length1 / length2 * (p3.Z - p2.Z);
            }
            else
            {
                y1Calc = p3.Y;
                z1Calc = p3.Z;
                yCalc = p2.Y + length2 / length1 * (p1.Y - p2.Y);
                zCalc = p2.Z + length2 / length1 * (p1.Z - p2.Z);
            }

            // Centre conditions for that circle: C·(Q1-p2) = Q1·(Q1-p2), the normal to the second
            // leg at Q1 (right side b), and C·(p2-Q0) = Q0·(p2-Q0), the normal to the first leg at
            // Q0 (right side d), with determinant l. Cramer's rule puts the centre's Y into
            // p1Zoffset and its Z into p1Yoffset.
            b = y1Calc * (y1Calc - p2.Y) - z1Calc * (p2.Z - z1Calc);
            d = yCalc * (p2.Y - yCalc) - zCalc * (zCalc - p2.Z);
            l = (y1Calc - p2.Y) * (p2.Z - zCalc) - (z1Calc - p2.Z) * (p2.Y - yCalc);

            double pr;
            if (Math.Abs(l) > MConst.TOLERANCE)
            {

                double p1Zoffset = (b * (p2.Z - zCalc) - d * (z1Calc - p2.Z)) / l;
                double p1Yoffset = (d * (y1Calc - p2.Y) - b * (p2.Y - yCalc)) / l;
                // pr is the distance from that centre to Q0. Example: p1 = (0,10), p2 = (0,0), p3
                // = (4,0) give Q0 = (0,4), Q1 = (4,0), b = 16, d = -16, l = -16, centre (4,4) and
                // pr = 4.
                pr = Math.Sqrt((p1Zoffset - yCalc) * (p1Zoffset - yCalc) + (p1Yoffset - zCalc) * (p1Yoffset - zCalc));
                // The fitting radius is rounded down to a whole unit and caps the request: in the
                // example a request of 6 gives 4 and a request of 3 stays 3.
                pr = Math.Min(Math.Floor(pr), radius);
            }
            else
            {
                // A tiny l means the two normals are parallel and no cap can be worked out, so the
                // requested radius is used as given.
                pr = radius;
            }

            // help1 and help2 are the right sides of the two leg lines moved sideways by pr toward
            // the turn (the pr·length·direction terms), and help is their determinant, zero for
            // parallel legs. Continuing the example with pr = 3: help1 = -12, help2 = -30, help =
            // -40, so the centre is (3,3).
            double help1 = p2.Y * p3.Z - p3.Y * p2.Z - pr * length2 * direction;
            double help2 = p1.Y * p2.Z - p2.Y * p1.Z - pr * length1 * direction;
            double help = (p3.Z - p2.Z) * (p1.Y - p2.Y) - (p2.Z - p1.Z) * (p2.Y - p3.Y);

            if (Math.Abs(help) < MConst.TOLERANCE)
            {
                arc.RotationDirection = MEnumRotationDirection.NoRotation;
                return cv;
            }

            arc.Centre.Y = (help1 * (p1.Y - p2.Y) - help2 * (p2.Y - p3.Y)) / help;
            arc.Centre.Z = (help2 * (p3.Z - p2.Z) - help1 * (p2.Z - p1.Z)) / help;
            // The tangent points are the centre moved back by pr along each leg's unit normal:
            // (0,3) on the first leg and (3,0) on the second in the example.
            arc.StartNode.Y = arc.Centre.Y - pr * direction * (p1.Z - p2.Z) / length1;
            arc.StartNode.Z = arc.Centre.Z - pr * direction * (p2.Y - p1.Y) / length1;
            arc.EndNode.Y = arc.Centre.Y - pr * direction * (p2.Z - p3.Z) / length2;
            arc.EndNode.Z = arc.Centre.Z - pr * direction * (p3.Y - p2.Y) / length2;
            // Acos of the normalised dot product gives the sweep up to π; in the example the
            // radius vectors (-3,0) and (0,-3) are perpendicular, so t = π/2.
            t = Math.Acos(((arc.StartNode.Y - arc.Centre.Y) * (arc.EndNode.Y - arc.Centre.Y) + (arc.StartNode.Z - arc.Centre.Z) * (arc.EndNode.Z - arc.Centre.Z)) / (pr * pr));
            // A cross product from start to end against the turn direction gives the reflex sweep.
            if (direction * ((arc.StartNode.Y - arc.Centre.Y) * (arc.EndNode.Z - arc.Centre.Z) - (arc.StartNode.Z - arc.Centre.Z) * (arc.EndNode.Y - arc.Centre.Y)) < 0.0)
            {
                t = MConst.TWOPI - t;
            }
            arc.SectorAngle = t;
            arc.Radius = pr;
            return cv;
        }

        /// <summary>
        /// Picks the rotation whose sweep from p1 to p2 about centre is at most a half turn: a
        /// counter-clockwise angle above π plus TOLERANCE means the short way is clockwise. With
        /// centre (0,0), p1 = (1,0) and p2 = (0,-1), vectorAng gives 3π/2, so the result is
        /// Clockwise; exactly π stays CounterClockwise.
        /// </summary>
        public static MEnumRotationDirection cirRotDir(MPoint p1, MPoint p2, MPoint centre)
        {
            MEnumRotationDirection cirDir;

            if (vectorAng(p1, centre, p2) > (MConst.PI + MConst.TOLERANCE))
            {
                cirDir = MEnumRotationDirection.Clockwise;
            }
            else
            {
                cirDir = MEnumRotationDirection.CounterClockwise;
            }
            return cirDir;
        }

        /// <summary>
        /// Intersects one segment with the axis-parallel line Z = yz (Horizontal) or, for any other
        /// lineDir, Y = yz. CIRX1 gives one hit in pNew1; CIRX2A/B give two, with the one reached
        /// first from the start in pNew1; CIRX0A/B mean no hit. Straight hits are written into the
        /// caller's pNew1 object, while arc hits replace the references in pNew1 and pNew2.
        /// </summary>
        public static MEnumIntersect cirxLine(MSegment arc, MEnumLineDirection lineDir, double yz, ref MPoint pNew1, ref MPoint pNew2)
        {
            MEnumIntersect cv = MEnumIntersect.Undefined;
            double low, high;
            double r = arc.Radius;
            double x, alpha, alpha1, alpha2;
            var pNew = new MPoint();
            var pNew0 = new MPoint();

            if (lineDir == MEnumLineDirection.Horizontal)
            {
                if (MUtil.same_val(r, 0.0))
                {
                    low = Math.Min(arc.StartNode.Z, arc.EndNode.Z);
                    high = Math.Max(arc.StartNode.Z, arc.EndNode.Z);
                    // low != high skips a segment lying flat along the line; if yz equals its
                    // level the result is CIRX0B, because yz is not below low. Otherwise the hit
                    // is interpolated in Z: start (0,0), end (4,2) and yz = 1 give Y = 0 + 4/2·1 =
                    // 2.
                    if (yz >= low && yz <= high && low != high)
                    {
                        pNew1.Y = arc.StartNode.Y + (arc.EndNode.Y - arc.StartNode.Y) / (arc.EndNode.Z - arc.StartNode.Z) * (yz - arc.StartNode.Z);
                        pNew1.Z = yz;
                        cv = MEnumIntersect.CIRX1;
                    }
                    else if (yz < low)
                    {
                        cv = MEnumIntersect.CIRX0A;
                    }
                    else
                    {
                        cv = MEnumIntersect.CIRX0B;
                    }
                }
                else
                {
                    low = arc.Centre.Z - arc.Radius;
                    high = arc.Centre.Z + arc.Radius;
                    if (yz >= low && yz <= high)
                    {
                        // x is half the chord that the line cuts from the full circle; Math.Abs
                        // keeps a tangent line, where rounding can make the difference slightly
                        // negative, from giving NaN. The two candidates lie at centre.Y ± x.
                        x = Math.Sqrt(Math.Abs(r * r - (arc.Centre.Z - yz) * (arc.Centre.Z - yz)));
                        pNew.Y = arc.Centre.Y + x;
                        pNew.Z = yz;
                        pNew0.Y = arc.Centre.Y - x;
                        pNew0.Z = yz;
                        // All three angles are sweeps from the start node in the arc's own
                        // direction; vectorAng is counter-clockwise, so for clockwise arcs each
                        // becomes 2π minus itself. A candidate lies on the arc when its sweep does
                        // not exceed the full sector alpha2.
                        alpha2 = vectorAng(arc.StartNode, arc.Centre, arc.EndNode);
                        alpha = vectorAng(arc.StartNode, arc.Centre, pNew);
                        alpha1 = vectorAng(arc.StartNode, arc.Centre, pNew0);
                        if (arc.RotationDirection == MEnumRotationDirection.Clockwise)
                        {
                            alpha2 = MConst.TWOPI - alpha2;
                            alpha = MConst.TWOPI - alpha;
                            alpha1 = MConst.TWOPI - alpha1;
                        }

                        // After the swap alpha and pNew belong to the candidate reached first
                        // along the arc, and alpha1 and pNew0 to the later one; if the later one
                        // is on the arc, both are.
                        if (alpha1 <= alpha)
                        {
                            var pHelp = pNew;
                            pNew = pNew0;
                            pNew0 = pHelp;
                            var hHelp = alpha;
                            alpha = alpha1;
                            alpha1 = hHelp;
                        }

                        if (MUtil.compare(alpha1, "<=", alpha2))
                        {
                            pNew1 = pNew;
                            pNew2 = pNew0;
                            // Example: centre (0,0), radius 2, a counter-clockwise arc from (2,0)
                            // over the top to (-2,0) and yz = 1: x = √3, candidates (√3,1) at
                            // sweep π/6 and (-√3,1) at 5π/6, both within π. The start's Z of 0 is
                            // below 1, so the result is CIRX2B with pNew1 = (√3,1).
                            if (arc.StartNode.Z >= yz)
                            {
                                cv = MEnumIntersect.CIRX2A;
                            }
                            else
                            {
                                cv = MEnumIntersect.CIRX2B;
                            }
                        }
                        else if (MUtil.compare(alpha, "<=", alpha2))
                        {
                            pNew1 = pNew;
                            cv = MEnumIntersect.CIRX1;
                        }
                        else if (arc.StartNode.Z >= yz)
                        {
                            cv = MEnumIntersect.CIRX0A;
                        }
                        else
                        {
                            cv = MEnumIntersect.CIRX0B;
                        }
                    }
                    else if (yz < low)
                    {
                        cv = MEnumIntersect.CIRX0A;
                    }
                    else
                    {
                        cv = MEnumIntersect.CIRX0B;
                    }
                }
            }

            else if (MUtil.same_val(r, 0.0))
            {
                // Every lineDir other than Horizontal is handled here as the line Y = yz, with the
                // roles of Y and Z exchanged throughout.
                low = Math.Min(arc.StartNode.Y, arc.EndNode.Y);
                high = Math.Max(arc.StartNode.Y, arc.EndNode.Y);
                if (yz >= low && yz <= high && low != high)
                {
                    pNew1.Z = arc.StartNode.Z + (arc.EndNode.Z - arc.StartNode.Z) / (arc.EndNode.Y - arc.StartNode.Y) * (yz - arc.StartNode.Y);
                    pNew1.Y = yz;
                    cv = MEnumIntersect.CIRX1;
                }
                else if (yz < low)
                {
                    cv = MEnumIntersect.CIRX0A;
                }
                else
                {
                    cv = MEnumIntersect.CIRX0B;
                }
            }
            else
            {
                // Same band test and candidate ordering as the horizontal case, with candidates at
                // centre.Z ± x and the A/B side judged by the start node's Y.
                low = arc.Centre.Y - arc.Radius;
                high = arc.Centre.Y + arc.Radius;
                if (yz >= low && yz <= high)
                {
                    x = Math.Sqrt(Math.Abs(r * r - (arc.Centre.Y - yz) * (arc.Centre.Y - yz)));
                    pNew.Z = arc.Centre.Z + x;
                    pNew.Y = yz;
                    pNew0.Z = arc.Centre.Z - x;
                    pNew0.Y = yz;
                    alpha2 = vectorAng(arc.StartNode, arc.Centre, arc.EndNode);
                    alpha = vectorAng(arc.StartNode, arc.Centre, pNew);
                    alpha1 = vectorAng(arc.StartNode, arc.Centre, pNew0);
                    if (arc.RotationDirection == MEnumRotationDirection.Clockwise)
                    {
                        alpha2 = MConst.TWOPI - alpha2;
                        alpha = MConst.TWOPI - alpha;
                        alpha1 = MConst.TWOPI - alpha1;
                    }

                    if (alpha1 <= alpha)
                    {
                        var pHelp = pNew;
                        pNew = pNew0;
                        pNew0 = pHelp;
                        var helpfHelp = alpha;
                        alpha = alpha1;
                        alpha1 = helpfHelp;
                    }

                    if (MUtil.compare(alpha1, "<=", alpha2))
                    {
                        pNew1 = pNew;
                        pNew2 = pNew0;
                        if (arc.StartNode.Y >= yz)
                        {
                            cv = MEnumIntersect.CIRX2A;
                        }
                        else
                        {
                            cv = MEnumIntersect.CIRX2B;
                        }
                    }
                    else if (MUtil.compare(alpha, "<=", alpha2))
                    {
                        pNew1 = pNew;
                        cv = MEnumIntersect.CIRX1;
                    }
                    else if (arc.StartNode.Y >= yz)
                    {
                        cv = MEnumIntersect.CIRX0A;
                    }
                    else
                    {
                        cv = MEnumIntersect.CIRX0B;
                    }
                }
                else if (yz < low)
                {
                    cv = MEnumIntersect.CIRX0A;
                }
                else
                {
                    cv = MEnumIntersect.CIRX0B;
                }
            }

            return cv;
        }

        /// <summary>
        /// Travel direction (as from cirAngle) at p on the first segment that holds p. If no
        /// segment holds it with the default tolerances and a circular segment with positive radius
        /// was seen, every segment is tried again with an arc tolerance of 30. This loosens only
        /// the radial test for arcs; straight segments keep curSegChk's fixed 0.001 distance.
        /// Returns 0 when p is found nowhere.
        /// </summary>
        public static double curAngle(MSegmentedObject cLin, MPoint p)
        {
            double angle = 0.0;
            bool c = false;
            int i;
            var setRadius = false;

            // After break, i keeps the index of the matching segment, which the cirAngle call
            // below uses.
            for (i = 0; i < cLin.Segments.Count; i++)
            {
                var arc = cLin.Segments[i];
                c = curSegChk(arc, p);
                if (arc.Form == MEnumForm.Circular && (arc.Radius > 0))
                {
                    setRadius = true;
                }
                if (c) break;
            }
            if (!c && setRadius)
            {
                for (i = 0; i < cLin.Segments.Count; i++)
                {
                    c = curSegChk(cLin.Segments[i], p, 30.0);
                    if (c) break;
                }
            }
            if (c)
            {
                // cirAngle repeats the on-segment test, so it gets the 30-unit tolerance whenever
                // a circular segment with positive radius came at or before the match, even if the
                // match was made with the default tolerance.
                if (setRadius)
                {
                    angle = cirAngle(cLin.Segments[i], p, 30.0);
                }
                else
                {
                    angle = cirAngle(cLin.Segments[i], p);
                }
            }
            return angle;
        }

        /// <summary>
        /// Length along the curve between p1 and p2, taken as the absolute difference of their
        /// distances from the curve start, so the order of the points does not matter. Points are
        /// located with curSegChk at an arc tolerance of 1; a null point or one that is not found
        /// gives 0. Example: two straight segments of length 5, with p1 two units into the first
        /// and p2 three into the second, give 2 and 5+3 = 8, result 6.
        /// </summary>
        public static double curLen(MSegmentedObject cLin, MPoint p1, MPoint p2)
        {
            if (p1 == null || p2 == null)
            {
                return 0.0;
            }
            double length1 = 0.0;
            double length2 = 0.0;
            double length = 0.0;
            double size1;
            bool found1 = false;
            bool found2 = false;

            // length holds the summed lengths of the segments before seg, so a point found on seg
            // lies at length plus its offset within seg. The return comes before seg's own length
            // is added, which keeps two points on one segment correct.
            foreach (MSegment seg in cLin.Segments)
            {
                if (!found1)
                {
                    found1 = MCurLib.curSegChk(seg, p1, 1);
                    if (found1)
                    {
                        size1 = seg.GetCurveLengthTo(p1);
                        length1 = (length + size1);
                    }
                }

                if (!found2)
                {
                    found2 = curSegChk(seg, p2, 1);
                    if (found2)
                    {
                        size1 = seg.GetCurveLengthTo(p2);
                        length2 = (length + size1);
                    }
                }

                if (found1 && found2)
                {
                    return Math.Abs(length2 - length1);
                }

                double segmentLength;
                // A straight segment adds its chord and an arc adds radius × SectorAngle, so
                // SectorAngle must already hold the sweep in the arc's direction.
                if (MUtil.same_val(seg.Radius, 0.0))
                {
                    segmentLength = Math.Sqrt(Math.Pow(seg.EndNode.Y - seg.StartNode.Y, 2) + Math.Pow(seg.EndNode.Z - seg.StartNode.Z, 2));
                }
                else
                {
                    segmentLength = seg.Radius * seg.SectorAngle;
                }

                length = length + segmentLength;
            }

            return 0.0;
        }

        /// <summary>
        /// Distance from the segment start to point along the segment: the plain distance to the
        /// start node for a straight segment, or radius times the sweep from the start in the arc's
        /// direction. For a clockwise arc of radius 2 and a point a quarter turn clockwise from the
        /// start, vectorAng gives 3π/2, the complement is π/2 and the length is π.
        /// </summary>
        private static double GetCurveLengthTo(this MSegment segment, MPoint point)
        {
            if (MUtil.same_val(segment.Radius, 0.0)) // Straight segment
            {
                return Math.Sqrt(Math.Pow(point.Y - segment.StartNode.Y, 2) + Math.Pow(point.Z - segment.StartNode.Z, 2));
            }
            // The start point returns 0 directly; for a clockwise arc, a point within tolerance of
            // the start but not exactly on it would otherwise measure a sweep near 2π.
            if (MUtil.same_val(point.Y, segment.StartPoint.Y) && MUtil.same_val(point.Z, segment.StartPoint.Z))
            {
                return 0.0;
            }
            double angle = vectorAng(segment.StartNode, segment.Centre, point);
            // angle > TOLERANCE keeps a zero sweep at zero instead of turning it into a full turn.
            if (segment.RotationDirection == MEnumRotationDirection.Clockwise && angle > MConst.TOLERANCE)
            {
                angle = MConst.TWOPI - angle;
            }

            return angle * segment.Radius;
        }

        /// <summary>
        /// Turns the polyline pt[0..nPoints-1] into the nPoints-1 segments of cLin, which must
        /// already exist with nodes and centres. ri[i] controls segment i: -1 keeps it straight, 0
        /// derives an arc from its neighbours, and any other value is used as the radius with
        /// direction rotDir[i]. knP values of 1 at a segment's ends choose how a derived arc is
        /// built, and cirAdj turns a given radius into a fillet between the neighbouring legs.
        /// Returns 2 for fewer than two points, else 0.
        /// </summary>
        public static int curLinkage(bool cirAdj, int nPoints, MPoint[] pt, double[] ri, MEnumRotationDirection[] rotDir, int[] knP, MSegmentedObject cLin)
        {
            int cv = 0;
            int i, i1, i2;
            double length1, length2, length3, help, rk;
            var pi = new MPoint();
            var pip1 = new MPoint();
            var pip2 = new MPoint();
            var pim1 = new MPoint();
            var arc = new MSegment();
            int kn1, kn2;
            double rHelpPoints, rHelpPoints1;
            MEnumRotationDirection dirHelpPoints;
            var dirHelpPoints1 = MEnumRotationDirection.NoRotation;

            // Each segment starts as a straight piece between consecutive points, and branches
            // that build nothing leave it that way.
            for (i = 0; i <= nPoints - 2; i++)
            {
                segInit(cLin.Segments[i]);
                cLin.Segments[i].StartNode.Y = pt[i].Y;
                cLin.Segments[i].StartNode.Z = pt[i].Z;
                cLin.Segments[i].EndNode.Y = pt[i + 1].Y;
                cLin.Segments[i].EndNode.Z = pt[i + 1].Z;
            }

            // nPoints is clamped to 1..3, so case 3 handles every chain of three or more points.
            switch (Math.Min(Math.Max(nPoints, 1), 3))
            {
                case 1:
                    cv = 2;
                    break;
                case 2:
                    // A single segment has no neighbours to derive from, so only a radius above
                    // TOLERANCE makes it an arc; ri[0] of 0 or -1 leaves it straight.
                    if (ri[0] > MConst.TOLERANCE)
                    {
                        MSegment args = cLin.Segments[0];
                        cir2Points(pt[0], pt[1], ri[0], rotDir[0], ref args);
                    }

                    break;
                case 3:
                    // Segments are processed from first to last, and the later cases read the
                    // radius and direction already computed for segment i-1, so this order is
                    // required.
                    for (i = 0; i <= nPoints - 2; i++)
                    {
                        if (!MUtil.same_val(ri[i], -1.0))
                        {
                            // rHelpPoints and dirHelpPoints describe the previous segment as
                            // already computed; rHelpPoints1 and dirHelpPoints1 describe the next
                            // one from the input ri and rotDir; kn1 and kn2 are the knP values at
                            // this segment's start and end. The open ends of the chain count as
                            // radius 0 with kn 1.
                            if (i == 0)
                            {
                                rHelpPoints = 0.0;
                                rHelpPoints1 = ri[1];
                                kn1 = 1;
                                kn2 = knP[1];
                                dirHelpPoints = MEnumRotationDirection.NoRotation;
                                dirHelpPoints1 = rotDir[1];
                            }
                            else if (i == nPoints - 2)
                            {
                                rHelpPoints = cLin.Segments[i - 1].Radius;
                                rHelpPoints1 = 0.0;
                                kn1 = knP[i];
                                kn2 = 1;
                                dirHelpPoints = cLin.Segments[i - 1].RotationDirection;
                                dirHelpPoints1 = MEnumRotationDirection.NoRotation;
                            }
                            else
                            {
                                rHelpPoints = cLin.Segments[i - 1].Radius;
                                rHelpPoints1 = ri[i + 1];
                                kn1 = knP[i];
                                kn2 = knP[i + 1];
                                dirHelpPoints = cLin.Segments[i - 1].RotationDirection;
                                dirHelpPoints1 = rotDir[i + 1];
                            }

                            // The neighbour indices are clamped, so at the first segment pim1
                            // equals pi and at the last pip2 equals pip1.
                            i1 = Math.Max(i - 1, 0);
                            i2 = Math.Min(i + 2, nPoints - 1);
                            pim1.Y = pt[i1].Y;
                            pim1.Z = pt[i1].Z;
                            pi.Y = pt[i].Y;
                            pi.Z = pt[i].Z;
                            pip1.Y = pt[i + 1].Y;
                            pip1.Z = pt[i + 1].Z;
                            pip2.Y = pt[i2].Y;
                            pip2.Z = pt[i2].Z;
                            if (MUtil.same_val(ri[i], 0.0))
                            {
                                // With kn1 of 1 the derived arc does not use the previous
                                // segment's curvature: it passes through neighbouring points or is
                                // made tangent to the next piece at pip1.
                                if (kn1 == 1)
                                {
                                    if (i == nPoints - 2 || kn2 == 1)
                                    {
                                        MSegment args1 = cLin.Segments[i];
                                        // The circle through pim1, pi and pip1 is fitted and the
                                        // nodes are pulled back to pi and pip1, since cir3Points
                                        // stores the arc from pim1. At the first segment pim1
                                        // equals pi, so cir3Points sees a duplicate point and
                                        // leaves the segment straight.
                                        cir3Points(pim1, pi, pip1, ref args1);
                                        cLin.Segments[i].StartNode.Y = pi.Y;
                                        cLin.Segments[i].StartNode.Z = pi.Z;
                                        cLin.Segments[i].EndNode.Y = pip1.Y;
                                        cLin.Segments[i].EndNode.Z = pip1.Z;
                                    }
                                    else if (MUtil.same_val(rHelpPoints1, 0.0))
                                    {
                                        MSegment args2 = cLin.Segments[i];
                                        // When the next segment is derived too (ri 0), the circle
                                        // through pi, pip1 and pip2 is used instead, and the end
                                        // is trimmed back from pip2 to pip1.
                                        cir3Points(pi, pip1, pip2, ref args2);
                                        cLin.Segments[i].StartNode.Y = pi.Y;
                                        cLin.Segments[i].StartNode.Z = pi.Z;
                                        cLin.Segments[i].EndNode.Y = pip1.Y;
                                        cLin.Segments[i].EndNode.Z = pip1.Z;
                                    }
                                    else if (rHelpPoints1 > MConst.TOLERANCE)
                                    {
                                        // When the next segment has its own radius, that arc is
                                        // first built in the scratch segment. pip2 is then
                                        // replaced by pip1 plus the radius vector turned a quarter
                                        // turn and signed by dirHelpPoints1, a point along the
                                        // next arc's tangent at pip1, so cir2PTan with tanSide 2
                                        // ends the current arc heading along the next arc.
                                        cir2Points(pip1, pip2, rHelpPoints1, dirHelpPoints1, ref arc);
                                        pip2.Y = pip1.Y + (arc.Centre.Z - pip1.Z) * (int)dirHelpPoints1;
                                        pip2.Z = pip1.Z - (arc.Centre.Y - pip1.Y) * (int)dirHelpPoints1;
                                        MSegment args3 = cLin.Segments[i];
                                        cir2PTan(pi, pip1, pip2, 2, ref args3);
                                    }
                                    else
                                    {
                                        // Any other next value, including -1 for a straight next
                                        // segment, makes the arc end tangent to the line
                                        // pip1→pip2.
                                        MSegment args4 = cLin.Segments[i];
                                        cir2PTan(pi, pip1, pip2, 2, ref args4);
                                    }
                                }
                                else if (kn2 == 1)
                                {
                                    // With kn1 not 1 and kn2 of 1, the arc starts tangent to what
                                    // comes before pi. For a curved previous segment, pip2 is
                                    // reused as a point behind pi on that segment's tangent, so
                                    // cir2PTan with tanSide 1 continues it; otherwise the arc
                                    // continues the line pim1→pi.
                                    if (rHelpPoints > MConst.TOLERANCE)
                                    {
                                        pip2.Y = pi.Y - (cLin.Segments[i - 1].Centre.Z - pi.Z) * (int)dirHelpPoints;
                                        pip2.Z = pi.Z + (cLin.Segments[i - 1].Centre.Y - pi.Y) * (int)dirHelpPoints;
                                        MSegment args5 = cLin.Segments[i];
                                        cir2PTan(pip2, pi, pip1, 1, ref args5);
                                        cLin.Segments[i].StartNode.Y = pi.Y;
                                        cLin.Segments[i].StartNode.Z = pi.Z;
                                        cLin.Segments[i].EndNode.Y = pip1.Y;
                                        cLin.Segments[i].EndNode.Z = pip1.Z;
                                    }
                                    else
                                    {
                                        MSegment args6 = cLin.Segments[i];
                                        cir2PTan(pim1, pi, pip1, 1, ref args6);
                                    }
                                }
                                else if (rHelpPoints > MConst.TOLERANCE)
                                {
                                    // Previous segment curved and neither knP value is 1: a
                                    // straight next segment (-1) gives tangency to the line
                                    // pip1→pip2; otherwise a radius is blended from both
                                    // neighbours and the arc is placed with cir2Points.
                                    if (MUtil.same_val(rHelpPoints1, -1.0))
                                    {
                                        MSegment args7 = cLin.Segments[i];
                                        cir2PTan(pi, pip1, pip2, 2, ref args7);
                                    }
                                    else
                                    {
                                        if (rHelpPoints1 > MConst.TOLERANCE)
                                        {
                                            // Equal radii turning opposite ways blend to radius 0,
                                            // which cir2Points turns into a straight segment
                                            // because any chord is longer than a zero diameter.
                                            if (MUtil.same_val(rHelpPoints, rHelpPoints1) && (int)dirHelpPoints == -(int)dirHelpPoints1)
                                            {
                                                rk = 0.0;
                                            }
                                            else
                                            {
                                                // Otherwise rk is the harmonic mean of the signed
                                                // radii r·(int)direction: signed radii 10 and 30
                                                // give 2/(0.1+0.0333) = 15, and 10 and -30 give
                                                // 2/(0.1-0.0333) = 30. A result above TOLERANCE is
                                                // taken as counter-clockwise, anything else as
                                                // clockwise.
                                                length1 = rHelpPoints * (int)dirHelpPoints;
                                                length2 = rHelpPoints1 * (int)dirHelpPoints1;
                                                double hkhelp;
                                                hkhelp = 2.0 / (1.0 / length1 + 1.0 / length2);
                                                rk = Math.Abs(hkhelp);
                                                if (hkhelp > MConst.TOLERANCE)
                                                {
                                                    dirHelpPoints = MEnumRotationDirection.CounterClockwise;
                                                }
                                                else
                                                {
                                                    dirHelpPoints = MEnumRotationDirection.Clockwise;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // When the next segment is derived too, its curvature
                                            // is estimated from the circle through pi, pip1 and
                                            // pip2 in the scratch segment. A straight estimate
                                            // (radius 0) or cancelling signed radii give rk = 0,
                                            // so the segment again comes out straight.
                                            cir3Points(pi, pip1, pip2, ref arc);
                                            rHelpPoints1 = arc.Radius;
                                            dirHelpPoints1 = arc.RotationDirection;
                                            length1 = rHelpPoints * (int)dirHelpPoints;
                                            length2 = rHelpPoints1 * (int)dirHelpPoints1;
                                            if (MUtil.same_val(length1, -length2) || length1 == 0.0 || length2 == 0.0)
                                            {
                                                rk = 0.0;
                                            }
                                            else
                                            {
                                                help = 2.0 / (1.0 / length1 + 1.0 / length2);
                                                rk = Math.Abs(help);
                                                if (help > MConst.TOLERANCE)
                                                {
                                                    dirHelpPoints = MEnumRotationDirection.CounterClockwise;
                                                }
                                                else
                                                {
                                                    dirHelpPoints = MEnumRotationDirection.Clockwise;
                                                }
                                            }
                                        }
                                        MSegment args8 = cLin.Segments[i];
                                        cir2Points(pi, pip1, rk, dirHelpPoints, ref args8);
                                    }
                                }
                                else
                                {
                                    // Previous segment straight and neither knP value is 1: a next
                                    // segment that is not straight leaves the arc tangent to the
                                    // line pim1→pi at pi, while a straight next segment makes
                                    // cir2Lines fit it tangent to both neighbouring lines.
                                    if (!MUtil.same_val(rHelpPoints1, -1.0))
                                    {
                                        MSegment args9 = cLin.Segments[i];
                                        cir2PTan(pim1, pi, pip1, 1, ref args9);
                                    }
                                    else
                                    {
                                        MSegment args10 = cLin.Segments[i];
                                        cir2Lines(pim1, pi, pip1, pip2, ref args10);
                                    }
                                }
                            }
                            else
                            {
                                // A given radius is used with rotDir[i] as it stands or, with
                                // cirAdj, as a fillet when the previous segment's computed radius
                                // and the next segment's ri are both 0 (the chain's ends count as
                                // 0).
                                rk = ri[i];
                                dirHelpPoints = rotDir[i];

                                if (cirAdj && MUtil.same_val(rHelpPoints, 0.0) && MUtil.same_val(rHelpPoints1, 0.0))
                                {
                                    // help is the determinant of the legs pim1→pi and pip1→pip2,
                                    // each moved sideways by offset, whose sign comes from
                                    // (int)dirHelpPoints and the sign of help. The centre is where
                                    // the moved lines cross, and the tangent points are the centre
                                    // moved back by offset along each leg's unit normal, as in
                                    // cir2Vect. Parallel legs set nothing, so the segment stays
                                    // straight.
                                    help = (pip2.Z - pip1.Z) * (pim1.Y - pi.Y) - (pi.Z - pim1.Z) * (pip1.Y - pip2.Y);
                                    if (!(Math.Abs(help) < MConst.TOLERANCE))
                                    {
                                        double offset = -rk * (int)dirHelpPoints * Math.Sign(help);
                                        length1 = Math.Sqrt((pi.Y - pim1.Y) * (pi.Y - pim1.Y) + (pi.Z - pim1.Z) * (pi.Z - pim1.Z));
                                        length2 = Math.Sqrt((pip2.Y - pip1.Y) * (pip2.Y - pip1.Y) + (pip2.Z - pip1.Z) * (pip2.Z - pip1.Z));
                                        length3 = pip2.Z * pip1.Y - pip2.Y * pip1.Z - offset * length2;
                                        double help1 = pi.Z * pim1.Y - pi.Y * pim1.Z - offset * length1;

                                        cLin.Segments[i].Centre.Y = ((pim1.Y - pi.Y) * length3 - (pip1.Y - pip2.Y) * help1) / help;
                                        cLin.Segments[i].Centre.Z = ((pip2.Z - pip1.Z) * help1 - (pi.Z - pim1.Z) * length3) / help;
                                        // No sector is set here; the recompute after the branches
                                        // supplies it from the new nodes.
                                        cLin.Segments[i].Radius = rk;
                                        cLin.Segments[i].RotationDirection = dirHelpPoints;
                                        cLin.Segments[i].StartNode.Y = cLin.Segments[i].Centre.Y - offset * (pim1.Z - pi.Z) / length1;
                                        cLin.Segments[i].StartNode.Z = cLin.Segments[i].Centre.Z - offset * (pi.Y - pim1.Y) / length1;
                                        cLin.Segments[i].EndNode.Y = cLin.Segments[i].Centre.Y - offset * (pip1.Z - pip2.Z) / length2;
                                        cLin.Segments[i].EndNode.Z = cLin.Segments[i].Centre.Z - offset * (pip2.Y - pip1.Y) / length2;
                                    }
                                }
                                else
                                {
                                    MSegment args11 = cLin.Segments[i];
                                    cir2Points(pi, pip1, rk, dirHelpPoints, ref args11);
                                }
                            }
                        }

                        // Sector angles are recomputed from the final nodes for every curved
                        // segment, because several branches move the nodes after the arc routine
                        // has run (cir3Points stores pim1 or pip2 as an end) and the fillet branch
                        // sets no sector at all.
                        if (cLin.Segments[i].Radius > MConst.TOLERANCE)
                        {
                            cLin.Segments[i].SectorAngle = vectorAng(cLin.Segments[i].StartNode, cLin.Segments[i].Centre, cLin.Segments[i].EndNode);
                            if (cLin.Segments[i].RotationDirection == MEnumRotationDirection.Clockwise && cLin.Segments[i].SectorAngle > MConst.TOLERANCE)
                            {
                                cLin.Segments[i].SectorAngle = MConst.TWOPI - cLin.Segments[i].SectorAngle;
                            }
                        }
                    }

                    break;
            }
            return cv;
        }

        /// <summary>
        /// Finds pNew at a given distance from pStart on the curve and reports its segment in
        /// segNo. distRef chooses the meaning: arc length along the curve (DISTCURVE), a Y or Z
        /// offset from pStart reached along the curve (LOCALY, LOCALZ), or an absolute Y or Z
        /// (GLOBALY, GLOBALZ). Codes: 0 found; 1 unknown distRef or search start out of range; 2
        /// curve ran out, pNew clamped to an end; 3 no crossing, pNew = pStart; 4 crossing segment
        /// cut twice; 5 pStart off the curve for DISTCURVE.
        /// </summary>
        public static int curNewPoint(MSegmentedObject cLin, MPoint pStart, double distance, MEnumDistRef distRef, MPoint pNew, ref int segNo)
        {
            int cv = 0;
            // lastSeg is the segment count plus one, so lastSeg - 2 is the last valid index and
            // lastSeg - 1 equals the count.
            int lastSeg = cLin.Segments.Count + 1;
            int seg = 0;
            int diff = 1;
            int ical;
            bool okPoint;
            var found = false;
            MEnumLineDirection lineDir;
            MEnumIntersect cut;
            double yz;
            double d01;
            double length2;
            double hyp1, p1Zoffset, help1;
            MPoint hp;
            var hp2 = new MPoint();
            var hp4 = new MPoint();

            // Finds the first segment holding pStart; if none does, seg stops at the last index
            // and the local and global modes still start there. Segment 0 is read before any count
            // check, so the list must not be empty.
            seg = -1;
            do
            {
                seg++;
                okPoint = curSegChk(cLin.Segments[seg], pStart);
            }
            while ((!okPoint) && seg < lastSeg - 2);

            if (!okPoint && distRef == MEnumDistRef.DISTCURVE)
            {
                segNo = 0;
                cv = 5;
            }

            if (cv == 0)
            {
                // A zero distance returns pStart itself, except in the global modes, where
                // distance is a target coordinate and 0 is a valid one.
                if (Math.Abs(distance) < MConst.TOLERANCE && distRef != MEnumDistRef.GLOBALY && distRef != MEnumDistRef.GLOBALZ)
                {
                    pNew.SetCoordinates(pStart);
                    segNo = seg;
                }
                else
                {
                    hp = pStart;
                    ical = seg;

                    switch (distRef)
                    {
                        // Walks forward from pStart, subtracting each segment's remaining length
                        // hyp1 from distance until a segment is long enough. The remaining length
                        // is the straight distance to the end node, or radius times the sweep from
                        // hp to the end in the arc's direction, with p1Zoffset reused to hold that
                        // angle.
                        case MEnumDistRef.DISTCURVE:
                            do
                            {
                                if (MUtil.same_val(cLin.Segments[ical].Radius, 0.0))
                                {
                                    hyp1 = Math.Sqrt(Math.Pow(cLin.Segments[ical].EndNode.Y - hp.Y, 2) + Math.Pow(cLin.Segments[ical].EndNode.Z - hp.Z, 2));
                                }
                                else
                                {
                                    p1Zoffset = vectorAng(hp, cLin.Segments[ical].Centre, cLin.Segments[ical].EndNode);
                                    if (p1Zoffset > 0.0 && cLin.Segments[ical].RotationDirection == MEnumRotationDirection.Clockwise)
                                    {
                                        p1Zoffset = MConst.TWOPI - p1Zoffset;
                                    }
                                    hyp1 = p1Zoffset * cLin.Segments[ical].Radius;
                                }

                                if (hyp1 >= distance)
                                {
                                    if (MUtil.same_val(cLin.Segments[ical].Radius, 0.0))
                                    {
                                        // On a straight segment the point moves distance along the
                                        // unit vector from hp to the end node.
                                        pNew.Y = hp.Y + ((cLin.Segments[ical].EndNode.Y - hp.Y) / hyp1 * distance);
                                        pNew.Z = hp.Z + ((cLin.Segments[ical].EndNode.Z - hp.Z) / hyp1 * distance);
                                        segNo = ical;
                                    }
                                    else
                                    {
                                        // On an arc, the angle of hp from +Y plus distance over
                                        // the signed radius r·(int)direction gives the new angle,
                                        // and the point is centre + r·(cos, sin). Example: centre
                                        // (0,0), radius 2, hp = (2,0), distance π and a factor of
                                        // +1 give angle 0 + π/2 and point (0,2).
                                        hp2.Y = cLin.Segments[ical].Centre.Y + 1000.0;
                                        hp2.Z = cLin.Segments[ical].Centre.Z;
                                        length2 = cLin.Segments[ical].Radius * (int)cLin.Segments[ical].RotationDirection;
                                        p1Zoffset = vectorAng(hp2, cLin.Segments[ical].Centre, hp) + distance / length2;
                                        pNew.Y = cLin.Segments[ical].Centre.Y + cLin.Segments[ical].Radius * Math.Cos(p1Zoffset);
                                        pNew.Z = cLin.Segments[ical].Centre.Z + cLin.Segments[ical].Radius * Math.Sin(p1Zoffset);
                                        segNo = ical;
                                    }
                                    found = true;
                                }
                                ical++;

                                // The next segment is entered at its start node, with the length
                                // already used taken off distance.
                                if (!found && ical <= lastSeg - 2)
                                {
                                    hp = cLin.Segments[ical].StartNode;
                                    distance -= hyp1;
                                }
                            } while (!found && ical <= lastSeg - 2);

                            if (found)
                            {
                                return cv;
                            }
                            // Running out of curve clamps pNew to the last end node, with segNo
                            // one past the last index and code 2.
                            MPoint or = cLin.Segments[lastSeg - 2].EndNode;
                            pNew.SetCoordinates(or);
                            segNo = lastSeg - 1;
                            cv = 2;

                            return cv;
                        // The target is a Y offset of |distance| from pStart. The sign of distance
                        // chooses whether segments are searched forward by end node or backward by
                        // start node, beginning at the segment holding pStart: ical is set one
                        // step back so that the first step lands on seg.
                        case MEnumDistRef.LOCALY:
                            if (distance < 0.0)
                            {
                                diff = -1;
                            }
                            ical = seg - diff;

                            if (distance >= 0.0)
                            {
                                do
                                {
                                    ical++;
                                    d01 = cLin.Segments[ical].EndNode.Y - pStart.Y;
                                    help1 = Math.Sign(d01);
                                    // help1 keeps the sign of the node's Y offset only once that
                                    // offset reaches |distance| (or equals distance within
                                    // TOLERANCE), so the target Y lies on the side the curve
                                    // actually moved to, not the side given by distance's sign.
                                    // Example: pStart.Y = 0, distance 3 and an end node at Y = -5
                                    // give help1 = -1 and yz = -3.
                                    if ((Math.Abs(d01) < Math.Abs(distance)) && (Math.Abs(d01 - distance) > MConst.TOLERANCE))
                                    {
                                        help1 = 0.0;
                                    }
                                } while (!(Math.Abs(help1) >= MConst.TOLERANCE) && ical < lastSeg - 2);
                            }
                            else
                            {
                                do
                                {
                                    ical--;
                                    d01 = cLin.Segments[ical].StartNode.Y - pStart.Y;
                                    help1 = Math.Sign(d01);
                                    if ((Math.Abs(d01) < Math.Abs(distance)) && (Math.Abs(d01 - distance) > MConst.TOLERANCE))
                                    {
                                        help1 = 0.0;
                                    }
                                } while ((!(Math.Abs(help1) >= MConst.TOLERANCE)) && ical > 0);
                            }

                            // No node reached the offset, so pNew is clamped to the last end node
                            // (forward, segNo one past the last index) or to the first start node
                            // (backward, segNo 0), with code 2.
                            if (Math.Abs(help1) < MConst.TOLERANCE)
                            {
                                cv = 2;
                                if (distance >= 0.0)
                                {
                                    MPoint orSegment = cLin.Segments[lastSeg - 2].EndNode;
                                    pNew.SetCoordinates(orSegment);
                                    segNo = lastSeg - 1;
                                    return cv;
                                }

                                MPoint orStart = cLin.Segments[0].StartNode;
                                pNew.SetCoordinates(orStart);
                                segNo = 0;
                                return cv;
                            }

                            // The target becomes the line Y = yz, intersected in the shared search
                            // below, starting at segment ical.
                            yz = pStart.Y + Math.Abs(distance) * help1;
                            lineDir = MEnumLineDirection.Vertical;

                            break;
                        // LOCALZ mirrors LOCALY, with Z offsets and the horizontal line Z = yz.
                        case MEnumDistRef.LOCALZ:
                            if (distance < 0.0)
                            {
                                diff = -1;
                            }
                            ical = seg - diff;
                            if (distance >= 0.0)
                            {
                                do
                                {
                                    ical++;
                                    d01 = cLin.Segments[ical].EndNode.Z - pStart.Z;
                                    help1 = Math.Sign(d01);
                                    if ((Math.Abs(d01) < Math.Abs(distance)) && (Math.Abs(d01 - distance) > MConst.TOLERANCE))
                                    {
                                        help1 = 0.0;
                                    }
                                } while (!(Math.Abs(help1) >= MConst.TOLERANCE) && ical < lastSeg - 2);
                            }
                            else
                            {
                                do
                                {
                                    ical--;
                                    d01 = cLin.Segments[ical].StartNode.Z - pStart.Z;
                                    help1 = Math.Sign(d01);
                                    if ((Math.Abs(d01) < Math.Abs(distance)) && (Math.Abs(d01 - distance) > MConst.TOLERANCE))
                                    {
                                        help1 = 0.0;
                                    }
                                } while (!(Math.Abs(help1) >= MConst.TOLERANCE) && ical > 0);
                            }

                            if (Math.Abs(help1) < MConst.TOLERANCE)
                            {
                                cv = 2;
                                if (distance >= 0.0)
                                {
                                    MPoint orot = cLin.Segments[lastSeg - 2].EndNode;
                                    pNew.SetCoordinates(orot);
                                    segNo = lastSeg - 1;
                                    return cv;
                                }
                                MPoint orot2 = cLin.Segments[0].StartNode;
                                pNew.SetCoordinates(orot2);
                                segNo = 0;
                                return cv;
                            }

                            yz = pStart.Z + Math.Abs(distance) * help1;
                            lineDir = MEnumLineDirection.Horizontal;

                            break;
                        // GLOBALY takes distance as an absolute Y. If it lies outside the Y range
                        // between pStart and the end of pStart's segment, the crossing search
                        // starts one segment later; diff stays 1, so only forward segments are
                        // searched.
                        case MEnumDistRef.GLOBALY:
                            yz = distance;
                            lineDir = MEnumLineDirection.Vertical;
                            if (yz < Math.Min(pStart.Y, cLin.Segments[ical].EndNode.Y) || yz > Math.Max(pStart.Y, cLin.Segments[ical].EndNode.Y))
                            {
                                ical++;
                            }

                            break;
                        case MEnumDistRef.GLOBALZ:
                            yz = distance;
                            lineDir = MEnumLineDirection.Horizontal;
                            if (yz < Math.Min(pStart.Z, cLin.Segments[ical].EndNode.Z) || yz > Math.Max(pStart.Z, cLin.Segments[ical].EndNode.Z))
                            {
                                ical++;
                            }

                            break;
                        // Any other distRef returns code 1 with pNew at pStart.
                        default:
                            cv = 1;
                            pNew.SetCoordinates(pStart);
                            segNo = seg;
                            return cv;
                    }

                    found = false;
                    // Bounds check before Segments[ical] is read; a global-mode step past the last
                    // segment ends here, with pNew left as it was.
                    if (ical > lastSeg - 2 || ical < 0)
                    {
                        cv = 1;
                        return cv;
                    }

                    // Steps through the segments in direction diff from ical until cirxLine
                    // reports a hit. pNew is overwritten on every pass, with a fresh point's
                    // coordinates when nothing is hit, so it is reset to pStart if the loop ends
                    // without a hit.
                    do
                    {
                        var interSectPoints = new MPoint();
                        cut = cirxLine(cLin.Segments[ical], lineDir, yz, ref interSectPoints, ref hp4);
                        pNew.SetCoordinates(interSectPoints);
                        switch (cut)
                        {
                            case MEnumIntersect.CIRX1:
                                found = true;
                                segNo = ical;
                                break;
                            // With two crossings on one segment, pNew is the one reached first
                            // along it, and the code becomes 4.
                            case MEnumIntersect.CIRX2A:
                            case MEnumIntersect.CIRX2B:
                                cv = 4;
                                found = true;
                                segNo = ical;
                                break;
                        }

                        ical += diff;
                    } while (!found && ical <= lastSeg - 2 && ical >= 0);

                    if (found)
                    {
                        return cv;
                    }
                    pNew.SetCoordinates(pStart);
                    segNo = seg;
                    cv = 3;
                }
            }
            return cv;
        }

        /// <summary>
        /// Tells whether p lies on the segment; any null argument or node gives false, and the end
        /// points match within MUtil.same_val's tolerance. A straight segment accepts p when it is
        /// no farther than the chord length from either end and within 0.001 of the line. An arc
        /// accepts p when its distance from the centre is within arcTolerance of the radius and its
        /// sweep from the start, in the arc's direction, does not exceed the sector's sweep.
        /// </summary>
        public static bool curSegChk(MSegment arc, MPoint p, double arcTolerance = 1E-05)
        {
            if (p == null)
            {
                return false;
            }

            if (arc == null)
            {
                return false;
            }

            if (arc.StartNode == null)
            {
                return false;
            }

            double x1 = arc.StartNode.Y;
            double y1 = arc.StartNode.Z;

            if (arc.EndNode == null)
            {
                return false;
            }
            double x2 = arc.EndNode.Y;
            double y2 = arc.EndNode.Z;
            double x = p.Y;
            double y = p.Z;

            if (MUtil.same_val(x, x1) && MUtil.same_val(y, y1))
            {
                return true;
            }

            if (MUtil.same_val(x, x2) && MUtil.same_val(y, y2))
            {
                return true;
            }

            double dist;
            if (MUtil.same_val(arc.Radius, 0.0))
            {
                dist = (x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1);
                // Squared distances are compared, so dist is the squared chord length; the two
                // bounds together keep p between the ends along the line.
                if (!MUtil.compare((x - x1) * (x - x1) + (y - y1) * (y - y1), "<=", dist))
                {
                    return false;
                }
                if (!MUtil.compare((x - x2) * (x - x2) + (y - y2) * (y - y2), "<=", dist))
                {
                    return false;
                }
                else
                {
                    // The cross product over the chord length is p's perpendicular distance from
                    // the line, so the 0.001 limit is in the coordinates' own length unit, not a
                    // scale-free ratio like the builders' collinearity test.
                    return Math.Abs(((x2 - x1) * (y - y1) - (x - x1) * (y2 - y1)) / Math.Sqrt(dist)) < 0.001;
                }
            }
            if (Math.Abs(Math.Sqrt((arc.Centre.Y - x) * (arc.Centre.Y - x) + (arc.Centre.Z - y) * (arc.Centre.Z - y)) - arc.Radius) > arcTolerance)
            {
                return false;
            }

            // Example: a counter-clockwise arc about (0,0) from (1,0) to (0,1) sweeps π/2; p =
            // (√½, √½) sweeps π/4 and is accepted, and p = (-1,0) sweeps π and is rejected. For
            // clockwise arcs both sweeps are complemented before the comparison.
            dist = vectorAng(arc.StartNode, arc.Centre, arc.EndNode);
            double dis1 = vectorAng(arc.StartNode, arc.Centre, p);
            if (arc.RotationDirection == MEnumRotationDirection.Clockwise)
            {
                dist = MConst.TWOPI - dist;
                dis1 = MConst.TWOPI - dis1;
            }

            return MUtil.compare(dis1, "<=", dist);
        }

        /// <summary>
        /// Returns a segment to the straight state (radius 0, no rotation, zero sector, centre at
        /// the origin) without touching its nodes; the result is always 0.
        /// </summary>
        public static int segInit(MSegment arc)
        {
            int cv = 0;
            arc.Centre.Y = 0.0;
            arc.Centre.Z = 0.0;
            arc.Radius = 0.0;
            arc.RotationDirection = MEnumRotationDirection.NoRotation;
            arc.SectorAngle = 0.0;
            return cv;
        }

        /// <summary>
        /// Angle at the vertex p2 from the ray p2→p1 to the ray p2→p3, counter-clockwise in the Y-Z
        /// plane with Y as the first axis, in [0, 2π). Acos of the normalised dot product gives
        /// 0..π, and a negative cross product of the rays replaces it with 2π minus itself. With p1
        /// = (1,0) and p2 = (0,0), p3 = (0,1) gives π/2 and p3 = (0,-1) gives 3π/2.
        /// </summary>
        public static double vectorAng(MPoint p1, MPoint p2, MPoint p3)
        {
            double ans = 0.0;
            // Exactly equal p1 and p3, p3 on the vertex, or a product of ray lengths at or below
            // TOLERANCE all give 0.
            if (p1.Y != p3.Y || p1.Z != p3.Z)
            {
                if (p2.Y != p3.Y || p2.Z != p3.Z)
                {
                    double h1 = p1.Y - p2.Y;
                    double v1 = p1.Z - p2.Z;
                    var vlength1 = Math.Sqrt(h1 * h1 + v1 * v1);
                    double h2 = p3.Y - p2.Y;
                    double v2 = p3.Z - p2.Z;
                    var vlength2 = Math.Sqrt(h2 * h2 + v2 * v2);
                    var vlength = vlength1 * vlength2;
                    if (Math.Abs(vlength) > MConst.TOLERANCE)
                    {
                        // Clamping the cosine to [-1, 1] keeps rounding from making Acos return
                        // NaN for nearly parallel rays.
                        ans = Math.Acos(Math.Min(Math.Max((h1 * h2 + v1 * v2) / vlength, -1.0), 1.0));
                        // The ans > 0 condition keeps identical directions at 0 instead of 2π.
                        if (h1 * v2 < h2 * v1 && ans > 0.0)
                        {
                            ans = MConst.TWOPI - ans;
                        }
                    }
                }
            }
            return ans;
        }

        /// <summary>
        /// Intersects two segments and returns how many crossing points lie on both (0, 1 or 2),
        /// the first in p1 and a second in p2; p1 and p2 are replaced by new point objects only
        /// when a hit is stored. Line-line uses the crossing of the full lines, line-arc the foot
        /// of the perpendicular from the centre plus half the chord, and arc-arc the radical line
        /// of the two circles. Each candidate is kept only if curSegChk accepts it on both
        /// segments.
        /// </summary>
        public static int segIntersect(MSegment arc1, MSegment arc2, ref MPoint p1, ref MPoint p2)
        {
            int cv = 0;
            bool found;
            found = false;
            double a, b, c, d, e, u, x, x0, x1, x2, v, a1, c1, l;
            MSegment RefArc;
            MSegment OtherArc;
            MPoint pNew = new MPoint();
            MPoint pNew1 = new MPoint();
            MPoint pNew0 = new MPoint();
            MPoint pHelp = new MPoint();

            if (MUtil.same_val(arc1.Radius, 0.0) && MUtil.same_val(arc2.Radius, 0.0))
            {
                RefArc = arc1;
                OtherArc = arc2;
                // l is the cross product of the two direction vectors; parallel or overlapping
                // lines (|l| ≤ 1e-9) count as no crossing.
                l = (RefArc.EndNode.Z - RefArc.StartNode.Z) * (OtherArc.StartNode.Y - OtherArc.EndNode.Y) + (OtherArc.EndNode.Z - OtherArc.StartNode.Z) * (RefArc.EndNode.Y - RefArc.StartNode.Y);
                if (Math.Abs(l) > 0.000000001)
                {
                    pNew.Y = ((RefArc.EndNode.Z * RefArc.StartNode.Y - RefArc.EndNode.Y * RefArc.StartNode.Z) * (OtherArc.StartNode.Y - OtherArc.EndNode.Y) + (OtherArc.StartNode.Y * OtherArc.EndNode.Z - OtherArc.StartNode.Z * OtherArc.EndNode.Y) * (RefArc.EndNode.Y - RefArc.StartNode.Y)) / l;
                    pNew.Z = ((RefArc.EndNode.Z - RefArc.StartNode.Z) * (OtherArc.StartNode.Y * OtherArc.EndNode.Z - OtherArc.StartNode.Z * OtherArc.EndNode.Y) - (OtherArc.EndNode.Z - OtherArc.StartNode.Z) * (RefArc.EndNode.Z * RefArc.StartNode.Y - RefArc.EndNode.Y * RefArc.StartNode.Z)) / l;
                    bool curSegChk1 = curSegChk(arc1, pNew);
                    bool curSegChk2 = curSegChk(arc2, pNew);
                    if (curSegChk1 && curSegChk2)
                    {
                        p1 = pNew;
                        cv = 1;
                    }
                }
            }
            else
            {
                if (MUtil.same_val(arc1.Radius, 0.0) || MUtil.same_val(arc2.Radius, 0.0))
                {
                    // RefArc becomes the arc and OtherArc the straight segment, whichever argument
                    // each comes from.
                    if (MUtil.same_val(arc2.Radius, 0.0))
                    {
                        RefArc = arc1;
                        OtherArc = arc2;
                    }
                    else
                    {
                        RefArc = arc2;
                        OtherArc = arc1;
                    }
                    // c is the squared line length, d its length, e the parameter of the foot of
                    // the perpendicular from the centre, (u,v) that foot and x the squared half
                    // chord r² − distance². Example: centre (0,0), radius 5, line (-10,3)→(10,3):
                    // e = 0.5, foot (0,3), x = 25 − 9 = 16, hits (-4,3) and (4,3).
                    c = (OtherArc.EndNode.Y - OtherArc.StartNode.Y) * (OtherArc.EndNode.Y - OtherArc.StartNode.Y) + (OtherArc.EndNode.Z - OtherArc.StartNode.Z) * (OtherArc.EndNode.Z - OtherArc.StartNode.Z);
                    d = Math.Sqrt(c);
                    e = ((RefArc.Centre.Y - OtherArc.StartNode.Y) * (OtherArc.EndNode.Y - OtherArc.StartNode.Y) + (RefArc.Centre.Z - OtherArc.StartNode.Z) * (OtherArc.EndNode.Z - OtherArc.StartNode.Z)) / c;
                    u = OtherArc.StartNode.Y + e * (OtherArc.EndNode.Y - OtherArc.StartNode.Y);
                    v = OtherArc.StartNode.Z + e * (OtherArc.EndNode.Z - OtherArc.StartNode.Z);
                    x = RefArc.Radius * RefArc.Radius - (u - RefArc.Centre.Y) * (u - RefArc.Centre.Y) - (v - RefArc.Centre.Z) * (v - RefArc.Centre.Z);
                    if (x >= 0.0 && d > MConst.TOLERANCE)
                    {
                        // pNew0.Z only holds the half-chord length. pNew lies toward the line's
                        // start from the foot and is tried first, so when both points qualify p1
                        // is the one nearer the line's start.
                        pNew0.Z = Math.Sqrt(x);
                        pNew1.Y = u + pNew0.Z / d * (OtherArc.EndNode.Y - OtherArc.StartNode.Y);
                        pNew1.Z = v + pNew0.Z / d * (OtherArc.EndNode.Z - OtherArc.StartNode.Z);
                        pNew.Y = u - pNew0.Z / d * (OtherArc.EndNode.Y - OtherArc.StartNode.Y);
                        pNew.Z = v - pNew0.Z / d * (OtherArc.EndNode.Z - OtherArc.StartNode.Z);
                        bool curSegChk1a = curSegChk(RefArc, pNew);
                        bool curSegChk2a = curSegChk(OtherArc, pNew);
                        if (curSegChk1a && curSegChk2a)
                        {
                            p1 = pNew;
                            cv = 1;
                        }
                        bool curSegChk1b = curSegChk(RefArc, pNew1);
                        bool curSegChk2b = curSegChk(OtherArc, pNew1);
                        if (curSegChk1b && curSegChk2b)
                        {
                            if (cv == 0)
                            {
                                p1 = pNew1;
                            }
                            else
                            {
                                p2 = pNew1;
                            }
                            cv = cv + 1;
                        }
                    }
                    else
                    {
                        cv = 0;
                    }
                }
                else
                {
                    // For two arcs found starts true and is cleared only for concentric circles or
                    // a negative discriminant; a, b, c and d are twice the centre coordinates.
                    a = 0.0;
                    c = 0.0;
                    b = 0.0;
                    d = 0.0;
                    a1 = 0.0;
                    c1 = 0.0;
                    found = true;
                    RefArc = arc1;
                    OtherArc = arc2;

                    a = 2.0 * RefArc.Centre.Y;
                    c = 2.0 * RefArc.Centre.Z;
                    b = 2.0 * OtherArc.Centre.Y;
                    d = 2.0 * OtherArc.Centre.Z;
                    // Centres at the same Z make the radical line vertical, Y = x1 = (r1² − r2² +
                    // cy2² − cy1²)/(2(cy2 − cy1)), with hits at cz ± √(r1² − (x1 − cy1)²).
                    // Example: centres (0,0) and (6,0), both radii 5: x1 = 36/12 = 3, hits (3,4)
                    // and (3,-4).
                    if (MUtil.same_val(RefArc.Centre.Z, OtherArc.Centre.Z))
                    {
                        if (MUtil.same_val(RefArc.Centre.Y, OtherArc.Centre.Y))
                        {
                            cv = 0;
                            found = false;
                        }
                        else
                        {
                            x1 = (RefArc.Radius * RefArc.Radius - OtherArc.Radius * OtherArc.Radius + b * OtherArc.Centre.Y / 2.0 - a * RefArc.Centre.Y / 2.0) / (b - a);
                            x = RefArc.Radius * RefArc.Radius - ((x1 - RefArc.Centre.Y) * (x1 - RefArc.Centre.Y));
                            if (x >= 0.0)
                            {
                                pNew0.Z = Math.Sqrt(x);
                                pNew1.Y = x1;
                                pNew1.Z = OtherArc.Centre.Z + pNew0.Z;
                                pNew.Y = pNew1.Y;
                                pNew.Z = OtherArc.Centre.Z - pNew0.Z;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise subtracting the two circle equations gives the radical line Z
                        // = a1·Y + c1, and putting it into the first circle gives the quadratic
                        // x0·Y² + x1·Y + x2 = 0 with discriminant x.
                        a1 = (a - b) / (d - c);
                        c1 = (RefArc.Radius * RefArc.Radius - OtherArc.Radius * OtherArc.Radius - a * RefArc.Centre.Y / 2.0 + b * OtherArc.Centre.Y / 2.0 - c * RefArc.Centre.Z / 2.0 + d * OtherArc.Centre.Z / 2.0) / (d - c);
                        x0 = 1.0 + a1 * a1;
                        x1 = 2.0 * (a1 * c1 - RefArc.Centre.Y - a1 * RefArc.Centre.Z);
                        x2 = RefArc.Centre.Y * RefArc.Centre.Y + c1 * c1 - 2.0 * c1 * RefArc.Centre.Z + RefArc.Centre.Z * RefArc.Centre.Z - RefArc.Radius * RefArc.Radius;
                        x = x1 * x1 - 4.0 * x0 * x2;
                        if (x >= 0.0)
                        {
                            pNew1.Y = (-x1 + Math.Sqrt(x)) / (x0 + x0);
                            pNew1.Z = a1 * pNew1.Y + c1;
                            pNew.Y = (-x1 - Math.Sqrt(x)) / (x0 + x0);
                            pNew.Z = a1 * pNew.Y + c1;
                        }
                        else
                        {
                            found = false;
                            cv = 0;
                        }
                    }
                }

                if (found)
                {

                    bool curSegChk1a = curSegChk(arc1, pNew);
                    bool curSegChk2a = curSegChk(arc2, pNew);
                    if (curSegChk1a && curSegChk2a)
                    {
                        p1 = pNew;
                        cv = 1;
                    }
                    bool curSegChk1b = curSegChk(arc1, pNew1);
                    bool curSegChk2b = curSegChk(arc2, pNew1);
                    if (curSegChk1b && curSegChk2b)
                    {
                        if (cv == 0)
                        {
                            p1 = pNew1;
                        }
                        else
                        {
                            p2 = pNew1;
                        }
                        cv = cv + 1;
                    }

                    // Two hits on two arcs are ordered along arc1. In both rotation directions d
                    // and e come out as 2π minus the sweep from the start to p1 and to p2, so d <
                    // e means p1 comes later and the points are swapped; afterwards p1 is the hit
                    // reached first along arc1.
                    if (cv == 2)
                    {
                        if (arc1.RotationDirection == MEnumRotationDirection.CounterClockwise)
                        {
                            d = vectorAng(p1, arc1.Centre, arc1.StartNode);
                            e = vectorAng(p2, arc1.Centre, arc1.StartNode);
                        }
                        else
                        {
                            d = vectorAng(arc1.StartNode, arc1.Centre, p1);
                            e = vectorAng(arc1.StartNode, arc1.Centre, p2);
                        }

                        if (d < e)
                        {
                            pHelp = p2;
                            p2 = p1;
                            p1 = pHelp;
                        }
                    }
                }
            }
            return cv;
        }

        /// <summary>
        /// Searches cLin1 for its next crossing with cLin2 and returns 1, with the point in nextPt,
        /// the segment indices in seg1 and seg2 and the distances from each curve's start in dist1
        /// and dist2. Returns 0 when nothing is found and -1 for an empty curve. With fromStart
        /// other than 0 the search starts at cLin1's first segment; with 0 it starts at seg1, skips
        /// a hit equal to the current nextPt and needs a distance beyond dist1, so repeated calls
        /// step from crossing to crossing.
        /// </summary>
        public static int curIntersect(int fromStart, MSegmentedObject cLin1, MSegmentedObject cLin2, ref MPoint nextPt, ref int seg1, ref int seg2, ref double dist1, ref double dist2)
        {
            int cv = 0;
            int seg3 = 0;
            int iseg2;
            bool found;
            var pFound = new MPoint();
            var pNew = new MPoint();
            var pHelp1 = new MPoint();
            var pHelp2 = new MPoint();
            int last1seg;
            int last2seg;
            int iter = 0;
            int helpCut = 0;
            double distHelp = 0.0;
            double helpd1 = 0.0;

            if (fromStart == 0)
            {
                seg3 = seg1;
            }

            // last1seg and last2seg are the counts plus one, as in curNewPoint, so a value below 2
            // means an empty list.
            last1seg = cLin1.Segments.Count + 1;
            last2seg = cLin2.Segments.Count + 1;
            if (last1seg < 2 || last2seg < 2)
            {
                cv = -1;
            }
            else
            {
                do
                {
                    // For the current segment of cLin1 every segment of cLin2 is tried. Once a hit
                    // is accepted (iter set), later pairs can only replace it with a hit nearer
                    // the start that still lies beyond dist1, and no later segment of cLin1 is
                    // searched.
                    for (iseg2 = 0; iseg2 <= last2seg - 2; iseg2++)
                    {
                        helpCut = segIntersect(cLin1.Segments[seg3], cLin2.Segments[iseg2], ref pHelp1, ref pHelp2);
                        found = false;
                        if (helpCut != 0)
                        {
                            if (fromStart != 0)
                            {
                                pNew = pHelp1;
                                found = true;
                            }
                            else
                            {
                                // A hit at the previous crossing is skipped; if the pair crosses
                                // twice, the second point is taken instead.
                                if (MUtil.same_val(pHelp1.Y, nextPt.Y) && MUtil.same_val(pHelp1.Z, nextPt.Z))
                                {
                                    if (helpCut == 2 && (!MUtil.same_val(pHelp2.Y, nextPt.Y) || !MUtil.same_val(pHelp2.Z, nextPt.Z)))
                                    {
                                        pNew = pHelp2;
                                        found = true;
                                    }
                                }
                                else
                                {
                                    pNew = pHelp1;
                                    found = true;
                                }
                            }
                            if (found)
                            {
                                // The distance from cLin1's start decides which hit wins; curLen
                                // gives 0 when the point cannot be located within its tolerance of
                                // 1.
                                helpd1 = curLen(cLin1, cLin1.Segments[0].StartNode, pNew);
                                if (iter != 0)
                                {
                                    if (helpd1 < distHelp && helpd1 > dist1)
                                    {
                                        pFound = pNew;
                                        distHelp = helpd1;
                                        seg2 = iseg2;
                                    }
                                }
                                else if (fromStart != 0 || !(helpd1 <= dist1))
                                {
                                    pFound = pNew;
                                    distHelp = helpd1;
                                    cv = 1;
                                    iter = 1;
                                    seg1 = seg3;
                                    seg2 = iseg2;
                                }
                            }
                        }
                    }
                    if (iter == 0)
                    {
                        seg3++;
                    }
                } while (iter == 0 && seg3 <= last1seg - 2);
                // dist2 is measured along cLin2 from that curve's own start.
                if (iter != 0)
                {
                    nextPt = pFound;
                    dist1 = distHelp;
                    dist2 = curLen(cLin2, cLin2.Segments[0].StartNode, nextPt);
                }
            }
            return cv;
        }

        /// <summary>
        /// Finds the first crossing of the curve with the line Y = yz or Z = yz (as in cirxLine),
        /// searching from seg when fromStart is 0 and from the first segment otherwise. Returns 1
        /// with the point in nextPt, its segment in seg and its distance from the curve start in
        /// dist; 0 when no segment is cut; -1 for an empty curve. With fromStart 0 a hit equal to
        /// nextPt is skipped, or the segment's second crossing is taken, so repeated calls step
        /// along the crossings.
        /// </summary>
        public static int curxLine(int fromStart, MSegmentedObject cLin, MEnumLineDirection lineDir, double yz, ref MPoint nextPt, ref int seg, ref double dist)
        {
            int cv = 0;
            int i = 0;
            int last1Seg;
            var pNew = new MPoint();
            var pHelp = new MPoint();
            int iter = 0;
            int iseg;
            switch (fromStart)
            {
                case 0:
                    iseg = seg;
                    break;
                default:
                    iseg = 0;
                    break;
            }
            last1Seg = cLin.Segments.Count + 1;
            if (last1Seg < 2)
            {
                cv = -1;
            }
            else
            {
                do
                {
                    // iter records how many crossings the segment reported: 0, 1 or 2.
                    switch (cirxLine(cLin.Segments[iseg], lineDir, yz, ref pNew, ref pHelp))
                    {
                        case MEnumIntersect.CIRX0A:
                        case MEnumIntersect.CIRX0B:
                            iter = 0;
                            break;
                        case MEnumIntersect.CIRX1:
                            iter = 1;
                            break;
                        case MEnumIntersect.CIRX2B:
                        case MEnumIntersect.CIRX2A:
                            iter = 2;
                            break;
                    }
                    if (iter != 0)
                    {
                        // With fromStart set, the first crossing found is accepted without
                        // comparing it to nextPt.
                        if (fromStart != 0)
                        {
                            nextPt = pNew;
                            cv = 1;
                            i = 1;
                            seg = iseg;
                        }
                        else
                        {
                            if (MUtil.same_val(pNew.Y, nextPt.Y) && MUtil.same_val(pNew.Z, nextPt.Z))
                            {
                                if (iter == 2 && (!MUtil.same_val(pHelp.Y, nextPt.Y) || !MUtil.same_val(pHelp.Z, nextPt.Z)))
                                {
                                    nextPt = pHelp;
                                    cv = 1;
                                    i = 1;
                                    seg = iseg;
                                }
                            }
                            else
                            {
                                nextPt = pNew;
                                cv = 1;
                                i = 1;
                                seg = iseg;
                            }
                        }
                    }
                    if (i == 0)
                    {
                        iseg++;
                    }
                } while (i == 0 && iseg <= last1Seg - 2);
                if (i != 0)
                {
                    dist = curLen(cLin, cLin.Segments[0].StartNode, nextPt);
                }
            }
            return cv;
        }

        /// <summary>
        /// Builds a temporary arc from start, end, centre and radius and intersects it as the
        /// segment version does; cirRotDir picks the rotation, so the arc sweeps at most a half
        /// turn from start to end.
        /// </summary>
        public static MEnumIntersect cirxLine(MPoint start, MPoint end, MPoint center, double radius, MEnumLineDirection lineDir, double yz, ref MPoint pNew1, ref MPoint pNew2)
        {
            MEnumRotationDirection rotDir = cirRotDir(start, end, center);

            var arc = new MSegment
            {
                StartNode = new MNode(),
                EndNode = new MNode()
            };
            arc.StartNode.SetCoordinates(start);
            arc.EndNode.SetCoordinates(end);
            arc.Centre.SetCoordinates(center);
            arc.RotationDirection = rotDir;
            arc.SetRadius(radius);

            return cirxLine(arc, lineDir, yz, ref pNew1, ref pNew2);
        }

        /// <summary>
        /// Distance from p to the nearest point q of the segment; arc and p are only read. A p on
        /// the segment gives 0 with q = p. Otherwise the nearest point of the full line or circle
        /// becomes q if it lies on the segment; if not, the nearer end node does, and a tie goes to
        /// the end node. A p at an arc's centre is equally far from the whole arc and returns the
        /// radius with q at the start.
        /// </summary>
        public static double distPoint2Seg(ref MSegment arc, ref MPoint p, ref MPoint q)
        {
            double minDist = 0.0;
            double r = arc.Radius;
            double aLine;
            double bLine;
            double cLine;
            var t = new MPoint(arc.StartNode.Y, arc.StartNode.Z);
            double x = p.Y;
            double y = p.Z;
            double dist;

            if (curSegChk(arc, p))
            {
                q.Y = p.Y;
                q.Z = p.Z;
                return 0.0;
            }

            if (MUtil.same_val(r, 0.0))
            {
                // For a straight segment t is the foot of the perpendicular from p, from two line
                // equations with determinant aLine = −|end − start|². For segment (0,0)→(10,0) and
                // p = (3,4): aLine = −100, bLine = 0, cLine = −30, t = (3,0), distance 4. p =
                // (13,4) gives t = (13,0), off the segment, so q is the end (10,0) at distance 5.
                aLine = -(arc.EndNode.Y - arc.StartNode.Y) * (arc.EndNode.Y - arc.StartNode.Y) - (arc.EndNode.Z - arc.StartNode.Z) * (arc.EndNode.Z - arc.StartNode.Z);
                bLine = arc.StartNode.Y * arc.EndNode.Z - arc.EndNode.Y * arc.StartNode.Z;
                cLine = x * (arc.StartNode.Y - arc.EndNode.Y) + y * (arc.StartNode.Z - arc.EndNode.Z);
                // A zero-length segment has no direction, so the start node is taken as the
                // nearest point.
                if (MUtil.same_val(aLine, 0.0))
                {
                    q.Y = arc.StartNode.Y;
                    q.Z = arc.StartNode.Z;
                    return MUtil.hypot(q.Y - x, q.Z - y);
                }

                t.Y = (bLine * (arc.StartNode.Z - arc.EndNode.Z) - cLine * (arc.StartNode.Y - arc.EndNode.Y)) / aLine;
                t.Z = (cLine * (arc.EndNode.Z - arc.StartNode.Z) - bLine * (arc.StartNode.Y - arc.EndNode.Y)) / aLine;
            }
            else
            {
                dist = MUtil.hypot(x - arc.Centre.Y, y - arc.Centre.Z);
                if (MUtil.same_val(dist, 0.0))
                {
                    q.Y = arc.StartNode.Y;
                    q.Z = arc.StartNode.Z;
                    return r;
                }

                // For an arc t is p pushed radially onto the circle: centre + r·(p − centre)/|p −
                // centre|.
                t.Y = arc.Centre.Y + r / dist * (x - arc.Centre.Y);
                t.Z = arc.Centre.Z + r / dist * (y - arc.Centre.Z);
            }

            if (curSegChk(arc, t))
            {
                q.Y = t.Y;
                q.Z = t.Z;
            }
            else
            {
                if (MUtil.hypot(arc.EndNode.Y - x, arc.EndNode.Z - y) > MUtil.hypot(arc.StartNode.Y - x, arc.StartNode.Z - y))
                {
                    q.Y = arc.StartNode.Y;
                    q.Z = arc.StartNode.Z;
                }
                else
                {
                    q.Y = arc.EndNode.Y;
                    q.Z = arc.EndNode.Z;
                }
            }
            minDist = MUtil.hypot(q.Y - x, q.Z - y);

            return minDist;
        }

        /// <summary>
        /// Nearest point q on the whole curve to p, with its segment index in seg and the distance
        /// as the result. Segments are visited in order through the list's iterator; the first
        /// always sets the minimum and later ones replace it only when strictly closer, so a tie
        /// keeps the earlier segment. An empty curve returns 0 and leaves q and seg unchanged.
        /// </summary>
        public static double distPoint2Curve(MSegmentedObject cLin, MPoint p, ref MPoint q, ref int seg)
        {
            double minDist = 0;
            double d;
            var pMin = new MPoint();

            int i = 0;
            var it = cLin.Segments.InitIterator();

            int last = cLin.Segments.Count;
            while (i < last)
            {
                MSegment cItem = it.Current();
                d = distPoint2Seg(ref cItem, ref p, ref pMin);
                if (d < minDist || i==0)
                {
                    minDist = d;
                    // q gets copies of the coordinates, because pMin is reused and overwritten for
                    // the next segment.
                    q.Y = pMin.Y;
                    q.Z = pMin.Z;
                    seg = i;
                }
                ++i;
                ++it;
            }
            return minDist;
        }
    }

}
