/*
 * Provides ready-made 16x16 WPF Image elements for context menu items, each loaded from a 32x32
 * PNG that is scaled down on display. Every field has a static initializer that builds one Image
 * whose BitmapImage uses a pack URI pointing into the Icons/32x32 folder of the
 * GALDALOR.Nauticus.Commons.PresentationCore assembly. The images are created before any field of
 * the class is first read and are then shared by every caller. A WPF element can have only one
 * visual parent at a time, so each field's Image can appear in only one place at once.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class ContextMenuImages
{
    /// <summary>
    /// Loads AddConcept32.png. The part after "component/" must match a file compiled as a resource
    /// into the named assembly, exactly as written.
    /// </summary>
    public static Image CmAddPlusImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/AddConcept32.png"))
    };

    public static Image CmAddPlateImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_Plate32.png"))
    };
    public static Image CmAddCutOutImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_CutOut32.png"))
    };
    /// <summary>
    /// Loads NH_LogitudinalStiffeners32.png, the same file that CmAddMainFrameImage loads, so those
    /// two menu entries show the same picture.
    /// </summary>
    public static Image CmAddStiffenerImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_LogitudinalStiffeners32.png"))
    };

    /// <summary>
    /// Loads NH_LngStiffener32.png, which is a different file from the one CmAddStiffenerImage
    /// uses.
    /// </summary>
    public static Image CmAddLStiffenerImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_LngStiffener32.png"))
    };

    public static Image CmAddTrvStiffenerImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_TrvStiffener32.png"))
    };

    /// <summary>
    /// Shares its icon file with CmAddStiffenerImage but is a separate Image element, so both can
    /// be shown at the same time.
    /// </summary>
    public static Image CmAddMainFrameImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/NH_LogitudinalStiffeners32.png"))
    };
    
    public static Image CmDeleteImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Delete32.png"))
    };
    
    public static Image CmViewSettingsImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/ViewSettting32.png"))
    };
    
    public static Image CmIsoViewImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/IsoView32.png"))
    };
    
    public static Image CmFrontViewImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/FrontView32.png"))
    };
    
    public static Image CmSideViewImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/SideView32.png"))
    };
    
    public static Image CmTopViewImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/TopView32.png"))
    };
    
    public static Image CmResetViewImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/ResetView32.png"))
    };
    
    /// <summary>
    /// The fit-to-view entry uses the ZoomExtents32.png icon.
    /// </summary>
    public static Image CmFitToViewImage = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/ZoomExtents32.png"))
    };
    
    /// <summary>
    /// Unlike the other fields, this name has no "Image" suffix; it loads Cut32.png.
    /// </summary>
    public static Image CmShowClippingPlanes = new Image
    {
        Height = 16,
        Width = 16,
        Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Cut32.png"))
    };
}
