/*
 * Start modes with explicit values zero to three, matching STREAM_MODE name for name.
 */
namespace NordaLia
{
    public enum START_MODE
    {
        VI = 0x00,
        VI_GATE = 0x01,
        VI_FDR = 0x02,
        VI_GATE_SYNC_FDR = 0x03
    }
}
