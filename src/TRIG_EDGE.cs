/*
 * Trigger edge choice: POSITIVE at zero, NEGATIVE at one.
 */
namespace NordaLia
{
    public enum TRIG_EDGE
    {
        POSITIVE,
        NEGATIVE
    };
}
