/*
 * Models a SyncRite device on the PC side and sends it command packets. The constructor creates
 * its own flash, counters, security and config objects, and the class also keeps firmware
 * versions, lock status, sync time and two address strings reachable through plain getters and
 * setters. Most request methods build a clsPacket for one command, optionally route it to the main
 * or wireless micro with SetMicro, and hand it to Common.SendPacket without waiting for a reply;
 * values such as versions and lock status are stored only through setters like SetLockStatus.
 * SetConfig instead reads the main form's controls, packs them into a new clsConfig and sends
 * that.
 */
using System;

namespace NordaLia
{
    public class clsSyncrite
    {
        #region Properties

        /// <summary>
        /// Flash page reader; GetFlashPage and RetryCurrentPage delegate their work to it.
        /// </summary>
        public clsFlash flash;

        public clsCounters counters;

        private clsSecurity security;

        public clsConfig config;

        /// <summary>
        /// Versions stay zero until stored through their setters; the request methods below only
        /// send the query.
        /// </summary>
        public double mainFWVersion = 0;
        public double BTVersion = 0;
        public double wlFWVersion = 0;

        /// <summary>
        /// Holds the enum's zero value, SECURITY_UNLOCKED, until SetLockStatus stores a received
        /// byte.
        /// </summary>
        public enumLockStatus lock_status;

        // PC to SyncRite address
        private String syncRiteAddress = "";
        // SyncRite to destination address
        private String remoteAddress = "";

        public DateTime sync_time = new DateTime();

        #endregion

        #region constructors

        /// <summary>
        /// Each instance gets its own new flash, counters, security and config objects.
        /// </summary>
        public clsSyncrite()
        {
            flash = new clsFlash();
            counters = new clsCounters();
            security = new clsSecurity();
            config = new clsConfig();
            sync_time = new DateTime();
        }

        #endregion

        #region Getters_and_Setters

        /**
         * sets the address of the SyncRite
         */
        public void setSyncRiteAddress(String addr)
        {
            syncRiteAddress = addr;
        }

        /**
         * gets the address of the SyncRite
         */
        public String getSyncRiteAddress()
        {
            return syncRiteAddress;
        }

        /**
         * sets the address of the remote
         */
        public void setRemoteAddress(String addr)
        {
            remoteAddress = addr;
        }

        /**
         * gets the address of the remote
         */
        public String getRemoteAddress()
        {
            return remoteAddress;
        }

        #endregion

        #region primary_functions

        /// <summary>
        /// No packet is built here; config does the fetching itself.
        /// </summary>
        public void GetSyncriteInfo()
        {
            config.GetConfigFromSyncrite();
        }

        public double getMainFWVersion()
        {
            return this.mainFWVersion;
        }

        public void setMainFWVersion(double val)
        {
            this.mainFWVersion = val;
        }

        public double getWLFWVersion()
        {
            return this.wlFWVersion;
        }

        public void setWLFWVersion(double val)
        {
            this.wlFWVersion = val;
        }

        public double getBTVersion()
        {
            return this.BTVersion;
        }

        public void setBTVersion(double val)
        {
            this.BTVersion = val;
        }

        /// <summary>
        /// Sent without SetMicro, so the packet keeps whatever destination clsPacket gives it by
        /// default.
        /// </summary>
        public void EraseFlash()
        {
            clsPacket pak = new clsPacket(CMD.PC_ERASE_FLASH);

            Common.SendPacket(pak);
        }

        /// <summary>
        /// Returns as soon as the packet is handed to SendPacket; the reply is not awaited.
        /// </summary>
        public void GetConnStatus()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_WL_CONN_STATE);
            pak.SetMicro(DEST_BIT.DEST_WL);

