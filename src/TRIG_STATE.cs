/*
 * Six trigger states, from STOPPED at zero through MEMFULL at five.
 */
namespace NordaLia
{
    public enum TRIG_STATE
    { 
        STOPPED,
        PRE_TRIG,
        WAITING,
        TRIGGERED,
        FREE_RUN,
        MEMFULL
    };
}
