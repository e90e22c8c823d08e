/*
 * Holds an aft and a forward length for a cross-section part and shows them as frame numbers,
 * taken from the first frame table in the current workspace. The frame properties convert between
 * positions and frame numbers through that table. They return null when there is no table or no
 * part. The setters only accept a position that keeps aft below forward. UpdateExtent copies
 * expressions in and raises change notices for both frame numbers and the description.
 * WorkspaceService must be set before any frame property is used, since every accessor reads
 * through it.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using System;
using System.Globalization;
using System.Linq;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class ExtentViewModel : Observable
    {

        public IWorkspaceService WorkspaceService { get; set; }
        public CrossSection.Plugin.Model.CrossSectionPart CsPart { get; set; }

        public ExtentViewModel()
        {
            // Both lengths exist from construction, so the frame accessors and UpdateExtent can
            // read them without null checks.
            Aft = new LengthParameter();
            Fwd = new LengthParameter();
        }

        public String AftFrame
        {
            get
            {
                // Only the first FrameTable child of the workspace is used, and with none the
                // frame number is null.
                var frameTable = WorkspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                if (frameTable != null)
                {
                    if (CsPart == null)
                        return null;
                    // The frame lookup takes the aft position in millimetres, and the frame number
                    // is formatted with the invariant culture.
                    return frameTable.GetFrameNoAtPos(
                        Aft.ValueInMillimeter).ToString(CultureInfo.InvariantCulture);
                }
                return null;
            }
            set
            {
                var frameTable = WorkspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                if (frameTable != null && CsPart != null)
                {
                    //	Calculate Position from (Current) Frame Spacing
                    String pos = frameTable.Convert_FrameToPos(value);

                    // A frame that cannot be converted leaves Aft unchanged.
                    if (pos == null)
                        return;

                    // convert mm to m
                    var tempAft = new LengthParameter(double.Parse(pos) / 1000);

                    // Make sure Aft is less than Fwd
                    if (tempAft.ValueInMeter < Fwd.ValueInMeter)
                        Aft.ValueInMeter = tempAft.ValueInMeter;
                }
            }
        }

        public String FwdFrame
        {
        	get
            {
                var frameTable = WorkspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
				if (frameTable != null)
				{
                    if (CsPart == null)
                        return null;
					return frameTable.GetFrameNoAtPos(Fwd.ValueInMillimeter).ToString(CultureInfo.InvariantCulture);
				}
                return null;
            }
            set
            {
                var frameTable = WorkspaceService.CurrentWorkspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                if (frameTable != null && CsPart != null)
                {
                    //	Calculate Position from (Current) Frame Spacing
                    String pos = frameTable.Convert_FrameToPos(value);

                    if (pos == null)
                        return;

                    // The table returns millimetres, so "12000" becomes 12 m. It is kept only if
                    // strictly greater than Aft, so an equal value is rejected as well.
                    var tempFwd = new LengthParameter(double.Parse(pos) / 1000);
                    // Make sure Fwd is greater than Aft
                    if (tempFwd.ValueInMeter > Aft.ValueInMeter)
                        Fwd.ValueInMeter = tempFwd.ValueInMeter;
                    
                }
            }
        }

        public void UpdateExtent(LengthParameter aft, LengthParameter fwd)
        {
            Aft.Expression = aft.Expression;
            Fwd.Expression = fwd.Expression;
            // Notices are raised after both expressions are set, so the description is rebuilt
            // with both new frame numbers.
            RaisePropertyChanged(() => AftFrame);
            RaisePropertyChanged(() => FwdFrame);
            RaisePropertyChanged(() => Description);
        }

        /// <summary>
        /// Get or set the aft position.
        /// </summary>
        public LengthParameter Aft { set; get; }

        /// <summary>
        /// Get or set the fwd position.
        /// </summary>
        public LengthParameter Fwd { set; get; }


        public String Description
        {
            get
            {
            	// Gives e.g. "(10 - 25)". With no frame table or part, both parts are null and
            	// concatenate to "( - )".
            	return "(" + AftFrame + " - " + FwdFrame + ")";
            }
        }

        /// <summary>
        /// Get or set the enabled state of the extent
        /// </summary>
        public Boolean IsEnabled { set; get; }
        
    }
}
