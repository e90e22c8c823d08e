/*
 * Plain settable-property holder for one row's column metadata, with no logic or checks;
 * MetaDataProvider exposes it as its only metadata type, looked up by class name.
 */
namespace GALDALOR.ShipRules.Common.Model.MetaData
{


    public class RowMetaData
    {
        public string Name { get; set; }

        public string ParameterType { get; set; }

        public EnumColumnType ColumnType { get; set; }

        public int NumberOfDecimals { get; set; }

        public int TargetColumn { get; set; }

        public EnumColumnVisible ColumnVisible { get; set; }

        public string Description { get; set; }

        public string CustomFormat { get; set; }

    }
}
