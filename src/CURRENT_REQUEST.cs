/*
 * Enumerates request kinds START, LONG, PU_PD and NONE, valued zero to three.
 */
namespace NordaLia
{
    public enum CURRENT_REQUEST
    {
        START,
        LONG,
        PU_PD,
        NONE
    };
}
