//      Used by msi InstallUILevel
public enum INSTALLUILEVEL : int
{
    INSTALLUILEVEL_NONE = 2,
    INSTALLUILEVEL_BASIC = 3,
    INSTALLUILEVEL_REDUCED = 4,
    INSTALLUILEVEL_FULL = 5,
}

public enum UILevel : int
{
    msiUILevelNoChange = 0,
    msiUILevelDefault = 1,
    msiUILevelNone = 2,
    msiUILevelBasic = 3,
    msiUILevelReduced = 4,
    /// <summary>
    /// GetLocalGroupName treats this value's string "5" as interactive mode; any other level string
    /// suppresses its message boxes.
    /// </summary>
    msiUILevelFull = 5,
    msiUILevelHideCancel = 32,
    msiUILevelProgressOnly = 64,
    msiUILevelEndDialog = 128,
}
