// Stand-in for the Sync-Rite Plus display panel and the Sync-Rite recorder behind it (a test tool, not
// part of NordaLia). This file: what the recorder measures and what its flash holds, made from the options
// (--volts, --amps, --starts, --no-sensor), its clock and its configuration. A synchronous motor whose field
// the recorder watches: it runs at --volts/--amps, and each recorded start is a power-down, a power-up, an
// induced slip-frequency field voltage through the discharge resistor while it accelerates, then the field
// applied. Samples are encoded with the program's own clsDataPoint.Pack, VoltsToCount and AmpsToCount.
using System;
using System.Collections.Generic;
using System.Linq;
using NordaLia;

namespace DeviceStandIn
{
    partial class StandIn
    {
        readonly List<DateTime[]> starts = new List<DateTime[]>();   // {power down, power up} of the starts in flash, oldest first
        DateTime recordingSince, countersSince, lastPowerUp;
        int startCount;                                              // starts since the counters were cleared

        static int PTS => Common.PTS_PER_PAGE;
        static int AVG => Common.PTS_PER_AVG_PAGE;
        DateTime Clock => DateTime.Now.AddSeconds(o.ClockOffset);
        int Cfg(int i) => Common.MAKE_U16(config[2 * i], config[2 * i + 1]);   // CFG_PKT_BYTES, in 16-bit words
        int StartsFirst => Cfg(1);
        int StartsLast => Cfg(2);
        int LongsFirst => Cfg(3);
        int LongsLast => Cfg(4);
        int NumStarts => Cfg(5);
        int PagesPerStart => NumStarts > 0 ? (StartsLast - StartsFirst + 1) / NumStarts : 0;   // as clsFlash.PagesPerStart
        int LongPages => Math.Max(1, LongsLast - LongsFirst + 1);
        double AvgPeriod => Math.Max(1, Cfg(8)) * Common.LONG_TIMEBASE;
        long NowSlot => (long)Math.Floor((Clock - recordingSince).TotalSeconds / AvgPeriod);   // average samples written so far
        int CurrentLongPage => LongsFirst + (int)(NowSlot / AVG % LongPages);

        // Recording since a while ago, with --starts starts in it, the last one 6 hours ago.
        void InitHistory()
        {
            DateTime now = Whole(Clock);
            recordingSince = countersSince = lastPowerUp = now.AddHours(-(20 * o.Starts + 12));
            for (int k = 0; k < o.Starts; k++)
            {
                DateTime pu = now.AddHours(-(20 * (o.Starts - k) - 14));
                starts.Add(new[] { pu.AddMinutes(-(30 + 15 * k)), pu });
                lastPowerUp = pu;
            }
            startCount = o.Starts;
        }

        void EraseFlash() { recordingSince = Whole(Clock); starts.Clear(); }

        void ClearCounters() { countersSince = Clock; startCount = 0; }

        // setCounters' order: total hours, hours since the last start, starts, sync triggers, relay triggers, last start, last average page
        int[] CounterValues()
        {
            DateTime now = Clock;
            int[] c = { (int)(now - countersSince).TotalHours, (int)(now - (lastPowerUp > countersSince ? lastPowerUp : countersSince)).TotalHours,
                        startCount, startCount /* one sync per start */, 0 /* no relay has tripped */,
                        starts.Count > 0 && NumStarts > 0 ? (starts.Count - 1) % NumStarts : 0, CurrentLongPage };
            return c.Select(v => Math.Max(0, Math.Min(65535, v))).ToArray();
        }

        byte[] FlashPage(int page)
        {
            var b = Enumerable.Repeat((byte)0xFF, Common.PAGE_BYTES).ToArray();   // erased flash
            int pps = PagesPerStart;
            if (page >= StartsFirst && page <= StartsLast && pps > 0 && page - StartsFirst < pps * NumStarts)
            {
                // start records: PagesPerStart pages each, slot k holding the latest start j with j % NumStarts == k
                int slot = (page - StartsFirst) / pps, part = (page - StartsFirst) % pps;
                if (slot >= starts.Count) return b;
                DateTime[] start = starts[slot + NumStarts * ((starts.Count - 1 - slot) / NumStarts)];
                double sps = 6000.0 / Math.Max(1, Cfg(7)), length = pps * PTS / sps;
                int first = 0;
                if (part == 0)
                {
                    Common.GET_BYTES_32(PackTime(start[0])).CopyTo(b, 0);   // PD time
                    Common.GET_BYTES_32(PackTime(start[1])).CopyTo(b, 4);   // PU time
                    first = 2;
                }
                for (int i = first; i < PTS; i++)
                {
                    var (v, a, f) = StartSignal((part * PTS + i) / sps, length, start[1]);
                    Sample(v, a, f, Common.BYTES_PER_SAMPLE).CopyTo(b, i * Common.BYTES_PER_SAMPLE);
                }
            }
            else if (page >= LongsFirst && page <= LongsLast)
            {
                // average pages, a ring: (time, sample) pairs, the page being written only up to now
                long now = NowSlot, pageNow = now / AVG, off = page - LongsFirst;
                long g = pageNow - ((pageNow - off) % LongPages + LongPages) % LongPages;   // the last time this page was written
                if (g < 0) return b;
                for (int k = 0; k < AVG && g * AVG + k <= now; k++)
                {
                    DateTime at = recordingSince.AddSeconds((g * AVG + k) * AvgPeriod);
                    var (v, a, f) = AverageSignal(at);
                    Common.GET_BYTES_32(PackTime(at)).CopyTo(b, k * 2 * Common.BYTES_PER_SAMPLE);
                    Sample(v, a, f, Common.BYTES_PER_SAMPLE).CopyTo(b, (k * 2 + 1) * Common.BYTES_PER_SAMPLE);
                }
            }
            return b;
        }

