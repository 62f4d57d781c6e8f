/*
 * Byte offsets in a packet header: sync, command, length and checksum each MSB first, then data
 * from offset six.
 */
namespace NordaLia
{
    public enum PAK_BYTE_POS
    {
        PAK_SYNC_POS,
        PAK_CMD_POS,
        PAK_LEN_MSB,
        PAK_LEN_LSB,
        PAK_CHKSUM_MSB,
        PAK_CHKSUM_LSB,
        PAK_DATA_START
    }
}
