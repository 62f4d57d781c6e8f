/*
 * Four panel connection states, from NO_CONNECTION at zero up to CMD_MODE at three.
 */
namespace NordaLia
{
    public enum PANEL_CONN
    {
        NO_CONNECTION,
        NO_STREAMING,
        STREAMING,
        CMD_MODE
    };
}
