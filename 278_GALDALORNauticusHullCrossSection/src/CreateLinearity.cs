/*
 * Links a start cross-section to an end cross-section by pairing their nodes in list order. Each
 * pair yields one straight segment, which is added to the linearity object's Segments. Nodes
 * beyond the shorter list are ignored. The segments use fresh node copies of the coordinates, so
 * the nodes of either section are not shared.
 */
using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;


namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class CreateLinearity : GeometryBase
    {

        /// <summary>
        /// Must hold an MLinearity for Execute to work. CanExecute does not check it, and a null
        /// value ends in a caught exception and a false result.
        /// </summary>
        private object _linobj;
        private String _frameStart;
        private String _frameEnd;

        public object Linobj
        {
            set { _linobj = value; }
            get { return _linobj; }
        }
        public String FrameStart
        {
            set { _frameStart = value; }
            get { return _frameStart; }
        }
        public String FrameEnd
        {
            set { _frameEnd = value; }
            get { return _frameEnd; }
        }


        public CreateLinearity() : base() { }

        #region ICommands Members
        public override string ToString()
        {
            return "Create Linearity ";
        }
        public override bool Execute()
        {
            bool doExecute = true;
            try
            {
                MLinearity linearity = (MLinearity)_linobj;
                int i = 0;
                // Example: 5 start nodes and 3 end nodes give 3 segments, pairing indices 0–2.
                // Segments are appended without clearing, so a second run adds the same segments
                // again.
                foreach (MNode nScript in linearity.StartCrossSection.Nodes)
                {
                    if (i < linearity.EndCrossSection.Nodes.Count)
                    {
                        MNode nWisdom = linearity.EndCrossSection.Nodes[i];
                        i++;
                        MSegment sg = new MSegment();
                        sg.StartNode = new MNode(nScript.Y, nScript.Z);
                        sg.EndNode = new MNode(nWisdom.Y, nWisdom.Z);
                        linearity.Segments.Add(sg);
                    }
                }
            }
            catch (Exception ex)
            {
                doExecute = false;
                if (CsComponent != null)
                    CsComponent.Errors.Add(new GALDALOR.Common.Message(ex));
            }
            // False when an exception was caught; it is reported in CsComponent.Errors.
            return doExecute;
        }

        public override bool CanExecute()
        {
            if (CrossSection == null)
                return false;
            return true;
        }

        /// <summary>
        /// Writes nothing, so this command leaves no journal entry.
        /// </summary>
        public override void Journalize(string journalFile)
        {
        }
        #endregion




    }
}
