/*
 * Groups the segments, stiffeners and plates that form one panel of the section. Segments are
 * linked both ways: adding one also points its Panel back at this panel, which SfNode reads for
 * the shear efficiency.
 */
using System;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfPanel
    {
        public double ShearForceZ1;
        /// <summary>
        /// Starts at 1.0; SfNode treats 1e-6 or less as a panel carrying no shear flow.
        /// </summary>
        public SfFractionValue ShearEfficiency = (SfFractionValue)(1.0);
        public SfSegments Segments = new SfSegments();
        public SfStiffeners Stiffeners = new SfStiffeners();
        public SfPlates Plates = new SfPlates();

        public int NumberOfInstances = 2;
        public string ScriptId 	= "Shear Flow panel";
        public string UserName 	= "Shear Flow panel";
  		public bool   VisibleInPlot = true;
        public SfPanel()
        {
        }
        public SfPanel(SfSegment firstSegm, SfStiffener firstStiff, SfPlate firstPlate)
        {
            if (firstSegm != null)
            {
                Segments.AddAtTail(firstSegm);
                firstSegm.Panel = this;
            }
            if (firstStiff != null)
            {
                Stiffeners.AddAtTail(firstStiff);
            }
            if (firstPlate != null)
            {
                Plates.AddAtTail(firstPlate);
            }
        }
        /// <summary>
        /// The constructor appends its first segment at the tail, while later segments go through
        /// AddAtEndCurveDist. A segment already in another panel is pointed here but stays in that
        /// panel's list.
        /// </summary>
        public void AddSegment(SfSegment aSegm)
        {
            if (aSegm == null)
            {
                return;
            }
            Segments.AddAtEndCurveDist(aSegm);
            aSegm.Panel = this;
        }
        public void AddStiffener(SfStiffener aStiff)
        {
            if (aStiff != null)
            {
                Stiffeners.AddAtTail(aStiff);
            }
        }
        public void AddPlate(SfPlate aPlate)
        {
            if (aPlate != null)
            {
                Plates.AddAtTail(aPlate);
            }
        }
        public override string ToString()
        {
            return "SfPanel, Segments = " + Segments.Count() + ", Plates = " + Plates.Count() + ", Stiffs = " + Stiffeners.Count();
        }
    }
}
