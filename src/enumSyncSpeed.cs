/*
 * Twenty sync speeds in half-percent steps, from 90.0 percent at zero to 99.5 at nineteen.
 * SetConfig ORs the chosen value into the low five bits of sync_speed, which holds values up to
 * thirty-one.
 */
namespace NordaLia
{
    public enum enumSyncSpeed
    {
        SYNC_90_0_PERCENT,
        SYNC_90_5_PERCENT,
        SYNC_91_0_PERCENT,
        SYNC_91_5_PERCENT,
        SYNC_92_0_PERCENT,
        SYNC_92_5_PERCENT,
        SYNC_93_0_PERCENT,
        SYNC_93_5_PERCENT,
        SYNC_94_0_PERCENT,
        SYNC_94_5_PERCENT,
        SYNC_95_0_PERCENT,
        SYNC_95_5_PERCENT,
        SYNC_96_0_PERCENT,
        SYNC_96_5_PERCENT,
        SYNC_97_0_PERCENT,
        SYNC_97_5_PERCENT,
        SYNC_98_0_PERCENT,
        SYNC_98_5_PERCENT,
        SYNC_99_0_PERCENT,
        SYNC_99_5_PERCENT
    }
}
