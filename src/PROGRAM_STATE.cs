/*
 * Ten program states, IDLE at zero through IGNORE at nine, including info, page-fetch and testing
 * phases.
 */
namespace NordaLia
{
    public enum PROGRAM_STATE
    { 
        IDLE,
        GETTING_INFO,
        GETTING_PAGES,
        SETTING_PANEL_RESISTANCE,
        TESTING,
        PASSING,
        SR_DIRECT,
        STARTING_UP,
        MISC,
        IGNORE
    }
}
