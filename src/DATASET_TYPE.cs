/*
 * Enumerates dataset kinds, with NONE as zero, then START, AVERAGE and STREAM.
 */
namespace NordaLia
{
    public enum DATASET_TYPE
    {
        NONE,
        START,
        AVERAGE,
        STREAM
    };
}
