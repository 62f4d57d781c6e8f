/*
 * Checks clsDataPoint's decoding with round trips: known volts, amps and flags are encoded with
 * its own VoltsToCount, AmpsToCount and Pack helpers, decoded through the flash, streaming or CSV
 * path, and compared. The class is in the "form" collection, so it shares the fixture's running
 * form and, with parallel runs turned off, never runs alongside the other test classes. That
 * matters for the scaling test, which writes Common's static multipliers and puts them back in
 * finally.
 */
using System;
using Xunit;

namespace NordaLia.Tests
{
    [Collection("form")]
    public class DataPointTests
    {
        /// <summary>
        /// Asking for the fixture is what places the class in the shared form collection.
        /// </summary>
        public DataPointTests(FormFixture fixture) { }

        [Fact]
        public void FlashAndStreamingSamplesDecodeTheSameCountsAndFlags()
        {
            int v = clsDataPoint.VoltsToCount(250), i = clsDataPoint.AmpsToCount(-40);
            byte flags = clsDataPoint.FLAG_DATA_GOOD | clsDataPoint.FLAG_GATE | clsDataPoint.FLAG_FDR;
            var flash = new clsDataPoint();
            flash.SetPtData(clsDataPoint.Pack(v, i, flags, Common.BYTES_PER_SAMPLE), 0);
            Assert.Equal(250, flash.voltage, 0);
            Assert.Equal(-40, flash.current, 0);
            Assert.True(flash.DATA_GOOD && flash.GATE && flash.FDR && !flash.SYNC && !flash.A_C);
            // The boolean traces get distinct heights: GATE gives 1, SYNC gives 2 while it is
            // clear, and FDR gives 5.
            Assert.Equal(new[] { 1, 2, 5 }, new[] { flash.GATE_ChartVal(), flash.SYNC_ChartVal(), flash.FDR_ChartVal() });

            // A stream packet is a 4-byte header followed by streaming samples; the sample goes
            // into the second slot.
            byte[] packet = new byte[4 + 2 * Common.BYTES_PER_STREAMING_SAMPLE];
            clsDataPoint.Pack(v, i, flags, Common.BYTES_PER_STREAMING_SAMPLE).CopyTo(packet, 4 + Common.BYTES_PER_STREAMING_SAMPLE);
            // The offset skips the 4-byte header and the first sample, written here as 1 * 5 + 4.
            var streamed = new clsDataPoint(packet, (long)(1 * 5 + 4));
            // Both paths must yield the same raw value and the same scaled current.
            Assert.Equal(flash.raw, streamed.raw);
            Assert.Equal(flash.current, streamed.current);
        }

        [Fact]
        public void PanelScalingChangesTheDecodedValues()
        {
            byte[] sample = clsDataPoint.Pack(clsDataPoint.VoltsToCount(100), clsDataPoint.AmpsToCount(20), 0, Common.BYTES_PER_SAMPLE);
            float mult = Common.CURRENT_MULTIPLIER;
            double sensor = Common.CURRENT_SENSOR_MULTIPLIER;
            try
            {
                // The multipliers are read at each SetPtData, so the same bytes decode
                // differently.
                Common.CURRENT_MULTIPLIER = 2 * mult;
                var pt = new clsDataPoint();
                pt.SetPtData(sample, 0);
                Assert.Equal(40, pt.current, 0);
                // The two factors act as a product: 2 × mult together with sensor / 2 brings 40
                // back to 20.
                Common.CURRENT_SENSOR_MULTIPLIER = sensor / 2;
                pt.SetPtData(sample, 0);
                Assert.Equal(20, pt.current, 0);
            }
            finally
            {
                Common.CURRENT_MULTIPLIER = mult;
                Common.CURRENT_SENSOR_MULTIPLIER = sensor;
            }
        }

        [Fact]
        public void CsvLinesReadBackToTheSameValues()
        {
            byte[] page = new byte[8];
            new byte[] { 0x6C, 0x4B, 0x2A, 0x05 }.CopyTo(page, 0);
            // Raw counts are given directly here: a 4-byte time and then one flash sample at
            // offset 4.
            clsDataPoint.Pack(3000, -700, clsDataPoint.FLAG_SYNC | clsDataPoint.FLAG_A_C, Common.BYTES_PER_SAMPLE).CopyTo(page, 4);
            foreach (DATASET_TYPE type in new[] { DATASET_TYPE.START, DATASET_TYPE.AVERAGE, DATASET_TYPE.STREAM })
            {
                var pt = new clsDataPoint();
                pt.SetPtTime(page, 0);
                pt.SetPtData(page, 4);
                string line = pt.GetString(type);
                Assert.EndsWith("\r\n", line);
                var back = new clsDataPoint();
                // TrimEnd drops the trailing CRLF before the line is split into fields.
                back.SetFileString(type, line.TrimEnd().Split(','));
                Assert.Equal(line, back.GetString(type));
                // The parsed values equal the originals only after rounding to four places, which
                // is the precision the line keeps.
                Assert.Equal(Math.Round(pt.voltage, 4), back.voltage);
                Assert.Equal(Math.Round(pt.current, 4), back.current);
                Assert.Equal(pt.SYNC, back.SYNC);
                Assert.Equal(pt.A_C, back.A_C);
                // The time is compared only for AVERAGE lines.
                if (type == DATASET_TYPE.AVERAGE) Assert.Equal(pt.time, back.time);
            }
        }

        [Fact]
        public void FiveBytesMakeAFortyBitValueFirstByteOnTop()
        {
            // The first byte becomes the most significant of the five.
            Assert.Equal(0x8182838485L, Common.MAKE_40(0x81, 0x82, 0x83, 0x84, 0x85));
        }
    }
}
