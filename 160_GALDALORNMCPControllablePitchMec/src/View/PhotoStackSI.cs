/*
 * Supplies the ten photos for the strip's SI set and maps each SI tab name to a window start and a
 * strip position. Collection indices follow the order of the Add calls, which ShowCurrentPagePhoto
 * relies on.
 */
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.ControllablePitchMechanism.View;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    public class PhotoStackSI : PhotoStack
    {
        public override void AddPhotoToPhotoCollection()
        {
            // Clearing first keeps a second call from appending duplicates and shifting the
            // indices the page mapping uses.
            PhotoCollection.Clear();
            // Add images that is related to SI and have a Short name.
            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/GeneralAndPropellerBladeSI.png"));
            PhotoCollection[0].ImageName = "General and Propeller Blade";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/ServoSI.png"));
            PhotoCollection[1].ImageName = "Servo";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/ServoCylinderSI.png"));
            PhotoCollection[2].ImageName = "Servo Cylinder";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/BladeBoltShearPinSI.png"));
            PhotoCollection[3].ImageName = "Blade Bolt and Shear Pin";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/PropellerHubAndBladeCarrierSI.png"));
            PhotoCollection[4].ImageName = "Propeller Hub and Blade Carrier";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/CrankPinSI.png"));
            PhotoCollection[5].ImageName = "Crank Pin";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/GuideBlockRetainingWallSI.png"));
            PhotoCollection[6].ImageName = "Guide Block and Retaining Wall";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/PushPullRodSI.png"));
            PhotoCollection[7].ImageName = "Push Pull Rod";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/PushPullRodThreadedConnectionSI.png"));
            PhotoCollection[8].ImageName = "Push Pull Rod Threaded Connection";

            PhotoCollection.Add(new Photo("pack://application:,,,/GALDALOR.NMCP.ControllablePitchMechanism;component/Image/IceClassSI.png"));
            PhotoCollection[9].ImageName = "Ice Class Calculation";
        }

        /// <summary>
        /// The selection is the window start plus the strip position: tabCrankPin gives 3 + 2 = 5,
        /// Crank Pin, and tabIceClassInput gives 5 + 4 = 9, the last photo, which disables the
        /// right button. From tabBladeBoltShearPin to tabPpMain the selection stays in the middle
        /// slot while the window slides. The window stops at a start of 5, the highest one allowed
        /// with ten photos. An unknown name leaves the strip as it is.
        /// </summary>
        public override void ShowCurrentPagePhoto(string pageName)
        {
            if (pageName == "tabGeneral")
                this.RefreshPhotos(0, 0);
            else if (pageName == "tabServo")
                this.RefreshPhotos(0, 1);
            else if (pageName == "tabServoCylinder")
                this.RefreshPhotos(0, 2);
            else if (pageName == "tabBladeBoltShearPin")
                this.RefreshPhotos(1, 2);
            else if (pageName == "tabBladeCarrier")
                this.RefreshPhotos(2, 2);
            else if (pageName == "tabCrankPin")
                this.RefreshPhotos(3, 2);
            else if (pageName == "tabGuideBlock")
                this.RefreshPhotos(4, 2);
            else if (pageName == "tabPpMain")
                this.RefreshPhotos(5, 2);
            else if (pageName == "tabPpBoltedFlange")
                this.RefreshPhotos(5, 3);
            else if (pageName == "tabIceClassInput")
                this.RefreshPhotos(5, 4);
        }
    }
}
