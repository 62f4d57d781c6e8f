/*
 * Two sync types with explicit values; SetConfig matches the one selected in cmbbxSyncType.
 */
namespace NordaLia
{
    public enum ENUM_SYNC_TYPE
    {
        SYNC_TYPE_VOLTAGE = 0,
        SYNC_TYPE_ALT = 1
    }
}
