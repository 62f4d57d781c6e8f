/*
 * Trigger level comparison: ABOVE at zero, BELOW at one.
 */
namespace NordaLia
{
    public enum TRIG_LEVEL
    {
        ABOVE,
        BELOW
    };
}
