/*
 * Four trigger sources, voltage, current, gate and FDR, valued zero to three.
 */
namespace NordaLia
{
    public enum TRIG_SOURCE
    {
        VOLTAGE,
        CURRENT,
        GATE,
        FDR
    };
}
