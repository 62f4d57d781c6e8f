/*
 * Runs a capture state machine over streamed data points: each packet given to AddPacketPanel is
 * handled according to trig_state, and its points go into a ring buffer sized by the configured
 * sample count. In free run the points are also plotted live. In PRE_TRIG the buffer takes
 * trig_offset new points, then WAITING looks for a threshold crossing on the chosen source. Once
 * TRIGGERED, the points still needed are counted down, and the full buffer is saved and handed to
 * the form to file and plot; the machine then restarts or stops according to the repeat setting. A
 * timer started at the trigger pads the capture with zeroed points if packets stop arriving before
 * it is full. The packet path and the timer share the buffer, the counters and trig_level.
 */
using System;
using System.Collections.Generic;
using System.Timers;

namespace NordaLia
{
    public class clsTriggering
    {
        /// <summary>
        /// The current point and the one before it in the WAITING loop, kept as fields between
        /// calls.
        /// </summary>
        clsDataPoint pt;
        double diff_time;
        clsDataPoint ptPreviousData;
        DateTime time;
        System.Timers.Timer triggerTimer;

        public int numPoints { get; set; }

        enumSamplingRate rate = enumSamplingRate.RATE_STOPPED;
        TRIG_REPEAT trig_repeat = TRIG_REPEAT.TRIG_ALWAYS;
        TRIG_EDGE trig_edge = TRIG_EDGE.POSITIVE;
        TRIG_STATE trig_state = TRIG_STATE.STOPPED;
        TRIG_SOURCE trig_source = TRIG_SOURCE.VOLTAGE;
        /// <summary>
        /// Hysteresis state for CheckThresh: it remembers whether the last checked value was above
        /// or below the threshold, across points and packets. A trigger therefore needs an actual
        /// crossing, not just a value past the threshold.
        /// </summary>
        TRIG_LEVEL trig_level = TRIG_LEVEL.BELOW;
        /// <summary>
        /// Pre-trigger length of a capture: PRE_TRIG waits for this many new points, and TRIGGERED
        /// collects capacity minus this many after the trigger. With 1000 samples and the default
        /// 500, a capture is 500 points up to the trigger and 500 after it.
        /// </summary>
        int trig_offset = 500;
        double trig_thresh = 0;
        /// <summary>
        /// Counted down by RingbufAddPt while in PRE_TRIG; at 0 or below the machine moves to
        /// WAITING.
        /// </summary>
        int pre_trig_cnt = 0;
        /// <summary>
        /// Points still to collect after the trigger, or -1 when no capture is running.
        /// RingbufAddPt decrements it in TRIGGERED, and a capture completes only when it is exactly
        /// 0.
        /// </summary>
        int rem_pts = -1;
        bool write_to_file = false;

        /// <summary>
        /// The list's Capacity, set by RingbufChangeSize, is the ring size: RingbufAddPt drops the
        /// oldest point once Count reaches it.
        /// </summary>
        List<clsDataPoint> ringbuf = new List<clsDataPoint>();  
        /// <summary>
        /// Copy of the last completed capture, replayed by ForceTrig while stopped.
        /// </summary>
        List<clsDataPoint> savedBuf = new List<clsDataPoint>();
        DateTime ringBufTime = new DateTime();

        #region Constructor
        public clsTriggering(int num_pts)
        {
            RingbufChangeSize(num_pts);
            numPoints = num_pts;
            triggerTimer = new System.Timers.Timer();
            triggerTimer.Elapsed += new System.Timers.ElapsedEventHandler(TriggerTimerElapsed);
            triggerTimer.SynchronizingObject = Program.this_form;   // on the UI thread, with the packets and the plots
            // Must come after numPoints is set, because the interval is derived from it.
            SetTriggerTimerInterval();
        }
        #endregion

        public bool GetWriteToFile()
        {
            return write_to_file;
        }

