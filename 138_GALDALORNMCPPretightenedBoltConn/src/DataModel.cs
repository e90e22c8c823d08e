/*
 * Root of the pretightened bolt connection input, serialized as the XML element
 * PretightenedBoltConnection with no namespace. It groups geometry, thread, material and
 * pretightening sections. CreateInstance builds a model with every section present and shares one
 * ThreadData object between the model and its geometry section.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.Brix.Units;


namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    [XmlRoot("PretightenedBoltConnection", Namespace = "", IsNullable = false)]
    public class DataModel : DataModelBase
    {
        public override IList<NotifyPropertyChangedBase> Children
        {
            get
            {
                // A new list is built on each read, and it holds geometry, thread and
                // pretightening data; MaterialData is not among these children.
                return new List<NotifyPropertyChangedBase>()
                {
                    GeometryData, ThreadData, PretighteningData
                };
            }
        }

        [ParameterDescription(DisplayName = "Geometry data")]
        public GeometryData GeometryData { get; set; }
        
        [ParameterDescription(DisplayName = "Thread data")]
        public ThreadData ThreadData { get; set; }
        
        [ParameterDescription(DisplayName = "Material data")]
        public MaterialData MaterialData { get; set; }
        
        [ParameterDescription(DisplayName = "Pretightening data")]
        public PretighteningData PretighteningData { get; set; }


        public static DataModel CreateInstance()
        {
            var threadData = new ThreadData();
            var dataModel = new DataModel
            {
                GeometryData = new GeometryData(),
                MaterialData = new MaterialData(),
                ThreadData = threadData,
                PretighteningData = new PretighteningData()
            };
            // Points the geometry section at the very ThreadData instance held by the model, so
            // both read the same thread values. This must run after the initializer, because the
            // sections only exist once it completes.
            dataModel.GeometryData.ThreadData = dataModel.ThreadData;
            return dataModel;
        }
    }
}
