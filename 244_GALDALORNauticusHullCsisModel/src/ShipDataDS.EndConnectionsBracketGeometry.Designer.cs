using System;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.CsisModel {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ShipDataDS : global::System.Data.DataSet {
        public enum EBracketType { NOBRACKET, TRIANGULAR, CIRCULAR, RADIUSBRACKET = 3, SOFTBRACKET = 4 }

        public enum EHeelType { CONVENTIONAL, SOFTHEEL, TIGHTCOLLAR, RETURNEDHEEL, HARDHEEL,
            // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
            NO_HEEL = 5, SnipedHeel, Extruded,
            // the ship data plugin's heel not yet known
            Unknown }

        public enum EToeType { NONE, SOFTTOE, SCALLOP }

        public enum ESuppStiffener { NOWEBSTIFF, SUPPWEBSTIFFAFT, SUPPWEBSTIFFFWD, TRIBRACKETAFT, TRIBRACKETFWD }

        public enum EWeldedTo { Undefined, STIFF_FLANGE, STIFF_WEB }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CEndConnectionsRow : global::System.Data.DataRow {
            
            public double GetWebStiffBracketThickness() {
                switch (this.SupportStiffener) {
                    case ESuppStiffener.SUPPWEBSTIFFAFT:
                        if (((this.IsmBracketTypeAftNull() == false) 
                            && ((EBracketType)this.mBracketTypeAft == EBracketType.TRIANGULAR) 
                            && (this.IsmAftBracketThicknessNull() == false))) {
                            return this.mAftBracketThickness;
                        }
                        else {
                            return 0.0;
                        }
                    case ESuppStiffener.SUPPWEBSTIFFFWD:
                        if (((this.IsmBracketTypeFwdNull() == false) 
                            && ((EBracketType)this.mBracketTypeFwd == EBracketType.TRIANGULAR) 
                            && (this.IsmFwdBracketThicknessNull() == false))) {
                            return this.mFwdBracketThickness;
                        }
                        else {
                            return 0.0;
                        }
                    case ESuppStiffener.TRIBRACKETAFT:
                        return 0.0;
                    case ESuppStiffener.TRIBRACKETFWD:
                        return 0.0;
                    case ESuppStiffener.NOWEBSTIFF:
                        return 0.0;            
                    default:
                        return 0.0;
                }
            }
            
            public double GetBackingBracketThickness() {
                switch (this.SupportStiffener) {
                    case ESuppStiffener.SUPPWEBSTIFFAFT:
                        if (((this.IsmBracketTypeFwdNull() == false) 
                            && ((EBracketType)this.mBracketTypeFwd != EBracketType.NOBRACKET) 
                            && (this.IsmFwdBracketThicknessNull() == false))) {
                            return this.mFwdBracketThickness;
                        }
                        else {
                            return 0.0;
                        }
                    case ESuppStiffener.SUPPWEBSTIFFFWD:
                        if (((this.IsmBracketTypeAftNull() == false) 
                            && ((EBracketType)this.mBracketTypeAft != EBracketType.NOBRACKET) 
                            && (this.IsmAftBracketThicknessNull() == false))) {
                            return this.mAftBracketThickness;
                        }
                        else {
                            return 0.0;
                        }
                    case ESuppStiffener.TRIBRACKETAFT:
                        if (((this.IsmBracketTypeFwdNull() == false) 
                            && ((EBracketType)this.mBracketTypeFwd != EBracketType.NOBRACKET) 
                            && (this.IsmFwdBracketThicknessNull() == false))) {
                            return this.mFwdBracketThickness;
                        }
                        else {
                            return 0.0;
                        }
                    case ESuppStiffener.TRIBRACKETFWD:
                        if (((this.IsmBracketTypeAftNull() == false) 
                            && ((EBracketType)this.mBracketTypeAft != EBracketType.NOBRACKET) 
                            && (this.IsmAftBracketThicknessNull() == false))) {
                            return this.mAftBracketThickness;
                        }
                        else {
                            return 0.0;
                        }
                    case ESuppStiffener.NOWEBSTIFF:
                        return 0.0;            
                    default:
                        return 0.0;
                }
            }

            public EBracketType BracketTypeAft {
                get {
                    if (IsmBracketTypeAftNull()) {
                        return EBracketType.NOBRACKET; 
                    }
                    return (EBracketType)mBracketTypeAft;
                }
                set {
                    mBracketTypeAft = (int)value;
                }
            }
            
            public EBracketType BracketTypeFwd {
                get {
                    if (IsmBracketTypeFwdNull()) {
                        return EBracketType.NOBRACKET;
                    }
                    return (EBracketType)mBracketTypeFwd;
                }
                set {
                    mBracketTypeFwd = (int)value;
                }
            }
           
            public EHeelType HeelType {
                get {
                    if (IsmHeelTypeNull()) {
                        return EHeelType.CONVENTIONAL; 
                    }
                    return (EHeelType)mHeelType;
                }
                set {
                    mHeelType = (int)value;
                }
            }
            
            public EToeType ToeType {
                get {
                    if (!IsmTriBracketToeScallopNull() && mTriBracketToeScallop)
                    {
                        return EToeType.SCALLOP;                    
                    }
                    
                    if (((this.IsmSoftToeLengthNull() == false) 
                        && (this.mSoftToeLength != 0.0)) 
                        || ((this.IsmSoftToeRadiusNull() == false) 
                        && (this.mSoftToeRadius != 0.0))) {
                        return EToeType.SOFTTOE;
                    }

                    return EToeType.NONE;
                }
                set {
                    mTriBracketToeScallop = (value == EToeType.SCALLOP);                    
                }
            }
            
            public ESuppStiffener SupportStiffener {
                get {
                    if (IsmSupportStiffenerNull()) {
                        return ESuppStiffener.NOWEBSTIFF; 
                    }
                    return (ESuppStiffener)mSupportStiffener;
                }
                set {
                    mSupportStiffener = (int)value;
                }
            }
            
            public EWeldedTo WeldedTo {
                get {
                    if (IsmWeldedToNull()) {
                        return EWeldedTo.Undefined; 
                    }
                    return (EWeldedTo)mWeldedTo;
                }
                set {
                    mWeldedTo = (int)value;
                }
            }
            
            public double BracketLengthAft {
                get {
                    if (IsmBracketLenghtAftNull()) {
                        return 0.0; 
                    }
                    return mBracketLenghtAft;
                }
                set {
                    mBracketLenghtAft = value;
                }
            }
            
            public double BracketLengthFwd {
                get {
                    if (IsmBracketLenghtFwdNull()) {
                        return 0.0; 
                    }
                    return mBracketLenghtFwd;
                }
                set {
                    mBracketLenghtFwd = value;
                }
            }
            
            public double AftBracketHeight {
                get {
                    if (IsmAftBracketHeightNull()) {
                        return 0.0; 
                    }
                    return mAftBracketHeight;
                }
                set {
                    mAftBracketHeight = value;
                }
            }
            
            public double FwdBracketHeight {
                get {
                    if (IsmFwdBracketHeightNull()) {
                        return 0.0; 
                    }
                    return mFwdBracketHeight;
                }
                set {
                    mFwdBracketHeight = value;
                }
            }
            
            public double AftBracketHeightToe {
                get {
                    if (IsmAftBracketHeightToeNull()) {
                        return 0.0; 
                    }
                    return mAftBracketHeightToe;
                }
                set {
                    mAftBracketHeightToe = value;
                }
            }
            
            public double FwdBracketHeightToe {
                get {
                    if (IsmFwdBracketHeightToeNull()) {
                        return 0.0; 
                    }
                    return mFwdBracketHeightToe;
                }
                set {
                    mFwdBracketHeightToe = value;
                }
            }
            
            public double BracketRadiusAft {
                get {
                    if (IsmBracketRadiusAftNull()) {
                        return 0.0; 
                    }
                    return mBracketRadiusAft;
                }
                set {
                    mBracketRadiusAft = value;
                }
            }
            
            public double BracketRadiusFwd {
                get {
                    if (IsmBracketRadiusFwdNull()) {
                        return 0.0; 
                    }
                    return mBracketRadiusFwd;
                }
                set {
                    mBracketRadiusFwd = value;
                }
            }
            public double AftBracketHeightHeel {
                get {
                    if (IsmAftBracketHeightHeelNull()) {
                        return 0.0; 
                    }
                    return mAftBracketHeightHeel;
                }
                set {
                    mAftBracketHeightHeel = value;
                }
            }
            
            public double FwdBracketHeightHeel {
                get {
                    if (IsmFwdBracketHeightHeelNull()) {
                        return 0.0; 
                    }
                    return mFwdBracketHeightHeel;
                }
                set {
                    mFwdBracketHeightHeel = value;
                }
            }
            
            public double AftBracketRadiusHeel {
                get {
                    if (IsmAftBracketRadiusHeelNull()) {
                        return 0.0; 
                    }
                    return mAftBracketRadiusHeel;
                }
                set {
                    mAftBracketRadiusHeel = value;
                }
            }
            
            public double FwdBracketRadiusHeel {
                get {
                    if (IsmFwdBracketRadiusHeelNull()) {
                        return 0.0; 
                    }
                    return mFwdBracketRadiusHeel;
                }
                set {
                    mFwdBracketRadiusHeel = value;
                }
            }
            
            public double SuppStiffHeight {
                get {
                    if (IsmSuppStiffHeightNull()) {
                        return 0.0; 
                    }
                    return mSuppStiffHeight;
                }
                set {
                    mSuppStiffHeight = value;
                }
            }
            
            public double SoftToeRadius {
                get {
                    if (IsmSoftToeRadiusNull()) {
                        return 0.0; 
                    }
                    return mSoftToeRadius;
                }
                set {
                    mSoftToeRadius = value;
                }
            }
            
            public double SoftToeLength {
                get {
                    if (IsmSoftToeLengthNull()) {
                        return 0.0; 
                    }
                    return mSoftToeLength;
                }
                set {
                    mSoftToeLength = value;
                }
            }
            
            public double SoftToeHeight {
                get {
                    if (IsmSoftToeHeightNull()) {
                        return 0.0; 
                    }
                    return mSoftToeHeight;
                }
                set {
                    mSoftToeHeight = value;
                }
            }
            
            public double WebStiffenerHeightHeel {
                get {
                    if (IsmWebStiffenerHeightHeelNull()) {
                        return 0.0; 
                    }
                    return mWebStiffenerHeightHeel;
                }
                set {
                    mWebStiffenerHeightHeel = value;
                }
            }
            
            public double WebStiffenerRadiusHeel {
                get {
                    if (IsmWebStiffenerRadiusHeelNull()) {
                        return 0.0; 
                    }
                    return mWebStiffenerRadiusHeel;
                }
                set {
                    mWebStiffenerRadiusHeel = value;
                }
            }
            
            public double TriBracketBottom {
                get {
                    if (IsmTriBracketBottomNull()) {
                        return 0.0; 
                    }
                    return mTriBracketBottom;
                }
                set {
                    mTriBracketBottom = value;
                }
            }
            
            public double TriBracketHeight {
                get {
                    if (IsmTriBracketHeightNull()) {
                        return 0.0; 
                    }
                    return mTriBracketHeight;
                }
                set {
                    mTriBracketHeight = value;
                }
            }
            
            public double TriBracketTop {
                get {
                    if (IsmTriBracketTopNull()) {
                        return 0.0; 
                    }
                    return mTriBracketTop;
                }
                set {
                    mTriBracketTop = value;
                }
            }
            
            public double? DwAft {
                get {
                    if (IsmdwAftNull()) { 
                        return GetdwAft();
                    }
                    return mdwAft;
                }
                set {
                    if (value.HasValue) {
                        mdwAft = value.Value;
                    }
                    else {
                        SetmdwAftNull();
                    }
                }
            }

            public double GetdwAft() {
                if (IsmBracketTypeAftNull()) {
                    return 0.0;
                }

                switch ((EBracketType)mBracketTypeAft) {
                    case EBracketType.NOBRACKET:
                        if (SupportStiffener == ESuppStiffener.NOWEBSTIFF) {
                            if (ToeType == EToeType.NONE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SCALLOP) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SOFTTOE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else {                            
                            }
                        } else if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT) {
                            if (ToeType == EToeType.NONE) {
                                if ((HeelType == EHeelType.CONVENTIONAL)
                                    || (HeelType == EHeelType.SOFTHEEL)) {
                                    return EndConnectionUtility.CalcdwHeelStiffConventionalHeelNoneToeNoneBracket(
                                        SuppStiffHeight,
                                        WebStiffenerRadiusHeel);
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SCALLOP) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SOFTTOE) {
                                if ((HeelType == EHeelType.CONVENTIONAL)
                                    || (HeelType == EHeelType.SOFTHEEL)) {
                                    return EndConnectionUtility.CalcdwHeelStiffConventionalHeelSoftToeNoneBracket(
                                        SuppStiffHeight,
                                        SoftToeRadius,
                                        SoftToeLength,
                                        SoftToeHeight,
                                        WebStiffenerHeightHeel,
                                        WebStiffenerRadiusHeel);
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else {                            
                            }
                        } else if (SupportStiffener == ESuppStiffener.TRIBRACKETAFT) {
                            if (ToeType == EToeType.NONE) {
                                if ((HeelType == EHeelType.CONVENTIONAL)
                                    || (HeelType == EHeelType.SOFTHEEL)) {
                                    return EndConnectionUtility.CalcdwTrippingBracketConventionalHeelNoneToeNoneBracket(
                                        WebStiffenerRadiusHeel,
                                        WebStiffenerHeightHeel,
                                        TriBracketBottom,
                                        TriBracketHeight,
                                        TriBracketTop);
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SCALLOP) {
                                if ((HeelType == EHeelType.CONVENTIONAL)
                                    || (HeelType == EHeelType.SOFTHEEL)) {
                                    return EndConnectionUtility.CalcdwTrippingBracketConventionalHeelScallopToeNoneBracket(
                                        WebStiffenerRadiusHeel,
                                        WebStiffenerHeightHeel,
                                        SoftToeRadius,
                                        TriBracketBottom,
                                        SoftToeHeight);
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SOFTTOE) {
                                if ((HeelType == EHeelType.CONVENTIONAL)
                                    || (HeelType == EHeelType.SOFTHEEL)) {
                                    return EndConnectionUtility.CalcdwTrippingBracketConventionalHeelNoneToeNoneBracket(
                                        WebStiffenerRadiusHeel,
                                        WebStiffenerHeightHeel,
                                        TriBracketBottom,
                                        TriBracketHeight,
                                        TriBracketTop);
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else {                            
                            }
                        } else {                        
                        }
                        break;
                    case EBracketType.TRIANGULAR:
                        if (SupportStiffener == ESuppStiffener.NOWEBSTIFF) {
                            if (ToeType == EToeType.NONE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    Vector2Dnet P1 = new Vector2Dnet(0.0, AftBracketHeightHeel);
                                    Vector2Dnet P2 = new Vector2Dnet(
                                        BracketLengthAft, 
                                        AftBracketHeightToe);
                                        Vector2Dnet vec23 = new Vector2Dnet(
                                            (AftBracketHeightToe - BracketLengthAft),
                                        (AftBracketHeight - AftBracketHeightToe));
                                    double cross = Vector2Dnet.CrossProduct(P1 - P2, vec23);
                                    double length = vec23.Length;
                                    return (Math.Abs(cross) / Math.Abs(length)) - AftBracketRadiusHeel;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SCALLOP) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SOFTTOE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else {                            
                            }
                        } else if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT) {
                            if (ToeType == EToeType.NONE) {
                                if ((HeelType == EHeelType.CONVENTIONAL)
                                    || (HeelType == EHeelType.SOFTHEEL)) {
                                    return EndConnectionUtility.CalcdwHeelStiffConventionalNoneToeTriangularBracket(
                                        SuppStiffHeight,
                                        WebStiffenerRadiusHeel,
                                        AftBracketHeight,
                                        WebStiffenerHeightHeel,
                                        BracketLengthAft,
                                        AftBracketHeightToe);
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SCALLOP) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SOFTTOE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else {                            
                            }
                        } else if (SupportStiffener == ESuppStiffener.TRIBRACKETAFT) {
                            if (ToeType == EToeType.NONE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SCALLOP) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SOFTTOE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else {                            
                            }
                        } else if ((SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
                            || (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD)) {
                            // calculate corrected distance between heel end of tripping bracket or the support stiffener and the heel end of the backing bracket
                            Vector2Dnet P1 = new Vector2Dnet(0.0, AftBracketHeightHeel);
                            Vector2Dnet P2 = new Vector2Dnet(
                                BracketLengthAft, 
                                AftBracketHeightToe);
                                Vector2Dnet vec23 = new Vector2Dnet(
                                    (AftBracketHeightToe - BracketLengthAft),
                                (AftBracketHeight - AftBracketHeightToe));
                            double cross = Vector2Dnet.CrossProduct(P1 - P2, vec23);
                            double length = vec23.Length;
                            return (Math.Abs(cross) / Math.Abs(length)) - AftBracketRadiusHeel;

                        } else {                        
                        }
                        break;
                    case EBracketType.CIRCULAR:
                        if (SupportStiffener == ESuppStiffener.NOWEBSTIFF) {
                            if (ToeType == EToeType.NONE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return EndConnectionUtility.CalcdwHeelStiffConventionalHeelNoneToeCircular(
                                        BracketLengthAft,
                                        AftBracketHeight,
                                        AftBracketHeightToe,
                                        BracketRadiusAft,
                                        AftBracketHeightHeel,
                                        AftBracketRadiusHeel,
                                        0.0,
                                        0.0);
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SCALLOP) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SOFTTOE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else {                            
                            }
                        } else if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT) {
                            if (ToeType == EToeType.NONE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return EndConnectionUtility.CalcdwHeelStiffConventionalHeelNoneToeCircular(
                                        BracketLengthAft,
                                        AftBracketHeight,
                                        AftBracketHeightToe,
                                        BracketRadiusAft,
                                        WebStiffenerHeightHeel,
                                        WebStiffenerRadiusHeel,
                                        SuppStiffHeight,
                                        0.0);
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return EndConnectionUtility.CalcdwHeelStiffSoftHeelNoneToeCircular(
                                        BracketLengthAft,
                                        AftBracketHeight,
                                        AftBracketHeightToe,
                                        BracketRadiusAft,
                                        WebStiffenerHeightHeel,
                                        WebStiffenerRadiusHeel,
                                        SuppStiffHeight,
                                        0.0);
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SCALLOP) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SOFTTOE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else {                            
                            }
                        } else if (SupportStiffener == ESuppStiffener.TRIBRACKETAFT) {
                            if (ToeType == EToeType.NONE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SCALLOP) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else if (ToeType == EToeType.SOFTTOE) {
                                if (HeelType == EHeelType.CONVENTIONAL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.SOFTHEEL) {
                                    return 0.0;
                                } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                    return 0.0;
                                } else {                                
                                }
                            } else {                            
                            }
                        } else if ((SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
                            || (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD)) {
                            if (HeelType == EHeelType.CONVENTIONAL) {
                                return EndConnectionUtility.CalcdwHeelStiffConventionalHeelNoneToeCircular(
                                    BracketLengthAft,
                                    AftBracketHeight,
                                    AftBracketHeightToe,
                                    BracketRadiusAft,
                                    AftBracketHeightHeel,
                                    AftBracketRadiusHeel,
                                    0.0,
                                    0.0);
                            } else if (HeelType == EHeelType.SOFTHEEL) {
                                return EndConnectionUtility.CalcdwHeelStiffSoftHeelNoneToeCircular(
                                    BracketLengthAft,
                                    AftBracketHeight,
                                    AftBracketHeightToe,
                                    BracketRadiusAft,
                                    WebStiffenerHeightHeel,
                                    WebStiffenerRadiusHeel,
                                    0.0,
                                    0.0);
                            } else if (HeelType == EHeelType.RETURNEDHEEL) {
                                return 0.0;
                            } else {                                
                            }
                        } else {                        
                        }
                        break;
                    default:
                        break;
                }
                return 0.0;
            }

            public double? DwFwd {
                get {
                    if (IsmdwFwdNull()) { 
                        return GetdwFwd();
                    }
                    return mdwFwd;
                }
                set {
                    if (value.HasValue) {
                        mdwFwd = value.Value;
                    }
                    else {
                        SetmdwFwdNull();
                    }
                }
            }
        }
    }
}
