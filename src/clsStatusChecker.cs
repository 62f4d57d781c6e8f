/*
 * Counts calls and sets the AutoResetEvent passed as state on every maxCount-th call, then starts
 * counting again from zero.
 */
using System;
using System.Threading;

namespace NordaLia
{
    class clsStatusChecker
    {
        int invokeCount;
        int maxCount;

        public clsStatusChecker(int count)
        {
            this.invokeCount = 0;
            this.maxCount = count;
        }
        public void CheckStatus(Object stateInfo)
        {
            // stateInfo must be an AutoResetEvent or the cast throws; with maxCount at or below
            // zero the count never matches.
            AutoResetEvent autoEvent = (AutoResetEvent)stateInfo;
            this.invokeCount++;
            if (this.invokeCount == this.maxCount)
            {
                this.invokeCount = 0;
                autoEvent.Set();

            }
        }
    }
}