            Common.SendPacket(pak);
        }

        /// <summary>
        /// Its only caller in this class is RetryCurrentPage.
        /// </summary>
        private void GetFlashPage(ushort page)
        {
            this.flash.GetFlashPage(page);
        }

        public void requestMainFWVersion()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_FW_VER);

            pak.SetMicro(DEST_BIT.DEST_MAIN);

            Common.SendPacket(pak);
        }

        /// <summary>
        /// The same PC_GET_FW_VER command serves both micros; only the DEST_BIT passed to SetMicro
        /// differs from requestMainFWVersion.
        /// </summary>
        public void requestWLFWVersion()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_FW_VER);

            pak.SetMicro(DEST_BIT.DEST_WL);

            Common.SendPacket(pak);
        }

        public void requestWLModFWVersion()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_WL_MOD_FW_VER);

            pak.SetMicro(DEST_BIT.DEST_WL);

            Common.SendPacket(pak);
        }

        public void requestLockStatus()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_LOCKED_STATUS);

            pak.SetMicro(DEST_BIT.DEST_MAIN);

            Common.SendPacket(pak);
        }

        public void requestMaxRate()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_MAX_WL_RATE);

            pak.SetMicro(DEST_BIT.DEST_WL);

            Common.SendPacket(pak);
        }

        public void requestMyBTAddress()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_MY_ADDRESS);

            pak.SetMicro(DEST_BIT.DEST_WL);

            Common.SendPacket(pak);
        }

        public void requestRateConst()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_RATE_CONST);

            Common.SendPacket(pak);
        }

        public void requestRemAddress()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_REM_ADDRESS);

            pak.SetMicro(DEST_BIT.DEST_WL);

            Common.SendPacket(pak);
        }

        public void RequestSync()
        {
            clsPacket pak = new clsPacket(CMD.PC_REQ_SYNC);
            pak.SetMicro(DEST_BIT.DEST_WL);
            Common.SendPacket(pak);
        }

        /// <summary>
        /// Asks again for the page flash_req reports as current, cast to ushort for GetFlashPage.
        /// </summary>
        public void RetryCurrentPage()
        {
            this.GetFlashPage((ushort)this.flash.flash_req.GetCurrPageNum());
        }

        public void SetupResetWireless()
        {
            clsPacket pak = new clsPacket(CMD.PC_WL_RESET_WL);

            pak.SetMicro(DEST_BIT.DEST_WL);

            Common.SendPacket(pak);
        }

        /// <summary>
        /// Reads the form's selections, derives page ranges and a packed sync speed, builds a new
        /// clsConfig and sends it as PC_SET_CONFIG. Any exception, such as a missing selection
        /// (null SelectedItem) or non-numeric text, goes to LogError and nothing is sent.
        /// </summary>
        public void SetConfig()
        {
            ushort long_last_page;
            ushort long_first_page;
            ushort start_last_page;
            ushort start_first_page;

            ushort num_starts;

            // If no list entry matches, samp_rate, sec_per_long and sync_speed stay zero and
            // syncType stays voltage.
            enumSamplingRate samp_rate = 0;
            ushort sec_per_long = 0;

            ushort sync_speed = 0;

            ENUM_SYNC_TYPE syncType = ENUM_SYNC_TYPE.SYNC_TYPE_VOLTAGE;

            ushort shunt_current;

            try
            {
                // Talk about convoluted programming!
                // iterate through a weird set of stuff to basically find what the string says and return that enum
                foreach (enumSyncSpeed value in Program.this_form.cmbbxSyncPercent.Items)
                {
                    // Items are matched by their display string; the foreach cast throws if an
                    // item is not an enumSyncSpeed, and the catch below logs it.
                    if (value.ToString() == Program.this_form.cmbbxSyncPercent.SelectedItem.ToString())
                    {
                        // Slip time goes in bits five and up, speed in the low five bits: slip 3
                        // with SYNC_95_0_PERCENT (10) gives 3 << 5 | 10 = 106.
                        sync_speed = (ushort)((int)Common.syncrite.config.ReturnSlipTime() << 5 | (int)value);   // keeps the recorder's slip zero time
                        break;
                    }
                }

                foreach (enumSamplingRate value in Program.this_form.cmbbxSamplingRate.Items)
                {
                    if (value.ToString() == Program.this_form.cmbbxSamplingRate.SelectedItem.ToString())
                    {
                        samp_rate = value;
                        break;
                    }
                }

                foreach (ENUM_SYNC_TYPE value in Program.this_form.cmbbxSyncType.Items)
                {
                    if (value.ToString() == Program.this_form.cmbbxSyncType.SelectedItem.ToString())
                    {
                        syncType = value;
                        break;
                    }
                }

                // yes, this is official Microsoft-sanctioned way to iterate through an Enum type
                foreach (enumLongPeriod value in System.Enum.GetValues(typeof(enumLongPeriod)))
                {
                    // This loop walks every enumLongPeriod value, not the combo's items, so only
                    // the selected text must match a name; RATE_5_SEC stores 20.
                    if (value.ToString() == Program.this_form.cmbbxLongPeriod.SelectedItem.ToString())
                    {
                        sec_per_long = (ushort)value;
                        break;
                    }
                }

                start_first_page = 0;
                // Starts pages begin at zero: 10 in txtbxStartsPages gives pages 0 to 9. A count
                // of 0 gives (ushort)(-1), which wraps to 65535 in the default unchecked context.
                start_last_page = (ushort)(System.Int32.Parse(Program.this_form.txtbxStartsPages.Text) - 1 + start_first_page);

                // Long pages follow on directly: 10 starts pages and 20 long pages give long pages
                // 10 to 29.
                long_first_page = (ushort)(start_last_page + 1);
                long_last_page = (ushort)(long_first_page + System.Int32.Parse(Program.this_form.txtbxLongPages.Text) - 1);

                // UInt16.Parse throws on text outside 0 to 65535 or not numeric, which the catch
                // logs.
                num_starts = System.UInt16.Parse(Program.this_form.cmbbxStarts.SelectedItem.ToString());

                shunt_current = System.UInt16.Parse(Program.this_form.txtbxShuntCurrent.Text);

                // build config
                clsConfig newCfg = new clsConfig();
                // A separate clsConfig is built just for the packet; the config field is not
                // updated, and only its slip time was read above.
                newCfg.SetConfig(   sync_speed,
                                    start_first_page,
                                    start_last_page,
                                    long_first_page,
                                    long_last_page,
                                    num_starts,
                                    shunt_current,
                                    samp_rate,
                                    sec_per_long,
                                    syncType
                                );

                clsPacket pak = new clsPacket(CMD.PC_SET_CONFIG);
                pak.SetDevConfig(newCfg);

                Common.SendPacket(pak);
            }
            catch (Exception e)
            {
                Program.this_form.LogError(e);
            }
        }

        public void SetLockStatus(clsPacket pak)
        {
            // Only the first data byte is used; a byte outside 0 to 2 is still cast and stored as
            // an unnamed enum value.
            this.lock_status = (enumLockStatus)pak.data[0];
        }

        public void SendSyncOK()
        {
            clsPacket pak = new clsPacket(CMD.PC_SYNC_OK);
            Common.SendPacket(pak);
        }

        /// <summary>
        /// This method and every one from here to SendWLSetupTest send without SetMicro, keeping
        /// clsPacket's default destination.
        /// </summary>
        public void GetDevConfig()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_CONFIG);
            Common.SendPacket(pak);
        }

        public void GetDevStatus()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_DEV_STATUS);
            Common.SendPacket(pak);
        }

        public void ClearDevStatus()
        {
            clsPacket pak = new clsPacket(CMD.PC_CLEAR_STATUS);
            Common.SendPacket(pak);
        }

        public void ClearDevCounters()
        {
            clsPacket pak = new clsPacket(CMD.PC_CLEAR_COUNTERS);

            Common.SendPacket(pak);
        }

        public void GetCounters()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_COUNTERS);

            Common.SendPacket(pak);
        }

        public void GetWLConfig()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_WL_CONFIG);

            Common.SendPacket(pak);
        }

        public void GetWLStatus()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_WL_STATUS);

            Common.SendPacket(pak);
        }

        /// <summary>
        /// Same command as requestWLModFWVersion, but with no SetMicro call.
        /// </summary>
        public void GetWLModFW()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_WL_MOD_FW_VER);

            Common.SendPacket(pak);
        }

        /// <summary>
        /// Same command as requestMaxRate, but with no SetMicro call.
        /// </summary>
        public void GetMaxWLRate()
        {
            clsPacket pak = new clsPacket(CMD.PC_GET_MAX_WL_RATE);

            Common.SendPacket(pak);
        }

        public void SendWLSetupTest()
        {
            clsPacket pak = new clsPacket(CMD.PC_WL_SEND_TEST);

            Common.SendPacket(pak);
        }

        public clsFlash getFlash()
        {
            return this.flash;
        }

        public void setSyncTime(DateTime time)
        {
            this.sync_time = time;
        }

        public DateTime getSyncTime()
        {
            return this.sync_time;
        }

        public void retryPacket()
        {
            // Resends the packet object held in Common.lastPacket rather than building a new one.
            Common.SendPacket(Common.lastPacket);
        }
        #endregion
    }
}
