/*
 * Holds seven device counter values, each starting at -1. GetCounters sends a PC_GET_COUNTERS
 * packet through Common.SendPacket but stores nothing, and the fields change only when setCounters
 * is called, after which the getters return what it stored.
 */
namespace NordaLia
{
    /// <summary>
    /// This class is used to store counter values
    /// </summary>
    public class clsCounters
    {
        #region PRIVATE VARIABLES
        //----- COUNTERS ------------------------------
        private int total_hours = -1;
        /// <summary>
        /// Like total_hours above, every counter starts at -1, so a getter called before
        /// setCounters returns -1.
        /// </summary>
        private int current_hours = -1;
        private int total_starts = -1;
        private int sync_trigs = -1;
        private int relay_trigs = -1;
        private int last_start = -1;
        private int last_long = -1;
        #endregion

        #region CONSTRUCTOR/DECONSTRUCTOR
        public clsCounters()
        {
        }
        #endregion

        #region PUBLIC FUNCTIONS
        /// <summary>
        /// Overwrites all seven counters together in parameter order, with no range or sign check.
        /// </summary>
        public void setCounters(int totalHours, int currHours, int starts, int syncTrigs, int relTrigs, int lastStart, int lastLong)
        {
            total_hours = totalHours;
            current_hours = currHours;
            total_starts = starts;
            sync_trigs = syncTrigs;
            relay_trigs = relTrigs;
            last_start = lastStart;
            last_long = lastLong;
        }

        public void GetCounters()
        {
            // The packet holds only the command; no reply is awaited here, so the stored values
            // stay unchanged.
            clsPacket msg = new clsPacket(CMD.PC_GET_COUNTERS);
            Common.SendPacket(msg);
        }

        private int GetCounterVal(ENUM_COUNTERS counter)
        {
            return 0;
        }

        /// <summary>
        /// Each getter returns the stored field as is, -1 if never set.
        /// </summary>
        public int getTotalHours()
        {
            return total_hours;
        }

        public int getCurrentHours()
        {
            return current_hours;
        }

        public int getTotalStarts()
        {
            return total_starts;
        }

        public int getSyncTrigs()
        {
            return sync_trigs;
        }

        public int getRelayTrigs()
        {
            return relay_trigs;
        }

        public int getLastStart()
        {
            return last_start;
        }

        public int getLastLong()
        {
            return last_long;
        }
        #endregion
    }
}
