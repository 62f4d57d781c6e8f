/*
 * Lock states; SetLockStatus casts a packet's first data byte into this enum.
 */
namespace NordaLia
{
    public enum enumLockStatus
    {
        SECURITY_UNLOCKED,
        SECURITY_LOCKED,
        SECURITY_HARD_LOCKED
    };
}
