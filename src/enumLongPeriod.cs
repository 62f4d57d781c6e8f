/*
 * Long periods counted in quarter seconds: RATE_1_SEC is 4 and RATE_30_SEC is 120. SetConfig sends
 * the matched value as sec_per_long.
 */
namespace NordaLia
{
    public enum enumLongPeriod
    {
        RATE_QUARTER_SEC = 1,
        RATE_HALF_SEC = 2,
        RATE_1_SEC = 4,
        RATE_2_SEC = 8,
        RATE_3_SEC = 12,
        RATE_4_SEC = 16,
        RATE_5_SEC = 20,
        RATE_6_SEC = 24,
        RATE_8_SEC = 32,
        RATE_10_SEC = 40,
        RATE_12_SEC = 48,
        RATE_15_SEC = 60,
        RATE_20_SEC = 80,
        RATE_25_SEC = 100,
        RATE_30_SEC = 120
    };
}
