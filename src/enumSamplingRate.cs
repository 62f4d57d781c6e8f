/*
 * Rates as divisors of 6000 sps, e.g. 4 gives 1500; 255 marks stopped.
 */
namespace NordaLia
{
    public enum enumSamplingRate
    {
        RATE_6000_sps = 1,
        RATE_3000_sps = 2,
        RATE_2000_sps = 3,
        RATE_1500_sps = 4,
        RATE_1000_sps = 6,
        RATE_750_sps = 8,
        RATE_STOPPED = 255
    }
}
