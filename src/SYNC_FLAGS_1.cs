/*
 * Internal enum holding a single flag, CURRENT_D_C_PRESENT, at index zero.
 */
namespace NordaLia
{
    enum SYNC_FLAGS_1
    {
        CURRENT_D_C_PRESENT
    }
}
