namespace GALDALOR.ShipRules.Common.Model.MetaData
{
    public enum EnumColumnType
    {
        Undefined,
        Input,
        MinMax,
        Target,
        xPos
    };
}
