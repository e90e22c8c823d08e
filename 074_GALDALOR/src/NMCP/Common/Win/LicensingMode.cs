 /*
  * Licensing modes; the default value 0 is Standalone, not Unset.
  */
 namespace GALDALOR.NMCP.Common.Win {

    public enum LicensingMode {
        Standalone,
        Cloud,
        Network,
        Lease,
        Unset
    }
 }
