using GALDALOR.Brix.Units;
using System.Collections.Generic;


namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Combines matching vertical and horizontal bearing loads into a resultant magnitude and a
    /// direction angle per bearing.
    /// </summary>
    public class BearingResultantForceResult
    {
        private readonly BearingLoadResult _verticalReactions;
        private readonly BearingLoadResult _horizontalReactions;

        /// <summary>
        /// Holds the resultant force in each bearing position
        /// </summary>
        private readonly List<double> _resultantForces = new List<double>();

        /// <summary>
        /// Holds vertical bearings force
        /// </summary>
        private List<double> _verticalLoads = new List<double>();

        /// <summary>
        /// Holds horizontal bearings force
        /// </summary>
        private List<double> _horizontalLoads = new List<double>();

        /// <summary>
        /// List of angles of resultant force components related to vertical and horizontal
        /// </summary>
        private readonly List<string> _reactionAngles = new List<string>();

        /// <summary>
        /// Result holder for digesting bearing reaction results and calculating the resultant force and angles of reaction
        /// </summary>
        /// <param name="verticalLoads"></param>
        /// <param name="horizontalLoads"></param>
        public BearingResultantForceResult(BearingLoadResult verticalLoads, BearingLoadResult horizontalLoads)
        { 
            _verticalReactions = verticalLoads;
            _horizontalReactions = horizontalLoads;
        }

        public List<double> ResultantForces
        {
            get { return _resultantForces; }
        }



        public List<double> VerticalLoads
        {
            get { return _verticalLoads; }
        }

        public List<double> HorizontalLoads
        {
            get { return _horizontalLoads; }
        }



        public List<string> ReactionAngles
        {
            get { return _reactionAngles; }
        }

        /// <summary>
        /// Resets the lists
        /// </summary>
        public void Reset()
        {
            ResultantForces.Clear();
            VerticalLoads.Clear();
            HorizontalLoads.Clear();
            ReactionAngles.Clear();
        }

        /// <summary>
        /// Extracts the horizontal and vertical force components from the load results, sums them together to
        /// find their resultant force, and calculates the angle of the reaction.
        /// </summary>
        public void CalculateResultantForce()
        {
            // The load lists are taken from the results each time this runs, replacing any earlier
            // lists. The resultant and angle lists are only appended to, so call Reset before
            // recalculating to avoid duplicates.
            _verticalLoads = _verticalReactions.Loads;
            _horizontalLoads = _horizontalReactions.Loads;

            // The horizontal list is assumed to be at least as long as the vertical one, with
            // entries paired by index.
            for (int i = 0; i < _verticalLoads.Count  ; i++)    
            {
                //found by simple pythagoras method
                var resultantforce = (System.Math.Sqrt(System.Math.Pow(_verticalLoads[i], 2) + System.Math.Pow(_horizontalLoads[i], 2))); 
                _resultantForces.Add(resultantforce);

                // The angle is measured from vertical toward horizontal and ranges from -180 to
                // 180 degrees. For example, V=-3 and H=4 gives atan(-4/3) = -53.13, plus 180,
                // which is 126.87. Atan alone covers only ±90, so the quadrant is fixed up by
                // sign.
                string resultantReactionAngle;
                    // Calculate resultant force angle in degress (the string version)
                    if (_horizontalLoads[i] > 0)
                    {
                        if (_verticalLoads[i] > 0)
                        {
                            // With V=3 and H=4 this gives atan(4/3) = 53.13 degrees.
                            resultantReactionAngle =
                                System.Math.Round((System.Math.Atan((_horizontalLoads[i] /
                                    _verticalLoads[i])) * Angle.Radian).ConvertTo(Angle.Degree), 2).ToString("F2");
                        }
                        else if (_verticalLoads[i] < 0)
                        {
                            resultantReactionAngle =
                                (180.0 + System.Math.Round((System.Math.Atan(
                                    (_horizontalLoads[i] / _verticalLoads[i])) * Angle.Radian).ConvertTo(Angle.Degree),
                                    2)).ToString("F2");
                        }
                        else
                        {
                            resultantReactionAngle = 90.0.ToString("F2");
                        }

                    }
                    else if (_horizontalLoads[i] < 0)
                    {
                        if (_verticalLoads[i] > 0)
                        {
                            resultantReactionAngle =
                                System.Math.Round((System.Math.Atan((_horizontalLoads[i] /
                                    _verticalLoads[i])) * Angle.Radian).ConvertTo(Angle.Degree), 2).ToString("F2");
                        }
                        else if (_verticalLoads[i] < 0)
                        {
                            // In the third quadrant 180 is subtracted, keeping the result
                            // negative. For example, V=-3 and H=-4 gives 53.13 - 180 = -126.87.
                            resultantReactionAngle =
                                (-180.0 + System.Math.Round((System.Math.Atan(
                                    (_horizontalLoads[i] / _verticalLoads[i])) * Angle.Radian).ConvertTo(Angle.Degree),
                                    2)).ToString("F2");
                        }
                        else
                        {
                            resultantReactionAngle = (-90.0).ToString("F2");
                        }

                    }
                    else
                    {
                        if (_verticalLoads[i] > 0)
                        {
                            resultantReactionAngle = 0.0.ToString("F2");
                        }
                        else if (_verticalLoads[i] < 0)
                        {
                            resultantReactionAngle = 180.0.ToString("F2");
                        }
                        else
                        {
                            // With both components zero there is no direction, so a dash is stored
                            // instead of a number.
                            resultantReactionAngle = "-";
                        }
                    }


                // Exactly one angle is added per resultant force, so both lists stay
                // index-aligned.
                ReactionAngles.Add(resultantReactionAngle);
            }
        }
    }
}
