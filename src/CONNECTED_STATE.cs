/*
 * Lists three connection states, from trying through connected to disconnected.
 */
namespace NordaLia
{
    public enum CONNECTED_STATE
    {
        TRYING,
        CONNECTED,
        DISCONNECTED
    }
}
