namespace GALDALOR.Nauticus.Hull.CrossSection {

    public class MCapacityModel : MPanelObject {
        public int RowID { get { return _rowID; } set { _rowID = value; } }
        public int ID { get { return _ID; } set { _ID = value; } }
        public int PanelID { get { return _panelID; } set { _panelID = value; } }
        public double XPosition;
        public MEnumElementType ElementType;

        public MList<MPlate> Plates = new MList<MPlate>();
        public MList<MStiffener> Stiffeners = new MList<MStiffener>();
        public MList<MTransverseStiffener> TransverseStiffeners = new MList<MTransverseStiffener>();
        
        public bool HasHoggingLoads;
        public bool HasSaggingLoads;
        public double EfficiencyParameterHog;
        public double EfficiencyParameterSag;
        public double ULSShear;

        private int _rowID = -1;
        private int _ID = -1;
        private int _panelID = -1;

        public double FrameNo { get { return XPosition; } set { XPosition = value; } }

        /// <summary>Whether the model carries hull girder axial load: its hogging and its sagging results.</summary>
        public bool IsInTension => HasHoggingLoads;
        public bool IsInCompression => HasSaggingLoads;

        /// <summary>
        /// Moves the model to startDistance along the panel, then sets the breadth to the covered
        /// stretch, e.g. start 1.0 and end 3.5 give a breadth of 2.5.
        /// </summary>
        public void InitializeCapacityModel(int rowID, MPanel panelP, int IDP, int panelIDP, double XPositionP, MEnumElementType elmTypeP, double startDistance, double endDistance) {
            _rowID = rowID;
            Panel = panelP;
            ID = IDP;
            PanelID = panelIDP;
            XPosition = XPositionP;
            ElementType = elmTypeP;
            move(startDistance);
            //calculate the breadth of the capacity model inside the panel. 
            //this results in a panel with width of startDistance and a plate breadth of endDistance - startDistance
            Breadth = endDistance - startDistance;

        }

        /// <summary>
        /// Area-weighted averages over the plates overlapping this model's stretch; always returns
        /// true.
        /// </summary>
        public bool CalculateAverageYieldAndThickness(out double thickness, out double yield) {
            //area to loop through
            var curveStart = this.CurveDistance;
            var curveEnd = this.getEndCurveDistance();
            var exitLoop = false;
            double accArea = 0;
            double accSigmaT = 0;

            //loop through all plates and increment data
            MPanelIterator<MPlate> iter = Panel.Plates.InitIterator();
            // Plates are read in curve order, so the first plate starting beyond the model's end
            // stops the loop.
            while (iter.Current() != null && !exitLoop) {
                MPlate plate = iter.Current();
                if (plate.CurveDistance <= curveEnd) {
                    // A plate that ends at or before the model's start does not overlap it and is
                    // skipped.
                    if(plate.getEndCurveDistance() <= curveStart) { //this is for modeling U-beams
                    } else {
                        //check if current plate matches the area under calc.
                        //the idea is to take curveStart + begin of plate and curveEnd + end of plate
                        //then call min of all values and max of all values and take diff.
                        //effective area is diff * thickness
                        var startPos = curveStart > plate.CurveDistance ? curveStart : plate.CurveDistance;
                        var endPos = curveEnd < (plate.getEndCurveDistance()) ? curveEnd : (plate.getEndCurveDistance());
                        // Overlap length times thickness, e.g. model 1.0 to 3.0 over plate 2.0 to
                        // 5.0 at thickness 0.012 gives 0.012.
                        var partArea = (endPos - startPos) * plate.Thickness;
                        accArea += partArea;
                        accSigmaT += (partArea) * plate.Material.SigmaF;
                    }
                }
                else {
                    exitLoop = true;
                }
                iter++;
            }
            
            // Average thickness is the covered area spread over the whole breadth, so gaps with no
            // plate lower it; a zero breadth divides by zero.
            thickness = accArea/Breadth;
            // Yield strength weighted by area; with no overlapping plate accArea is zero and the
            // result is NaN.
            yield = accSigmaT / accArea;
            return true;
        }     
    }
}
