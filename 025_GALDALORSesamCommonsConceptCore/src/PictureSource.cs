using System.ComponentModel.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Chooses whether a picture follows the view setting or the user's choice.
    /// </summary>
    public enum PictureSource
    {
        FromViewSetting = 0,
        UserSpecified = 1
    }
}
