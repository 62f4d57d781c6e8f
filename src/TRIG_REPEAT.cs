/*
 * Trigger repeat mode: TRIG_ONCE at zero, TRIG_ALWAYS at one.
 */
namespace NordaLia
{
    public enum TRIG_REPEAT
    {
        TRIG_ONCE,
        TRIG_ALWAYS
    };
}
