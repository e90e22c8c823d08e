/*
 * Lists ten input kinds: loads, verification, offsets and generator offsets with their multi
 * forms, and multi verification is split into shaft, shrink fit and flange.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public enum InputTypeEnum
    {
        Loads,
        Verification,
        Offsets,
        MultiLoads,
        MultiVerificationShaft,
        MultiVerificationShrinkFit,
        MultiVerificationFlange,
        MultiOffsets,
        GeneratorOffsets,
        MultiGeneratorOffsets
    }
}
