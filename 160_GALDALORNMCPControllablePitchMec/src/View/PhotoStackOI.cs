/*
 * Supplies the seven photos for the strip's OI set and maps each OI tab name to a window start and
 * a strip position. The ShowCurrentPagePhoto mapping relies on the collection following the order
 * of the Add calls.
 */
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.ControllablePitchMechanism.View;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    public class PhotoStackOI : PhotoStack
    {
        public override void AddPhotoToPhotoCollection()
        {
            // Clearing first keeps a second call from appending duplicates and shifting the
            // indices used below.
            PhotoCollection.Clear();
            // Add images that is related to OI and have a Short name.
            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/GeneralOI.png"));
            PhotoCollection[0].ImageName = "General";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/PropellerBladeOI.png"));
            PhotoCollection[1].ImageName = "Propeller Blade";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/BladeBoltOI.png"));
            PhotoCollection[2].ImageName = "Blade Bolt";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/PropellerHubAndBladeCarrierOI.png"));
            PhotoCollection[3].ImageName = "Propeller Hub and Blade Carrier";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/CrankPinOI.png"));
            PhotoCollection[4].ImageName = "Crank Pin";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/GuideBlockRetainingWallOI.png"));
            PhotoCollection[5].ImageName = "Guide Block and Retaining Wall";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/PushPullRodOI.png"));
            PhotoCollection[6].ImageName = "Push Pull Rod";
        }
        /// <summary>
        /// Each pair is (first thumbnail index, strip position), so the selected photo is their
        /// sum: tabOpCrp gives 2 + 2 = 4, Crank Pin, and tabOpPp gives 2 + 4 = 6, the last photo. A
        /// start of 2 is the highest that still leaves five photos in the window, and an unknown
        /// name changes nothing.
        /// </summary>
        public override void ShowCurrentPagePhoto(string pageName)
        {
            if (pageName == "tabOpGeneral")
                this.RefreshPhotos(0, 0);
            else if (pageName == "tabOpPropellerBlade")
                this.RefreshPhotos(0, 1);
            else if (pageName == "tabOpBladeBolt")
                this.RefreshPhotos(0, 2);
            else if (pageName == "tabOpBlc")
                this.RefreshPhotos(1, 2);
            else if (pageName == "tabOpCrp")
                this.RefreshPhotos(2, 2);
            else if (pageName == "tabOpRw")
                this.RefreshPhotos(2, 3);
            else if (pageName == "tabOpPp")
                this.RefreshPhotos(2, 4); 
        }
    }
}
