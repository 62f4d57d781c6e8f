/*
 * Internal enum of eleven settings indices, from CURRENT_START at zero to MINS_PER_LONG at ten,
 * including first and last page bounds for starts and long records.
 */
namespace NordaLia
{
    enum ENUM_SETTINGS
    {
        CURRENT_START,
        CURRENT_LONG,
        SYNC_SPEED,
        FIRST_STARTS_PAGE,
        LAST_STARTS_PAGE,
        FIRST_LONG_PAGE,
        LAST_LONG_PAGE,
        NUMBER_STARTS_TO_RECORD,
        NUMBER_LONG_TO_RECORD,
        SAMPLING_RATE,
        MINS_PER_LONG
    }
}
