namespace GALDALOR.Commons.Plugin.Model
{
    public enum WsShareTypes
    {
        /// <summary>
        /// Negative value: the check failed, which is not the same as Unknown at zero.
        /// </summary>
        FailToDetermine = -1,
        Unknown = 0,
        NotShared = 1,
        SharedShip = 2,
        /// <summary>
        /// Shares only part of the vessel's basis data.
        /// </summary>
        Inherit = 3
    }
}
