using System;
using System.Globalization;

namespace NordaLia
{
    /// <summary>
    /// One sample of the Sync-Rite recorder.
    /// Flash sample (BYTES_PER_SAMPLE, big endian 32 bits): bits 31-20 voltage count (0..4095),
    /// bits 19-8 current count (two's complement, -2048..2047), bits 7-0 flags.
    /// Streaming sample (BYTES_PER_STREAMING_SAMPLE): voltage count (16 bits), current count (signed 16 bits), flags.
    /// Flags: bit 0 SYNC, 1 MYST, 2 ALT, 3 GATE, 4 D-C, 5 A-C, 6 FDR, 7 DATA GOOD.
    /// </summary>
    public class clsDataPoint
    {
        public const byte FLAG_SYNC = 0x01, FLAG_MYST = 0x02, FLAG_ALT = 0x04, FLAG_GATE = 0x08;
        public const byte FLAG_D_C = 0x10, FLAG_A_C = 0x20, FLAG_FDR = 0x40, FLAG_DATA_GOOD = 0x80;
        // ADC input span in volts, counts of the ADC, field volts per ADC volt and full scale current counts
        const double ADC_VOLTS = 5.0;
        const int ADC_COUNTS = 4096;
        const double VOLT_SCALE = 400.0;
        const double CURRENT_COUNTS = 2047.0;

        public DateTime time;
        public int raw_time;
        public uint raw;
        public double voltage, current, temp_est;
        public bool DATA_GOOD, SYNC, MYST, ALT, GATE, D_C, A_C, FDR;

        public clsDataPoint() { }

        public clsDataPoint(byte[] data, long offset)
        {
            int o = (int)offset;
            // Streaming layout is five bytes from offset: voltage count, signed current count,
            // then the flag byte. The offset is cut to int.
            SetCounts(Common.MAKE_U16(data[o], data[o + 1]), Common.MAKE_16(data[o + 2], data[o + 3]), data[o + 4]);
        }

        /// <summary>
        /// index counts samples, not bytes, so sample n starts at n * BYTES_PER_STREAMING_SAMPLE.
        /// </summary>
        public clsDataPoint(byte[] data, int index) : this(data, (long)(index * Common.BYTES_PER_STREAMING_SAMPLE)) { }

        public void SetPtData(byte[] data, int offset)
        {
            uint w = Common.MAKE_U32(data[offset], data[offset + 1], data[offset + 2], data[offset + 3]);
            // w >> 20 on a uint keeps bits 31-20 as 0..4095. Shifting left 12 and then arithmetic
            // right 20 sign-extends bits 19-8, so 0x7FF gives 2047, 0x800 gives -2048 and 0xFFF
            // gives -1.
            SetCounts((int)(w >> 20), ((int)(w << 12)) >> 20, (byte)w);
        }

        public void SetPtTime(byte[] data, int offset)
        {
            raw_time = Common.MAKE_S32(data[offset], data[offset + 1], data[offset + 2], data[offset + 3]);
            time = Common.toDateTimeWithOffset(raw_time);
        }

        void SetCounts(int volt_count, int current_count, byte flags)
        {
            // raw is always rebuilt in the 32-bit flash layout, streaming samples included. The
            // current is masked to 12 bits so a negative count cannot spill into the voltage bits.
            raw = ((uint)volt_count << 20) | (((uint)current_count & 0xFFF) << 8) | flags;
            // Count goes to ADC volts, then to field volts. For example, count 2048 is 2.5 V at
            // the ADC, which is 1000 V with offset 0 and multiplier 1.
            voltage = (volt_count * ADC_VOLTS / ADC_COUNTS + Common.VOLT_OFFSET) * Common.VOLT_MULTIPLIER * VOLT_SCALE;
            current = Common.CURRENT_MULTIPLIER * (current_count * Common.CURRENT_SENSOR_MULTIPLIER / CURRENT_COUNTS + Common.CURRENT_OFFSET);
            // Needs Program.this_form. A zero current or RField makes this double division give
            // infinity or NaN instead of throwing.
            temp_est = (voltage * 259.5 / (current * Program.this_form.RField)) - 234.5;
            SetFlags(flags);
        }

        void SetFlags(byte flags)
        {
            SYNC = (flags & FLAG_SYNC) != 0; MYST = (flags & FLAG_MYST) != 0; ALT = (flags & FLAG_ALT) != 0;
            GATE = (flags & FLAG_GATE) != 0; D_C = (flags & FLAG_D_C) != 0; A_C = (flags & FLAG_A_C) != 0;
            FDR = (flags & FLAG_FDR) != 0; DATA_GOOD = (flags & FLAG_DATA_GOOD) != 0;
        }

