/*
 * Holds a panel's configuration decoded from a reply packet. setVals reads fixed byte offsets for
 * scaling, warning thresholds, rates, relay masks, revisions and a 12-character address. It pushes
 * the scale and hysteresis values to the form and records that a panel answered. Getters convert
 * raw units: sixteenths for voltage and current warnings, halves for temperature. ToString builds
 * a report, using display_rates to turn the rate index into Hz and MaskToString to name each
 * mask's set bits. hysteresis and gotPanelResponse are static, so all instances share them.
 */
using System;
using System.Collections.Generic;

namespace NordaLia
{
    public class clsPanel
    {
        /// <summary>
        /// One bit per condition in the relay and warning masks, named by MaskToString.
        /// </summary>
        public static readonly byte FDR_MASK = 0x01;
        public static readonly byte EXCITER_MASK = 0x02;
        public static readonly byte TEMP_MASK = 0x04;
        public static readonly byte VOLTAGE_MASK = 0x08;
        public static readonly byte CURRENT_MASK = 0x10;
        public static readonly byte CONNECTION_MASK = 0x20;
        public static readonly byte SYNC_MASK = 0x40;

        /// <summary>
        /// Bits of genSettings. They reuse the values of the masks above but test a different byte;
        /// ToString and OutputRangeToString read OUTPUT_RANGE_MASK and POLARITY_1..3_MASK.
        /// </summary>
        public static readonly byte BACKLIGHT_MASK = 0x1;
        public static readonly byte POLARITY_MASK = 0x2;
        public static readonly byte CURRENT_SENSOR_MASK = 0x4;
        public static readonly byte OUTPUT_RANGE_MASK = 0x8;
        public static readonly byte POLARITY_1_MASK = 0x10;
        public static readonly byte POLARITY_2_MASK = 0x20;
        public static readonly byte POLARITY_3_MASK = 0x40;

        /// <summary>
        /// Starts at 10; every setVals overwrites it from the temperature warnings.
        /// </summary>
        private static double hysteresis = 10;

        /// <summary>
        /// Static, so it stays true once any instance has decoded a packet.
        /// </summary>
        private static bool gotPanelResponse = false;

        private byte connStatus = 0;

        private ushort maxCurr;

        private string address = "";
        private ushort vWarning, iWarning, tHWarning, tLWarning, MDPPercRate, R25D,excSTD;
        private int VM, VB, IM, IB;

        private byte iMin;
        private byte R25I;
        protected byte dRateIndex;
        private byte lockTime;
        private byte relayMaxCount;
        private byte potSettings;
        private byte genSettings;

        //RELAY MASKS
        private byte digMask;
        private byte r1Mask;
        private byte r2Mask;
        private byte r3Mask;
        private byte warnMask;

        //revisions
        private byte panelMajRev;
        private byte panelMinRev;
        private byte btMajRev;
        private byte btMinRev;

        /// <summary>
        /// Maps the display-rate index to Hz. An unknown index makes TryGetValue give 0, and
        /// ToString's double divisions by it then yield infinity or NaN instead of throwing.
        /// </summary>
        public static Dictionary<int, int> display_rates = new Dictionary<int, int>
        {
            {0, 1},
            {1, 2},
            {2, 4},
            {3, 5},
            {4, 8},
            {5, 10},
            {6, 20}
        };
      
        //repeaters
        private ushort numRepeaters = 0;
        private bool repeaters = false;
        /// <summary>
        /// Upper bound applied by SetNumRepeaters.
        /// </summary>
        public static readonly ushort MAX_REPEATERS = 1000;

        /// <summary>
        /// Used to strip the trailing ", " left after the last mask name.
        /// </summary>
        public static readonly char[] TRIM = {',', ' '};

        public clsPanel()
        {
        }
        public clsPanel(clsPacket pak)
        {
            this.setVals(pak);
        }

