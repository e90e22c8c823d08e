/*
 * Lists the metric thread sizes offered, M3 to M100, in rising nominal diameter. Steps are uneven;
 * for example M4 is followed by M5, M6, then M8.
 */
namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public enum ThreadTypeEnum
    {
        M3,
        M4,
        M5,
        M6,
        M8,
        M10,
        M12,
        M14,
        M16,
        M18,
        M20,
        M22,
        M24,
        M27,
        M30,
        M33,
        M36,
        M39,
        M42,
        M45,
        M48,
        M52,
        M56,
        M60,
        M64,
        M68,
        M72,
        M76,
        M80,
        M85,
        M90,
        M95,
        M100
    }
}