        /// <summary>Raw counts for field volts and amps under the current scaling: the inverse of the decoding above.</summary>
        public static int VoltsToCount(double volts)
        {
            double count = (volts / (Common.VOLT_MULTIPLIER * VOLT_SCALE) - Common.VOLT_OFFSET) * ADC_COUNTS / ADC_VOLTS;
            // Clamped to 0..4095, so volts out of range give the end counts.
            return (int)Math.Max(0, Math.Min(ADC_COUNTS - 1, Math.Round(count)));
        }

        public static int AmpsToCount(double amps)
        {
            double count = (amps / Common.CURRENT_MULTIPLIER - Common.CURRENT_OFFSET) * CURRENT_COUNTS / Common.CURRENT_SENSOR_MULTIPLIER;
            // Clamped to -2048..2047, the range of a 12-bit two's complement field.
            return (int)Math.Max(-CURRENT_COUNTS - 1, Math.Min(CURRENT_COUNTS, Math.Round(count)));
        }

        /// <summary>Packs one sample as the recorder lays it out: BYTES_PER_SAMPLE or BYTES_PER_STREAMING_SAMPLE bytes.</summary>
        public static byte[] Pack(int volt_count, int current_count, byte flags, int bytes)
        {
            // The streaming layout is written high byte first. Any other size gives the 4-byte
            // flash word, big endian, as SetPtData reads it.
            if (bytes == Common.BYTES_PER_STREAMING_SAMPLE)
                return new byte[] { (byte)(volt_count >> 8), (byte)volt_count, (byte)(current_count >> 8), (byte)current_count, flags };
            // volt_count must fit in 12 bits, because higher bits are shifted out.
            uint w = ((uint)volt_count << 20) | (((uint)current_count & 0xFFF) << 8) | flags;
            return new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w };
        }

        /// <summary>
        /// Each flag plots on its own pair of levels (0/1, 2/3, 4/5) so the traces do not overlap.
        /// </summary>
        public int GATE_ChartVal() { return GATE ? 1 : 0; }
        public int SYNC_ChartVal() { return SYNC ? 3 : 2; }
        public int FDR_ChartVal() { return FDR ? 5 : 4; }

        static string Bit(bool b) { return b ? "1" : "0"; }

        /// <summary>
        /// Four decimals in the shared culture, so SetFileString can parse what is written here.
        /// </summary>
        string Num(double d) { return Math.Round(d, 4).ToString(Common.CultureFormat); }

        public string GetString(DATASET_TYPE type)
        {
            // Only STREAM rows carry a DATA_GOOD column, placed after SYNC.
            string flags = Bit(SYNC) + "," + (type == DATASET_TYPE.STREAM ? Bit(DATA_GOOD) + "," : "") + Bit(MYST) + "," + Bit(ALT) + ","
                + Bit(GATE) + "," + Bit(D_C) + "," + Bit(A_C) + "," + Bit(FDR);
            if (type == DATASET_TYPE.AVERAGE)
                return raw_time.ToString(Common.CultureFormat) + "," + raw.ToString(Common.CultureFormat) + "," + Num(voltage) + "," + Num(current) + ","
                    + Num(temp_est) + "," + flags + "\r\n";
            return raw.ToString(Common.CultureFormat) + "," + Num(voltage) + "," + Num(current) + "," + flags + "\r\n";
        }

        /// <summary>
        /// Fields must come in the order GetString writes them. Voltage and current are read back,
        /// not recomputed from raw, and temp_est is set only for AVERAGE rows. A short line throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void SetFileString(DATASET_TYPE type, string[] fields)
        {
            int i = 0;
            if (type == DATASET_TYPE.AVERAGE)
            {
                raw_time = int.Parse(fields[i++], Common.CultureFormat);
                time = Common.toDateTimeWithOffset(raw_time);
            }
            raw = uint.Parse(fields[i++], Common.CultureFormat);
            voltage = double.Parse(fields[i++], Common.CultureFormat);
            current = double.Parse(fields[i++], Common.CultureFormat);
            if (type == DATASET_TYPE.AVERAGE) temp_est = double.Parse(fields[i++], Common.CultureFormat);
            SYNC = fields[i++].Trim() == "1";
            // Without a DATA_GOOD column, the flag comes from bit 7 of raw.
            DATA_GOOD = type == DATASET_TYPE.STREAM ? fields[i++].Trim() == "1" : (raw & FLAG_DATA_GOOD) != 0;
            MYST = fields[i++].Trim() == "1"; ALT = fields[i++].Trim() == "1"; GATE = fields[i++].Trim() == "1";
            D_C = fields[i++].Trim() == "1"; A_C = fields[i++].Trim() == "1"; FDR = fields[i++].Trim() == "1";
        }
    }
}
