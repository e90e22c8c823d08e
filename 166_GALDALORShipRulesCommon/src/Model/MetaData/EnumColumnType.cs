namespace GALDALOR.ShipRules.Common.Model.MetaData
{
    public enum EnumColumnType
    {
        Undefined,
        Input,
        MinMax,
        Target,
        xPos,
        // kinds the rule service's result tables use (245): a column plotted along the profile, the dynamic and
        // constant columns and the data columns of the import diagnostics tables
        ProfilePlot,
        ColumnDynamic,
        ColumnConstant,
        Data
    };
}
