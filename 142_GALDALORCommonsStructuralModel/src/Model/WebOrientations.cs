namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum WebOrientations
    {
        /// <summary>
        /// Normal is the default; UserDefined implies an orientation given elsewhere.
        /// </summary>
        Normal,
        Vertical,
        Horizontal,
        GlobalX,
        GlobalY,
        GlobalZ,
        InPlaneX,
        InPlaneY,
        InPlaneZ,
        UserDefined,
        // names the cross-section plugin (269) uses
        HORIZONTAL_OF_FRAME_LINE,
        HalfAlongNormalFullAlongTransverse,
        MinAngleWithTransverseDirection,
        Parallel,
        PerpAlways,
        PerpOnPort,
        PerpOnStarboard,
        PortSide,
        StarboardSide,
        TRANSV_ON_OUTER_SHELL,
        VERTICAL_OF_FRAME_LINE,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        Meridianal,
        NoSetting,
        Tangential,
        // the scantlings editor (189): the set-as-default web orientations and the girder dialog's follow-approach directions
        HLStraight,
        HLInverted,
        HLCanted,
        VLCanted,
        FollowApproach_PortToStarboard,
        FollowApproach_StarboardToPort
    }
}