        /// <summary>
        /// pak.data must hold at least 60 bytes: offsets 0..47 carry the numeric fields, 48..59 the
        /// address.
        /// </summary>
        public void setVals(clsPacket pak)
        {
            maxCurr = Common.MAKE_U16(pak.data[0], pak.data[1]);
            VM = Common.MAKE_32(pak.data[2], pak.data[3], pak.data[4], pak.data[5]);
            VB = Common.MAKE_32(pak.data[6], pak.data[7], pak.data[8], pak.data[9]);
            IM = Common.MAKE_32(pak.data[10], pak.data[11], pak.data[12], pak.data[13]);
            IB = Common.MAKE_32(pak.data[14], pak.data[15], pak.data[16], pak.data[17]);
            Program.this_form.setVIScaleValuesFromPanel(VM, VB, IM, IB);
            

            vWarning = Common.MAKE_U16(pak.data[18], pak.data[19]);
            iWarning = Common.MAKE_U16(pak.data[20], pak.data[21]);
            tHWarning = Common.MAKE_U16(pak.data[22], pak.data[23]);
            tLWarning = Common.MAKE_U16(pak.data[24], pak.data[25]);
            // Half the gap between the raw high and low warnings: raw 60 and 50 give 5.
            hysteresis = (tHWarning - tLWarning) / 2.0;
            Program.this_form.labelHysteresis.Text = hysteresis.ToString();
            MDPPercRate = Common.MAKE_U16(pak.data[26], pak.data[27]);
            excSTD = Common.MAKE_U16(pak.data[28], pak.data[29]);
            R25D = Common.MAKE_U16(pak.data[30], pak.data[31]);
            R25I = pak.data[32];
            dRateIndex = pak.data[33];
            lockTime = pak.data[34];
            relayMaxCount = pak.data[35];
            potSettings = pak.data[36];
            genSettings = pak.data[37];
            digMask = pak.data[38];
            warnMask = pak.data[39];
            r1Mask = pak.data[40];
            r2Mask = pak.data[41];
            r3Mask = pak.data[42];
            panelMajRev = pak.data[43];
            panelMinRev = pak.data[44];
            btMajRev = pak.data[45];
            btMinRev = pak.data[46];
            iMin = pak.data[47];
            address = "";

            // Each of the 12 bytes is cast straight to a char.
            for (int i = 48; i < 60; i++)
            {
                address += ((char)pak.data[i]).ToString();
            }
            gotPanelResponse = true;
        }

        public void setHysteresis(double h)
        {
            hysteresis = h;
        }
        public double getHysteresis()
        {
            return hysteresis;
        }

        public void setConnStatus(byte data)
        {
            connStatus = data;
        }
        public byte getConnStatus()
        {
            return connStatus;
        }
        public double getVWarning()
        {
            // Raw 200 gives 12.5.
            return vWarning / 16.0;
        }
        public double getIWarning()
        {
            return iWarning / 16.0;
        }
        public double getTHWarning()
        {
            // Raw 150 gives 75.
            return tHWarning / 2.0;
        }
        public double getTLWarning()
        {
            return tLWarning / 2.0;
        }
        public byte getIMin()
        {
            return iMin;
        }
        public byte getDRateIndex()
        {
            return dRateIndex;
        }
        public byte getLockTime()
        {
            return lockTime;
        }
        public byte getRelayMaxCount()
        {
            return relayMaxCount;
        }
        public byte getGenSettings()
        {
            return genSettings;
        }
        public byte getR25I()
        {
            return R25I;
        }
        public ushort getR25D()
        {
            return R25D;
        }
        public ushort getExcSTD()
        {
            return excSTD;
        }

        public byte[] getRelayMasks()
        {
            return new byte[] { r1Mask, r2Mask, r3Mask, warnMask};
        }

        public ushort getMaxCurr()
        {
            return maxCurr;
        }
        public int getVM()
        {
            return VM;
        }
        public int getVB()
        {
            return VB;
        }
        public int getIM()
        {
            return IM;
        }
        public int getIB()
        {
            return IB;
        }
        public string getBTAddress()
        {
            return address;
        }
        public double getPanelBTRev()
        {
            // Major 2 and minor 5 give 2.05; minor 10 gives 2.1.
            return btMajRev + (btMinRev / 100.0);
        }
        public double getPanelRev()
        {
            return panelMajRev + (panelMinRev / 100.0);
        }

        public bool didPanelRespond()
        {
            return gotPanelResponse;
        }

        public bool getRepeaters()
        {
            return this.repeaters;
        }

        public void setRepeaters(bool r)
        {
            this.repeaters = r;

        }

        public ushort GetNumRepeaters()
        {
            return this.numRepeaters;
        }