        public void AddPacketPanel(clsPacket pkt, int missing_pkts)
        {
            time = pkt.GetStrTime();

            switch (trig_state)
            {
            // Each packet redraws the graph from its start; PlotPoint also puts the points in the
            // ring buffer, so stopping from free run can save them.
            case TRIG_STATE.FREE_RUN:
                PlotStart();  //restarts the graph
                for (int i = 0; i < pkt.GetNumStreamingDataPts(); i++)
                {
                    PlotPoint(pkt.GetDataPtPanel(i));
                }
                PlotEnd();
                break;
            // Points keep flowing into the ring buffer without any capture or plotting.
            case TRIG_STATE.STOPPED:
                for (int i = 0; i < pkt.GetNumStreamingDataPts(); i++)
                {
                    // add the point to the ring buffer
                    pt = pkt.GetDataPtPanel(i);
                    RingbufAddPt(pt);
                }
                break;
            case TRIG_STATE.PRE_TRIG:
                for (int i = 0; i < pkt.GetNumStreamingDataPts(); i++)
                {
                    // add the point to the ring buffer
                    pt = pkt.GetDataPtPanel(i);
                    RingbufAddPt(pt);

                    // if the ring buffer is filled with enough pre-trig data change to waiting
                    if (pre_trig_cnt <= 0)
                    {
                        SetTrigState(TRIG_STATE.WAITING);
                    }
                }
                break;
            case TRIG_STATE.WAITING:
                rate = pkt.GetRate();
                diff_time = pkt.GetPtPeriod();
                RingbufAddPt(pkt.GetDataPtPanel(0));   // the loop compares each point with the one before: it starts at 1

                for (int i = 1; i < pkt.GetNumStreamingDataPts(); i++)
                {
                    pt = pkt.GetDataPtPanel(i);
                    ptPreviousData = pkt.GetDataPtPanel(i - 1);
                    // Add the point to the ring buffer
                    RingbufAddPt(pt);

                    // Check if a trigger condition has occured here...
                    if (trig_state != TRIG_STATE.TRIGGERED)
                    {
                        // CheckForTrigger runs first and updates trig_level even when packets were
                        // reported missing, so a crossing seen then is used up without a trigger.
                        if ((CheckForTrigger(pt, ptPreviousData)) && (missing_pkts == 0))
                        {
                            // Set the trigger state
                            SetTrigState(TRIG_STATE.TRIGGERED);
                            StartTriggerTimer();
                        }
                    }
                }
                break;
            case TRIG_STATE.TRIGGERED:
                for (int i = 0; i < pkt.GetNumStreamingDataPts(); i++)
                {
                    // Add the point to the ring buffer
                    pt = pkt.GetDataPtPanel(i);
                    RingbufAddPt(pt);

                    // If the buffer is full, save the file and graph
                    if (rem_pts == 0)
                    {
                        // Stops the timer so it does not pad a capture that is already complete.
                        StopTriggerTimer();
                        rem_pts = -1;
                        ringBufTime = DateTime.Now;
                        SaveRingBuff();
                        // The form receives ringbuf itself; savedBuf is the separate list made
                        // just above.
                        Program.this_form.FileAndPlot(ringbuf);
                        RingbufReset();
                    }
                }
                break;
            }
        }

        public void FileWriteEnable()
        {
            write_to_file = true;
        }

        public void FileWriteDisabled()
        {
            write_to_file = false;
        }

        public void ForceTrig()
        {
            if (TRIG_STATE.STOPPED != trig_state)
            {
                // Forced captures are one-shot: when this capture completes, RingbufReset moves to
                // STOPPED.
                SetTrigRepeat(TRIG_REPEAT.TRIG_ONCE);
                SetTrigState(TRIG_STATE.TRIGGERED);
                ringbuf.Clear();
                // Overrides the capacity-minus-offset count set by SetTrigState. The buffer was
                // just cleared, so a forced capture is a full buffer of new points. The trigger
                // timer is not started here.
                rem_pts = ringbuf.Capacity;
            }
            else
            {
                // When stopped, the last saved capture is shown again instead.
                Program.this_form.FileAndPlot(savedBuf);
            }
        }

        public void SetTrigEdge(TRIG_EDGE edge)
        {
            trig_edge = edge;
        }

        public void SetTrigNumSamples(int samples)
        {
            // Replaces the ring buffer with a new empty list, so any buffered points are dropped,
            // and the timer interval is recomputed for the new size.
            RingbufChangeSize(samples);
            numPoints = samples;
            SetTriggerTimerInterval();
        }

        public int GetTrigNumSamples()
        {
            return numPoints;
        }
        public void SetTrigOffset(int offset)
        {
            trig_offset = offset;
        }

        public int GetTrigOffset()
        {
            return trig_offset;
        }

        public void SetTrigRepeat(TRIG_REPEAT repeat)
        {
            trig_repeat = repeat;
        }

        public void SetTrigSource(TRIG_SOURCE src)
        {
            trig_source = src;
        }

        public void SetTrigState(TRIG_STATE state)
        {
            switch (state)
            {
            case TRIG_STATE.STOPPED:
                // Leaving free run keeps its last points as the saved capture.
                if (trig_state == TRIG_STATE.FREE_RUN)
                    SaveRingBuff();
                //Turn stop radio button on
                Program.this_form.radbtnTrigStop.Checked = true;
                break;
            case TRIG_STATE.PRE_TRIG:
                // The pre-trigger countdown restarts with every entry into PRE_TRIG.
                pre_trig_cnt = trig_offset;
                break;
            case TRIG_STATE.WAITING:
                break;
            case TRIG_STATE.TRIGGERED:
                // Capacity 1000 and offset 500 give 500 points to collect after the trigger.
                rem_pts = ringbuf.Capacity - trig_offset;
                break;
            case TRIG_STATE.FREE_RUN:
                break;
            }
            // Assigned after the switch, so the cases above still see the previous state in
            // trig_state.
            trig_state = state;
        }

