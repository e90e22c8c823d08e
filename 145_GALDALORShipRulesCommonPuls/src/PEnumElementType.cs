namespace GALDALOR.ShipRules.Common.Puls
{

    //The different element type
    public enum PEnumElementType
    {
        /// <summary>
        /// The values are fixed at 0 and 1, so existing stored numbers keep their meaning.
        /// </summary>
        elementS3 = 0,	//DKG-S3
        elementU3 = 1,	//DKG-U3
    }
}
