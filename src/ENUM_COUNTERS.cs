/*
 * Internal enum naming five counters, TOTAL_HOURS through REL_TRIGS, with indices zero to four.
 */
namespace NordaLia
{
    enum ENUM_COUNTERS
    {
        TOTAL_HOURS,
        CURRENT_HOURS,
        STARTS_METER,
        SYNC_TRIGS,
        REL_TRIGS
    }
}
