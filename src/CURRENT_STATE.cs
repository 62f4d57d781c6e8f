/*
 * Enumerates three states, STOPPING, DATA and RESTARTING, with values zero to two.
 */
namespace NordaLia
{
    public enum CURRENT_STATE
    {
        STOPPING,
        DATA,
        RESTARTING
    };
}