        public TRIG_STATE GetTrigState()
        {
            return trig_state;
        }

        //This function saves a copy of the ring buffer
        public void SaveRingBuff()
        {
            // A new list, so later writes to ringbuf do not change the saved capture.
            savedBuf = new List<clsDataPoint>();
            savedBuf.Capacity = ringbuf.Count;
            foreach (var v in ringbuf)
                savedBuf.Add(v);
            ringBufTime = DateTime.Now;
        }

        public void SetTrigThresh(double thresh)
        {
            trig_thresh = thresh;
        }

        public double GetTrigThresh()
        {
            return trig_thresh;
        }

        /// <summary>
        /// Only pt's value on the selected source is tested; the previous point contributes just
        /// its DATA_GOOD flag, since the crossing itself is tracked by trig_level. A source outside
        /// these four never triggers.
        /// </summary>
        private bool CheckForTrigger(clsDataPoint pt, clsDataPoint ptPreviousData)
        {
            switch (trig_source)
            {
            case TRIG_SOURCE.VOLTAGE:
                if (CheckThresh(pt.voltage, trig_thresh, trig_edge, pt.DATA_GOOD, ptPreviousData.DATA_GOOD))
                    return true;
                break;
            case TRIG_SOURCE.CURRENT:
                if (CheckThresh(pt.current, trig_thresh, trig_edge, pt.DATA_GOOD, ptPreviousData.DATA_GOOD))
                    return true;
                break;
            case TRIG_SOURCE.GATE:
                if (CheckThresh(pt.GATE, trig_thresh, trig_edge, pt.DATA_GOOD, ptPreviousData.DATA_GOOD))
                    return true;
                break;
            case TRIG_SOURCE.FDR:
                if (CheckThresh(pt.FDR, trig_thresh, trig_edge, pt.DATA_GOOD, ptPreviousData.DATA_GOOD))
                    return true;
                break;
            }
            return false;
        }

        /// <summary>
        /// Hysteresis crossing test. trig_level flips whenever value passes thresh in the opposite
        /// direction, and true is returned only when the flip matches edge and both points are
        /// good. Example with thresh 2.0 and a positive edge: from BELOW, a value of 2.5 flips to
        /// ABOVE and returns true; later values above 2.0 return false until one below 2.0 flips it
        /// back. A value equal to thresh flips neither way. With bad data the flip still happens,
        /// but false is returned.
        /// </summary>
        private bool CheckThresh(double value, double thresh, TRIG_EDGE edge, bool good1, bool good2)
        {
            int t = 0;
            int good = 1;

            switch (trig_level)
            {
            case TRIG_LEVEL.BELOW:
                if (value > thresh)
                {
                    trig_level = TRIG_LEVEL.ABOVE;
                    if (edge == TRIG_EDGE.POSITIVE)
                    {
                        t = 1;
                    }
                }
                if (!good1)
                    good = 0;
                if (!good2)
                    good = 0;
                if ((t == 1) && (good == 1))
                    return true;
                break;
            case TRIG_LEVEL.ABOVE:
                if (value < thresh)
                {
                    trig_level = TRIG_LEVEL.BELOW;
                    if (edge == TRIG_EDGE.NEGATIVE)
                    {
                        t = 1;
                    }
                }
                if (!good1)
                    good = 0;
                if (!good2)
                    good = 0;
                if ((t == 1) && (good == 1))
                    return true;
                break;
            }
            return false;
        }

        /// <summary>
        /// The same hysteresis for a flag: true counts as above and false as below, and thresh is
        /// not used.
        /// </summary>
        private bool CheckThresh(bool value, double thresh, TRIG_EDGE edge, bool good1, bool good2)
        {
            int t = 0;
            int good = 1;

            switch (trig_level)
            {
            case TRIG_LEVEL.BELOW:
                if (value == true)
                {
                    trig_level = TRIG_LEVEL.ABOVE;
                    if (edge == TRIG_EDGE.POSITIVE)
                    {
                        t = 1;
                    }
                }
                if (!good1)
                    good = 0;
                if (!good2)
                    good = 0;
                if ((t == 1) && (good == 1))
                    return true;
                break;
            case TRIG_LEVEL.ABOVE:
                if (value == false)
                {
                    trig_level = TRIG_LEVEL.BELOW;
                    if (edge == TRIG_EDGE.NEGATIVE)
                    {
                        t = 1;
                    }
                }
                if (!good1)
                    good = 0;
                if (!good2)
                    good = 0;
                if ((t == 1) && (good == 1))
                    return true;
                break;
            }
            return false;
        }

