namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards
{
    /// <summary>
    /// <para><see cref="Bc"/> card, 'Fix' parameter Values.</para>
    /// <para>When bit equal 0 freedome is free with respect to prescribed transformation.
    /// <list type="bullet">
    /// <item><term>0</term><description>FreeToStay - Free to stay. </description></item>
    /// <item><term>1</term><description>FixedAtZero - Fixed at zero. </description></item>
    /// <item><term>2</term><description>Prescribed - Prescribed. (1,2,3,4,5,6,7,10,12,13,14,16,17,18,100-128)*</description></item>
    /// <item><term>3</term><description>LinearlyDependent - Linearly dependent. (Scaling value is used if Card referenced by TDEP is of type DISP.)</description></item>
    /// <item><term>4</term><description>RetainedDegree - Retained degree of freedom when Guyan Reduction with the <see cref="Guyan"/> card type STIF is applied*.</description></item></list>
    /// The default value is 0. Note: When parameter Fix equals 2 then prescribed MPC constraint has a reference 
    /// in its DOFTYPE parameter.For translational DOF, id 1 indicates that 
    /// the affected DOF is free to move it a coupling relationship is established between the 
    /// model DOF and reference translation; similarly for other MPC references. Only the 
    /// rotations defined by MPC entries having an id of 7, 10, 12, 13, 14, 16, 17 and 18 are 
    /// redefined to be the negative of those computed for ZRO transformation case U 
    /// overline =TD globalU overline . 
    /// Using the <see cref="MPC"/> constraint the user may construct multiselection boundary 
    /// conditions. For such case each MPC constraint has an unique reference to define its 
    /// DOF.This reference number is made negative when used by a <see cref="Bc"/> card. 
    /// 
    /// This is done to differentiate such an MPC set from those by reactions: When B.C. 
    /// refers to an MPC set, this set is applied simultaneously with all other MPC sets,
    /// attributed by the the thumb rule: 
    /// The transformation associated with this reference is linear only in the DOF 
    /// referenced by the MPC set and the MPC set for local coordinate systems placed at 
    /// surface. Hence, the effect of using an MPC set as boundary conditions is the same 
    /// regardless the coordinate system used.
    /// </para>
    /// </summary>
    public enum BcFix
    {
        /// <summary> <inheritdoc cref="BcFix"/>. </summary>
        FreeToStay = 0,
        /// <summary> <inheritdoc cref="BcFix"/> </summary>
        FixedAtZero = 1,
        /// <summary> <inheritdoc cref="BcFix"/> </summary>
        Prescribed = 2,
        /// <summary> <inheritdoc cref="BcFix"/> </summary>
        LinearlyDependent = 3,
        /// <summary> <inheritdoc cref="BcFix"/> </summary>
        RetainedDegree = 4
    }
}
