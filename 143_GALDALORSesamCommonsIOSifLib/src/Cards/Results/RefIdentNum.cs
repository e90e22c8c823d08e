namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
    /// <summary>
    /// <para>'REFERENCE IDENTIFICATION NUMBER' parameter Values.</para>
    /// <para>Numbers for identification of a reference tables that is used with some card. 
    /// <list type="bullet">
    /// <item><term>1</term><description>Response frequency number.</description></item>
    /// <item><term>2</term><description>Time instant number.</description></item>
    /// <item><term>3</term><description>Unused.</description></item>
    /// <item><term>4</term><description>Load Parameter number.</description></item>
    /// <item><term>5</term><description>Wave Direction number. </description></item>
    /// <item><term>6</term><description>Unused.</description></item>
    /// <item><term>7</term><description>Excitation frequency number.</description></item>
    /// <item><term>8</term><description>Unused.</description></item>
    /// <item><term>9</term><description>Critical Load Level number.</description></item>
    /// <item><term>10</term><description>External Load Case number.</description></item>
    /// </list></para></summary>
    public enum RefIdentNum
    {
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        RespFreqNum = 1,
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        TimeInstantNum = 2,
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        Unused1 = 3,
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        LoadParamNum = 4,
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        WaveDirNumber = 5,
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        Unused2 = 6,
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        ExcitationFreqNum = 7,
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        Unused3 = 8,
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        CriticalLoadLevelNumber = 9,
        /// <summary> <inheritdoc cref="RefIdentNum"/> </summary>
        ExtLoadCaseNum = 10
    }
}
