using System;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.CsisModel {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class ShipDataDS : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class CEndConnectionsRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            internal CEndConnectionsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCEndConnections = ((CEndConnectionsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public int mId {
                get {
                    return ((int)(this[this.tableCEndConnections.mIdColumn]));
                }
                set {
                    this[this.tableCEndConnections.mIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public string mName {
                get {
                    try {
                        return ((string)(this[this.tableCEndConnections.mNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mName\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public double mBracketLenghtAft {
                get {
                    try {
                        return ((double)(this[this.tableCEndConnections.mBracketLenghtAftColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mBracketLenghtAft\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mBracketLenghtAftColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public double mBracketLenghtFwd {
                get {
                    try {
                        return ((double)(this[this.tableCEndConnections.mBracketLenghtFwdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mBracketLenghtFwd\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mBracketLenghtFwdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public double mBracketRadiusAft {
                get {
                    try {
                        return ((double)(this[this.tableCEndConnections.mBracketRadiusAftColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mBracketRadiusAft\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mBracketRadiusAftColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public double mBracketRadiusFwd {
                get {
                    try {
                        return ((double)(this[this.tableCEndConnections.mBracketRadiusFwdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mBracketRadiusFwd\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mBracketRadiusFwdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public int mBracketTypeAft {
                get {
                    try {
                        return ((int)(this[this.tableCEndConnections.mBracketTypeAftColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mBracketTypeAft\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mBracketTypeAftColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public int mBracketTypeFwd {
                get {
                    try {
                        return ((int)(this[this.tableCEndConnections.mBracketTypeFwdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mBracketTypeFwd\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mBracketTypeFwdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public int mHeelType {
                get {
                    try {
                        return ((int)(this[this.tableCEndConnections.mHeelTypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mHeelType\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mHeelTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public double mSoftToeRadius {
                get {
                    try {
                        return ((double)(this[this.tableCEndConnections.mSoftToeRadiusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mSoftToeRadius\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mSoftToeRadiusColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public double mTriBracketBottom {
                get {
                    try {
                        return ((double)(this[this.tableCEndConnections.mTriBracketBottomColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mTriBracketBottom\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mTriBracketBottomColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public double mTriBracketHeight {
                get {
                    try {
                        return ((double)(this[this.tableCEndConnections.mTriBracketHeightColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mTriBracketHeight\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mTriBracketHeightColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool mTriBracketToeScallop {
                get {
                    try {
                        return ((bool)(this[this.tableCEndConnections.mTriBracketToeScallopColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mTriBracketToeScallop\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mTriBracketToeScallopColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public double mTriBracketTop {
                get {
                    try {
                        return ((double)(this[this.tableCEndConnections.mTriBracketTopColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mTriBracketTop\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mTriBracketTopColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public double mSuppStiffHeight {
                get {
                    try {
                        return ((double)(this[this.tableCEndConnections.mSuppStiffHeightColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mSuppStiffHeight\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mSuppStiffHeightColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public bool mDoubleSkin {
                get {
                    try {
                        return ((bool)(this[this.tableCEndConnections.mDoubleSkinColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mDoubleSkin\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mDoubleSkinColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "18.0.0.0")]
            public int mSupportStiffener {
                get {
                    try {
                        return ((int)(this[this.tableCEndConnections.mSupportStiffenerColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'mSupportStiffener\' in table \'CEndConnections\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCEndConnections.mSupportStiffenerColumn] = value;
                }
            }
            
            /// <summary>
            /// Get the diagnostic calculated DwFwd.
            /// </summary>
            public double GetdwFwd()
            {
                if (IsmBracketTypeFwdNull())
                {
                    return 0;
                }

                switch ((EBracketType)this.mBracketTypeFwd)
                {
                    #region NOBRACKET

                    case EBracketType.NOBRACKET:
                        if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL || HeelType == EHeelType.SOFTHEEL)
                                {
                                    return EndConnectionUtility.CalcdwHeelStiffConventionalHeelNoneToeNoneBracket(SuppStiffHeight, WebStiffenerRadiusHeel);
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL || HeelType == EHeelType.SOFTHEEL)
                                {
                                    return EndConnectionUtility.CalcdwHeelStiffConventionalHeelSoftToeNoneBracket(SuppStiffHeight, SoftToeRadius,
                                        SoftToeLength, SoftToeHeight, WebStiffenerHeightHeel, WebStiffenerRadiusHeel);
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else if (SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL || HeelType == EHeelType.SOFTHEEL)
                                {
                                    return EndConnectionUtility.CalcdwTrippingBracketConventionalHeelNoneToeNoneBracket(WebStiffenerRadiusHeel,
                                        WebStiffenerHeightHeel, TriBracketBottom, TriBracketHeight, TriBracketTop);
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL || HeelType == EHeelType.SOFTHEEL)
                                {
                                    return EndConnectionUtility.CalcdwTrippingBracketConventionalHeelNoneToeNoneBracket(WebStiffenerRadiusHeel,
                                        WebStiffenerHeightHeel, TriBracketBottom, TriBracketHeight, TriBracketTop);
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL || HeelType == EHeelType.SOFTHEEL)
                                {
                                    return EndConnectionUtility.CalcdwTrippingBracketConventionalHeelScallopToeNoneBracket(WebStiffenerRadiusHeel,
                                        WebStiffenerHeightHeel, SoftToeRadius, TriBracketBottom, SoftToeHeight);
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            return 0;
                        }

                    #endregion

                    #region TRIANGULAR

                    case EBracketType.TRIANGULAR:
                        if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL || HeelType == EHeelType.SOFTHEEL)
                                {
                                    return EndConnectionUtility.CalcdwHeelStiffConventionalNoneToeTriangularBracket(SuppStiffHeight,
                                    WebStiffenerRadiusHeel, FwdBracketHeight, WebStiffenerHeightHeel, BracketLengthFwd, FwdBracketHeightToe);
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL || HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else if (SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else if ((SupportStiffener == ESuppStiffener.NOWEBSTIFF || SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT || SupportStiffener == ESuppStiffener.TRIBRACKETAFT))
                        {
                            var P1 = new Vector2Dnet(0, this.FwdBracketHeightHeel);
                            var P2 = new Vector2Dnet(this.BracketLengthFwd, this.FwdBracketHeightToe);
                            var PL = new Vector2Dnet(this.FwdBracketHeightToe - this.BracketLengthFwd, this.FwdBracketHeight - this.FwdBracketHeightToe);

                            var dRt = Vector2Dnet.CrossProduct(P1 - P2, PL);
                            var dL = PL.Length;

                            var dw = System.Math.Abs(dRt) / System.Math.Abs(dL) - this.FwdBracketRadiusHeel;
                            return dw;


                        }
                        else
                        {
                            return 0;
                        }

                    #endregion

                    #region CIRCULAR

                    case EBracketType.CIRCULAR:
                        if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return EndConnectionUtility.CalcdwHeelStiffConventionalHeelNoneToeCircular(BracketLengthFwd,
                                        FwdBracketHeight, FwdBracketHeightToe, BracketRadiusFwd, WebStiffenerHeightHeel,
                                        WebStiffenerRadiusHeel, SuppStiffHeight, 0);
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return EndConnectionUtility.CalcdwHeelStiffSoftHeelNoneToeCircular(BracketLengthFwd, FwdBracketHeight,
                                        FwdBracketHeightToe, BracketRadiusFwd, WebStiffenerHeightHeel, WebStiffenerRadiusHeel,
                                        SuppStiffHeight, 0);
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else if (SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                if (HeelType == EHeelType.CONVENTIONAL)
                                {
                                    return 0;
                                }
                                else if (HeelType == EHeelType.SOFTHEEL)
                                {
                                    return 0;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else if ((SupportStiffener == ESuppStiffener.NOWEBSTIFF || SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT || SupportStiffener == ESuppStiffener.TRIBRACKETAFT))
                        {
                            if (HeelType == EHeelType.CONVENTIONAL)
                            {
                                return EndConnectionUtility.CalcdwHeelStiffConventionalHeelNoneToeCircular(BracketLengthFwd,
                                    FwdBracketHeight, FwdBracketHeightToe, BracketRadiusFwd, FwdBracketHeightHeel, FwdBracketRadiusHeel, 0, 0);
                            }
                            else if (HeelType == EHeelType.SOFTHEEL)
                            {
                                return EndConnectionUtility.CalcdwHeelStiffSoftHeelNoneToeCircular(BracketLengthFwd, FwdBracketHeight,
                                    FwdBracketHeightToe, BracketRadiusFwd, WebStiffenerHeightHeel, WebStiffenerRadiusHeel, 0, 0);
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        return 0;

                        #endregion
                }
                return 0;
            }


            /// <summary>
            /// Get the diagnostic calculated DwcAft.
            /// </summary>
            public double? DwcAft
            {
                get
                {
                    if (this.IsmdwcAftNull())
                    {
                        return this.GetdwcAft();
                    }
                    else
                    {
                        return this.mdwcAft;
                    }
                }
                set
                {
                    if ((value.HasValue))
                    {
                        this.mdwcAft = value.Value;
                    }
                    else
                    {
                        this.SetmdwcAftNull();
                    }
                }
            }


            public double GetdwcAft()
            {
                if (IsmBracketTypeAftNull())
                {
                    return 0;
                }

                if (SupportStiffener == ESuppStiffener.NOWEBSTIFF)
                {
                    if (this.mBracketTypeAft == 1 || this.mBracketTypeAft == 2)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            return BracketLengthAft - AftBracketRadiusHeel;
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            return BracketLengthAft;
                        }
                    }
                    return 0;
                }
                else if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD || SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
                {
                    if (this.mBracketTypeAft == 0)
                    {
                        return 0;
                    }
                    else if (this.mBracketTypeAft == 1 || this.mBracketTypeAft == 2)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            return BracketLengthAft - AftBracketRadiusHeel;
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            return BracketLengthAft;
                        }
                    }
                }
                if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT)
                {
                    if (mBracketTypeAft == 0)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                return SuppStiffHeight - this.WebStiffenerRadiusHeel;
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                return SuppStiffHeight - this.WebStiffenerRadiusHeel + this.SoftToeLength;
                            }
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                return this.SuppStiffHeight;
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                return this.SuppStiffHeight + this.SoftToeLength;
                            }
                        }
                    }
                    else if (mBracketTypeAft == 1 || mBracketTypeAft == 2)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            return SuppStiffHeight - this.WebStiffenerRadiusHeel + this.BracketLengthAft;
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            return SuppStiffHeight + this.BracketLengthAft;
                        }
                    }
                }
                else if (SupportStiffener == ESuppStiffener.TRIBRACKETAFT)
                {
                    if (this.mBracketTypeAft == 0)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                return TriBracketBottom - this.WebStiffenerRadiusHeel;
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                return TriBracketBottom - this.WebStiffenerRadiusHeel + this.SoftToeLength;
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                return TriBracketBottom - this.WebStiffenerRadiusHeel;
                            }
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                return TriBracketBottom;
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                return TriBracketBottom + this.SoftToeLength;
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                return TriBracketBottom;
                            }
                        }
                    }
                    else if (this.mBracketTypeAft == 1)
                    {
                        return 0;
                    }
                }

                return 0;
            }


            /// <summary>
            /// Get the diagnostic calculated DwcFwd.
            /// </summary>
            public double? DwcFwd
            {
                get
                {
                    if (this.IsmdwcFwdNull())
                    {
                        return this.GetdwcFwd();
                    }
                    else
                    {
                        return this.mdwcFwd;
                    }
                }
                set
                {
                    if ((value.HasValue))
                    {
                        this.mdwcFwd = value.Value;
                    }
                    else
                    {
                        this.SetmdwcFwdNull();
                    }
                }
            }


            public double GetdwcFwd()
            {
                if (IsmBracketTypeFwdNull())
                {
                    return 0;
                }

                if (SupportStiffener == ESuppStiffener.NOWEBSTIFF)
                {
                    if (this.mBracketTypeFwd == 1 || this.mBracketTypeFwd == 2)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            return BracketLengthFwd - FwdBracketRadiusHeel;
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            return BracketLengthFwd;
                        }
                    }
                    return 0;
                }
                else if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFAFT || SupportStiffener == ESuppStiffener.TRIBRACKETAFT)
                {
                    if (this.mBracketTypeFwd == 0)
                    {
                        return 0;
                    }
                    else if (this.mBracketTypeFwd == 1 || this.mBracketTypeFwd == 2)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            return BracketLengthFwd - FwdBracketRadiusHeel;
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            return BracketLengthFwd;
                        }
                    }
                }
                if (SupportStiffener == ESuppStiffener.SUPPWEBSTIFFFWD)
                {
                    if (mBracketTypeFwd == 0)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                return SuppStiffHeight - this.WebStiffenerRadiusHeel;
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                return SuppStiffHeight - this.WebStiffenerRadiusHeel + this.SoftToeLength;
                            }
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                return this.SuppStiffHeight;
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                return this.SuppStiffHeight + this.SoftToeLength;
                            }
                        }
                    }
                    else if (mBracketTypeFwd == 1 || mBracketTypeFwd == 2)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            return SuppStiffHeight - this.WebStiffenerRadiusHeel + this.BracketLengthFwd;
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            return SuppStiffHeight + this.BracketLengthFwd;
                        }
                    }
                }
                else if (SupportStiffener == ESuppStiffener.TRIBRACKETFWD)
                {
                    if (this.mBracketTypeFwd == 0)
                    {
                        if (HeelType == EHeelType.CONVENTIONAL)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                return TriBracketBottom - this.WebStiffenerRadiusHeel;
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                return TriBracketBottom - this.WebStiffenerRadiusHeel + this.SoftToeLength;
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                return TriBracketBottom - this.WebStiffenerRadiusHeel;
                            }
                        }
                        else if (HeelType == EHeelType.SOFTHEEL)
                        {
                            if (ToeType == EToeType.NONE)
                            {
                                return TriBracketBottom;
                            }
                            else if (ToeType == EToeType.SOFTTOE)
                            {
                                return TriBracketBottom + this.SoftToeLength;
                            }
                            else if (ToeType == EToeType.SCALLOP)
                            {
                                return TriBracketBottom;
                            }
                        }
                    }
                    else if (this.mBracketTypeFwd == 1)
                    {
                        return 0;
                    }
                }

                return 0;
            }


            public string GetUniqueHash(bool excludeName = false)
            {
                object[] array = new object[this.ItemArray.Length];
                this.ItemArray.CopyTo(array, 0);
                array[Table.Columns.IndexOf("mId")] = 0;
                if (excludeName)
                {
                    array[Table.Columns.IndexOf("mName")] = String.Empty;
                }

                using (var md5 = System.Security.Cryptography.MD5.Create())
                {
                    string serializedData = System.Text.Json.JsonSerializer.Serialize(array);
                    var hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(serializedData));
                    return BitConverter.ToString(hash);
                }
            }

            public bool HasSoftToe
            {
                get
                {
                    return !this.IsmSoftToeRadiusNull() && this.mSoftToeRadius > 0 && !this.IsmSoftToeLengthNull() && this.mSoftToeLength > 0;
                }
            }
            public bool HasScallop
            {
                get
                {
                    return (this.IsmSoftToeLengthNull() || this.mSoftToeLength < 0.0001) && !this.IsmSoftToeRadiusNull() && this.mSoftToeRadius > 0;
                }
            }
            public bool HasBracketFwd
            {
                get
                {
                    return !this.IsmBracketTypeFwdNull() && this.mBracketTypeFwd != (int)EBracketType.NOBRACKET
                        && !this.IsmBracketLenghtFwdNull() && this.mBracketLenghtFwd > 0
                        && !this.IsmFwdBracketHeightNull() && this.mFwdBracketHeight > 0;
                }
            }
            public bool HasBracketAft
            {
                get
                {
                    return !this.IsmBracketTypeAftNull() && this.mBracketTypeAft != (int)EBracketType.NOBRACKET
                        && !this.IsmBracketLenghtAftNull() && this.mBracketLenghtAft > 0
                        && !this.IsmAftBracketHeightNull() && this.mAftBracketHeight > 0;
                }

            }
        }
    }
}
