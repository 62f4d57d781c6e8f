/*
 * Enumerates three modes, VI, VI_T and T, valued zero to two.
 */
namespace NordaLia
{
    public enum LONG_MODE
    {
        VI,
        VI_T,
        T
    }
}