        /// <summary>
        /// These wrappers forward to the form, which does the file and graph work.
        /// </summary>
        public void FileClose()
        {
            Program.this_form.FileTrigClose();
        }

        public void FileOpenNew()
        {
            // The new trigger file is given the configured sampling rate and the time of the last
            // saved capture.
            Program.this_form.FileTrigNew(Common.syncrite.config.ReturnSamplingRate(), ringBufTime);
        }

        public void FileWritePoint(clsDataPoint pt)
        {
            Program.this_form.FileWritePoint(pt);
        }

        private void PlotEnd()
        {
            Program.this_form.PlotEnd_Stream();
        }

        private void PlotPoint(clsDataPoint pt)
        {
            // Add the point to the ring buffer
            RingbufAddPt(pt);

            // Route the point to the device graph
            Program.this_form.PlotDataPoint_Stream(pt);
        }

        private void PlotReset()
        {
            Program.this_form.PlotReset_Stream();
        }

        private void PlotStart()
        {
            Program.this_form.PlotStart_Stream();
        }

        private void RingbufAddPt(clsDataPoint pt)
        {
            // Count never exceeds Capacity here, so the list keeps its fixed size.
            if (ringbuf.Count >= ringbuf.Capacity)
                ringbuf.RemoveAt(0);
            ringbuf.Add(pt);

            // Decrement, PRE_TRIG, TRIGGERED to point to end of buffer
            if (trig_state == TRIG_STATE.TRIGGERED)
                rem_pts--;

            // decrement if in PRE_TRIG
            if (trig_state == TRIG_STATE.PRE_TRIG)
                pre_trig_cnt--;
        }

        private void RingbufChangeSize(int samples)
        {
            // The capacity given here is the ring size that RingbufAddPt keeps to.
            ringbuf = new List<clsDataPoint>(samples);
        }

        /// <summary>
        /// Runs after each completed capture. The buffer's points are kept and roll out as new ones
        /// arrive.
        /// </summary>
        public void RingbufReset()
        {
            // reset the pre_trig_count
            pre_trig_cnt = trig_offset;

            // restart the state machine, if not free running
            if (trig_state == TRIG_STATE.FREE_RUN)
            {
                // no change
            }
            // If repeat is set to run, go back to pre_trig
            else if (trig_repeat == TRIG_REPEAT.TRIG_ALWAYS)
            {
                SetTrigState(TRIG_STATE.PRE_TRIG);
            }
            // Otherwise set to stop
            else
            {
                SetTrigState(TRIG_STATE.STOPPED);
            }
        }

        private void TriggerTimerElapsed(object sender, EventArgs eArgs)
        {
            // Stopped first, since a System.Timers.Timer repeats by default.
            StopTriggerTimer();
            if (trig_state != TRIG_STATE.TRIGGERED) return;   // stopped or changed since: the capture is dropped, as the packets drop it

            // One zeroed sample, with the same object added for every missing point.
            clsDataPoint pt = new clsDataPoint(new byte[Common.BYTES_PER_STREAMING_SAMPLE], 0);

            // Pads until the countdown reaches 0, so the capture reaches its full length even when
            // packets stopped arriving.
            while (rem_pts > 0)
            {
                // Add dummy point to the ring buffer
                RingbufAddPt(pt); 
            }

            rem_pts = -1;

            //If the buffer is full, save the file and graph
            ringBufTime = DateTime.Now;
            SaveRingBuff();
            Program.this_form.FileAndPlot(ringbuf);
            RingbufReset();
        }

        /// <summary>
        /// Interval in ms is numPoints / (4.8 / rate), that is numPoints × rate / 4.8, with rate as
        /// the enum's integer value. For example, 1000 points at an integer value of 2 give about
        /// 416.7 ms. When sampling is stopped, rate is taken as 1. The rate is read when this runs,
        /// which is only at construction and in SetTrigNumSamples.
        /// </summary>
        private void SetTriggerTimerInterval()
        {
            // gets interval in milliseconds
            enumSamplingRate rate = Common.syncrite.config.ReturnSamplingRate();

            if (rate != enumSamplingRate.RATE_STOPPED)
                triggerTimer.Interval = numPoints / (4.8 / (int)rate);
            else
                triggerTimer.Interval = numPoints / 4.8;
        }

        private void StartTriggerTimer()
        {
            triggerTimer.Start();
        }

        private void StopTriggerTimer()
        {
            triggerTimer.Stop();
        }
    }
}
