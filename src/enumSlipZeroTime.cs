/*
 * Eight slip zero times in half-second steps, 0 for 2.0 sec up to 7 for 5.5 sec, so each fits in
 * three bits.
 */
namespace NordaLia
{
    public enum enumSlipZeroTime
    {
        STANDARD_2_0_SEC = 0,
        SPECIAL_2_5_SEC = 1,
        SPECIAL_3_SEC = 2,
        GARRITIX_STD_3_5_SEC = 3,
        SPECIAL_4_SEC = 4,
        SPECIAL_4_5_SEC = 5,
        SPECIAL_5_SEC = 6,
        SPECIAL_5_5_SEC = 7
    }
}
