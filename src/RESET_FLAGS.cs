/*
 * Internal enum of eight reset causes, RESET_AWIRE at zero through RESET_POR at seven.
 */
namespace NordaLia
{
    enum RESET_FLAGS
    {
        RESET_AWIRE,
        RESET_JTAG,
        RESET_OCDRST,
        RESET_SLEEP,
        RESET_WDT,
        RESET_EXT,
        RESET_BOD,
        RESET_POR
    }
}