        byte[] StreamSample(double t)
        {
            var (v, a, f) = Running(t, Clock);
            byte[] s = Sample(v, a, f, Common.BYTES_PER_STREAMING_SAMPLE);
            if (o.CleanStream)
                for (int i = 1; i < 4; i += 2)   // count LSBs; the MSBs and the flags (DATA_GOOD set) are never 0x12
                    if (s[i] == REPLY_SYNC) s[i]++;
            return s;
        }

        // Running: the field at --volts with six-pulse SCR ripple (a whole number of ripple cycles per stream
        // packet, so a packet averages to --volts), the current settling to --amps as the field warms after a start.
        (double v, double a, byte f) Running(double t, DateTime at)
        {
            double v = o.Volts * (1 + 0.03 * Math.Sin(2 * Math.PI * 360 * t));
            double a = o.Amps * Warm(at) * (1 + 0.004 * Math.Sin(2 * Math.PI * 360 * t + 1));
            byte f = (byte)(clsDataPoint.FLAG_DATA_GOOD | clsDataPoint.FLAG_A_C | LineSync(t) | (Frac(360 * t) < 1 / 3.0 ? clsDataPoint.FLAG_GATE : 0));
            return (v, a, f);
        }

        // A start, t seconds after power-up: slip from 1 to 0.03 over the first 55 % of the record, the induced
        // voltage through the discharge resistor (FDR conducting on the negative half-waves), then the field applied.
        (double v, double a, byte f) StartSignal(double t, double length, DateTime pu)
        {
            double ta = 0.55 * length;
            if (t >= ta)
            {
                var r = Running(t, pu.AddSeconds(t));
                return (r.v, r.a * (1 - Math.Exp(-(t - ta) / 0.4)), r.f);
            }
            double slip = 1 - 0.97 * t / ta;
            double v = 1.5 * o.Volts * slip * Math.Sin(2 * Math.PI * 60 * (t - 0.97 * t * t / (2 * ta)));
            double a = o.Volts != 0 ? 0.6 * o.Amps * v / o.Volts : 0;
            return (v, a, (byte)(clsDataPoint.FLAG_DATA_GOOD | clsDataPoint.FLAG_A_C | LineSync(t) | (v < 0 ? clsDataPoint.FLAG_FDR : 0)));
        }

        (double v, double a, byte f) AverageSignal(DateTime at)
        {
            if (starts.Any(s => at >= s[0] && at < s[1])) return (0, 0, clsDataPoint.FLAG_DATA_GOOD);   // powered down
            byte f = clsDataPoint.FLAG_DATA_GOOD | clsDataPoint.FLAG_A_C | clsDataPoint.FLAG_SYNC | clsDataPoint.FLAG_GATE;
            return (o.Volts, o.Amps * Warm(at), f);
        }

        double Warm(DateTime at)   // a cold field draws up to 3 % more, settling over half an hour after power-up
        {
            DateTime pu = starts.Select(s => s[1]).Where(p => p <= at).DefaultIfEmpty(DateTime.MinValue).Max();
            return pu == DateTime.MinValue ? 1 : 1 + 0.03 * Math.Exp(-(at - pu).TotalMinutes / 30);
        }

        static byte LineSync(double t) => Frac(60 * t) < 1 / 12.0 ? clsDataPoint.FLAG_SYNC : (byte)0;   // once per line cycle
        static double Frac(double x) => x - Math.Floor(x);

        byte[] Sample(double volts, double amps, byte flags, int bytes)
        {
            Common.CURRENT_SENSOR_MULTIPLIER = SensorScale(Cfg(6));   // as NordaLia sets it from the max current (lblMaxSenseCurr_TextChanged)
            return clsDataPoint.Pack(clsDataPoint.VoltsToCount(volts), clsDataPoint.AmpsToCount(o.Sensor ? amps : 0), flags, bytes);
        }

        static double SensorScale(int maxCurrent) =>
            maxCurrent == 62 || maxCurrent == 63 ? 62.5 : maxCurrent == 66 || maxCurrent == 67 ? 66.6667
            : maxCurrent == 83 || maxCurrent == 84 ? 83.3333 : Math.Max(1, maxCurrent);

        // Common.toDateTimeNoOffset's packing
        static int PackTime(DateTime d) => (d.Year - 2000) << 26 | d.Month << 22 | d.Day << 17 | d.Hour << 12 | d.Minute << 6 | d.Second;

        static DateTime Whole(DateTime d) => new DateTime(d.Ticks - d.Ticks % TimeSpan.TicksPerSecond, d.Kind);
    }
}
