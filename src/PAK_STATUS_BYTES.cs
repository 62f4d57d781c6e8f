/*
 * Offsets within status data: five sixteen-bit fields (reset, two flag words, current start,
 * current long), each stored MSB first, spanning bytes zero to nine.
 */
namespace NordaLia
{
    public enum PAK_STATUS_BYTES
    {
        STATUS_RESET_MSB,
        STATUS_RESET_LSB,
        STATUS_FLAGS0_MSB,
        STATUS_FLAGS0_LSB,
        STATUS_FLAGS1_MSB,
        STATUS_FLAGS1_LSB,
        STATUS_CURR_START_MSB,
        STATUS_CURR_START_LSB,
        STATUS_CURR_LONG_MSB,
        STATUS_CURR_LONG_LSB
    }
}