        /// <summary>
        /// The count is capped at 1000, then the form timer gets 350 plus 1.5 per repeater: 200
        /// repeaters give 650, the cap gives 1850.
        /// </summary>
        public void SetNumRepeaters(ushort n)
        {
            if (n > MAX_REPEATERS)
                n = MAX_REPEATERS;
            this.numRepeaters = n;
            Program.this_form.timer.Interval = 350.0 + (this.numRepeaters * 1.5);
        }

        /// <summary>
        /// Temperature warning is the mean of the halved thresholds, (tH+tL)/4: raw 150 and 130
        /// give 70. Lock and relay times are counts divided by the display rate in Hz. Repeaters
        /// are shown as numRepeaters/100 in integer division, so 250 shows 2. RField joins R25I and
        /// R25D/10000: 3 and 1234 give 3.1234.
        /// </summary>
        public override string ToString()
        {
            int displayRate;
            display_rates.TryGetValue(dRateIndex, out displayRate);

            return ("panel address: " + address +
                    "\r\nRField @ 25C: " + Math.Round((R25I + R25D / 10000.0), 4).ToString() +
                    "\r\nMinimum Current: " + iMin.ToString() +
                    "\r\nCurrent Warning: " + (iWarning / 16.0).ToString() +
                    "\r\nVoltage Warning: " + (vWarning / 16.0).ToString() +
                    "\r\nTemp. Warning: " + ((tHWarning + tLWarning) / 4.0).ToString() +
                    "\r\nDisplay Rate (Hz): " + displayRate.ToString() +
                    "\r\nLock time (sec): " + ((double)lockTime / displayRate).ToString() +
                    "\r\nRelay Switch Time (sec): " + ((double)relayMaxCount / displayRate).ToString() +
                    "\r\nPanel Output Range: " + OutputRangeToString() +
                    "\r\nRelay 1: " + MaskToString(r1Mask, true, genSettings, POLARITY_1_MASK) +
                    "\r\nRelay 2: " + MaskToString(r2Mask, true, genSettings, POLARITY_2_MASK) +
                    "\r\nRelay 3: " + MaskToString(r3Mask, true, genSettings, POLARITY_3_MASK) +
                    "\r\nWarning: " + MaskToString(warnMask) +
                    "\r\nnumber of repeaters: " + (numRepeaters / 100).ToString() +
                    "\r\nTemp. Hysteresis: " + hysteresis.ToString() +
                     "\r\nVoltage Multiplier: " + (-Common.VOLT_MULTIPLIER / Common.K).ToString("0.####") +
                    "\r\nVoltage Offset: " + (((-Common.VOLT_OFFSET - 2.5f) * Common.K) - 2.5f).ToString("0.####") +
                    "\r\nCurrent Multiplier: " + Common.CURRENT_MULTIPLIER.ToString("0.####") +
                    "\r\nCurrent Offset: " + Common.CURRENT_OFFSET.ToString("0.####") +
                    "\r\nExc STD: " + (this.excSTD / 512.0).ToString());
        }

        /// <summary>
        /// Names the set condition bits in ascending order: mask 0x05 gives "FDR, temperature", and
        /// bit 0x80 is ignored. For relays it adds whether the polarity bit pol_cmp is set in
        /// polarity.
        /// </summary>
        private static string MaskToString(byte mask, bool relay = false, byte polarity = 0, byte pol_cmp = 0)
        {
            string temp = "";

            if ((mask & FDR_MASK) != 0)
                temp += "FDR, ";
            if ((mask & EXCITER_MASK) != 0)
                temp += "exciter error, ";
            if ((mask & TEMP_MASK) != 0)
                temp += "temperature, ";
            if ((mask & VOLTAGE_MASK) != 0)
                temp += "voltage, ";
            if ((mask & CURRENT_MASK) != 0)
                temp += "current, ";
            if ((mask & CONNECTION_MASK) != 0)
                temp += "connection, ";
            if ((mask & SYNC_MASK) != 0)
                temp += "synchronization, ";

            temp = temp.TrimEnd(TRIM);

            if (relay)
                temp += "\r\n\t negative polarity: " + ((polarity & pol_cmp) != 0);

            return temp;    
        }

        private string OutputRangeToString()
        {
            // A set bit means the 0-based ranges.
            if ((genSettings & OUTPUT_RANGE_MASK) == OUTPUT_RANGE_MASK)
                return "0-5V & 0-20mA";
            else
                return "1-5V & 4-20mA";
        }

    }
}
