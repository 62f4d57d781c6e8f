/*
 * Explicit destination codes for packets; clsSyncrite passes DEST_MAIN and DEST_WL to SetMicro.
 */
namespace NordaLia
{
    public enum DEST_BIT
    {
        DEST_MAIN = 0,
        DEST_WL = 1,
        DEST_PC = 2,
        DEST_PANEL = 6,
        DEST_FAST_PC = 18
    };
}
