/*
 * Adds two static string lists to DataModel for gathering error and calculation error messages;
 * being static, every DataModel instance and caller share the same two lists.
 */
namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    using GALDALOR.NMCP.Common.MVVM;
    using GALDALOR.NMCP.Common.Unit;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Xml.Serialization;
    using GALDALOR.NMCP.Common.Logger;

    public partial class DataModel: DataModelBase
    {
        #region DataModel
        static public List<string> CalculationErrorCollection = new List<string>();
        static public List<string> ErrorCollection = new List<string>();

        #endregion
    }
}
