/*
 * Reads device flash memory page by page and hands the result to the form. A caller picks a set of
 * pages: all pages of one start, the first page of every start, or long/average pages. The set is
 * registered with flash_req, an empty clsFlashPage is made for each page, and the first page is
 * requested. Each reply goes to ProcessPageData, which stores it and calls GetFlashPage with the
 * next page number, so requests chain one page per reply. When flash_req yields -1, GetFlashPage
 * hands off to ProcessDataSetPanel or ProcessDataSetSR by program mode. ConfigurePages must run
 * first, since all page arithmetic reads the layout it stores.
 */
using System;
using System.Windows.Forms;

namespace NordaLia
{
    public class clsFlash
    {
        /// <summary>
        /// Size of the pages array. Page numbers from replies are used directly as indexes, so a
        /// page at or above this count is ignored by ProcessPageData.
        /// </summary>
        public static int DEFAULT_FLASH_PAGES = 8192;
        /// <summary>
        /// Holds the active request and hands out the next page number. ProcessPageData and both
        /// ProcessDataSet methods also read it to decide what was fetched and how to show it.
        /// </summary>
        public clsFlashRequest flash_req;
        private clsPacket pak;
        /// <summary>
        /// Indexed by absolute flash page number. A non-null slot marks a page that some request
        /// allocated, and ProcessPageData drops any reply whose slot is null.
        /// </summary>
        public clsFlashPage[] pages;
        /// <summary>
        /// Layout set by ConfigurePages. Start pages span starts_first_page..starts_last_page,
        /// shared evenly by num_starts starts. Long pages begin at longs_first_page, and any page
        /// below it is parsed as start data.
        /// </summary>
        public int starts_first_page, starts_last_page, longs_first_page, longs_last_page, num_starts;
        public static int[] page_list;

        public clsFlash()
        {
            flash_req = new clsFlashRequest();
            pages = new clsFlashPage[DEFAULT_FLASH_PAGES];
        }
        /// <summary>
        /// Only stores the layout. Nothing is requested here, but every page-range helper below
        /// reads these fields.
        /// </summary>
        public void ConfigurePages(int starts_first_page, int starts_last_page, int longs_first_page, int longs_last_page, int num_starts)
        {
            this.starts_first_page = starts_first_page;
            this.starts_last_page = starts_last_page;
            this.longs_first_page = longs_first_page;
            this.longs_last_page = longs_last_page;
            this.num_starts = num_starts;
        }

        /// <summary>
        /// Divides the absolute page number by PagesPerStart. With 20 pages per start, page 45
        /// gives start 2.
        /// </summary>
        private int FindStartFromPage(int page)
        {
            return page / PagesPerStart();
        }
        /// <summary>
        /// With starts_first_page 100 and 20 pages per start, start 3 begins at 20*3+100 = 160.
        /// </summary>
        public int FirstStartPage(int which)
        {
            return PagesPerStart() * which + starts_first_page;
        }
        /// <summary>
        /// Returns longs_first_page for every value of which, so a long request always begins at
        /// the start of the long region.
        /// </summary>
        public int FirstLongPage(int which)
        {
            return longs_first_page;
        }

        /// <summary>
        /// The range is registered with flash_req before fresh page objects replace the slots,
        /// discarding their earlier contents. Only the first page is requested here; the replies
        /// through ProcessPageData fetch the rest.
        /// </summary>
        private void GetDataSet(DATASET_TYPE type, int first, int last)
        {
            // Also sets the progress bar bounds to first..last.
            flash_req.SetNextRequest(type, first, last);
            for (int i = first; i <= last; i++)
            {
                pages[i] = new clsFlashPage(type);
            }
            GC.Collect();
            // For a range, the first call returns first and advances curr_page to first+1.
            int page = flash_req.GetNextPageNum();

            GetFlashPage(page);
        }

        /// <summary>
        /// Same flow as the range overload, but over arbitrary page numbers, taken in list order.
        /// </summary>
        private void GetDataSet(DATASET_TYPE type, int[] list)
        {
            flash_req.SetNextRequest(type, list);
            for (int i = 0; i < list.Length; i++)
            {
                pages[list[i]] = new clsFlashPage(type);
            }
            GC.Collect();
            int page = flash_req.GetNextPageNum();
            GetFlashPage(page);
        }

        /// <summary>
        /// Sends the request for one page or, when page is -1, finishes the whole request. A page
        /// is only requested while sampling is stopped or the mode is SR_DIRECT; otherwise the
        /// request is cancelled and the user is told.
        /// </summary>
        public void GetFlashPage(int page)
        {
            try
            {
                //if we have requested a page outside of the range, we should assume that the packet was missed
                Common.pageRequested = page;

                if (page != -1)//the command should end automatically if everything is going normal
                {
                    if (Common.syncrite.config.ReturnSamplingRate() == enumSamplingRate.RATE_STOPPED || Common.getMode() == PROGRAM_STATE.SR_DIRECT)
                    {
                        pak = new clsPacket(CMD.PC_GET_PAGE);
                        pak.SetPage(page);
                        try
                        {
                            Program.this_form.toolStripStatus.Text = "Requesting page " + page.ToString();
                        }
                        catch { }
                        // ProcessPageData handles the reply for this page and calls this method
                        // again with the next number, which keeps the chain going.
                        Common.SendPacket(pak);
                    }
                    else
                    {
                        Program.this_form.enableButton(Program.this_form.btnRateToggle);

                        // With CANCEL_REQUEST set, the end-of-request branch below skips
                        // displaying data if it runs later.
                        Program.this_form.CANCEL_REQUEST = true;
                        Common.setMode(PROGRAM_STATE.IDLE);
                        MessageBox.Show("Could not get start. Sampling Rate set to " +
                            Common.syncrite.config.ReturnSamplingRate().ToString() + "\r\n Please try again",
                            "Sampling rate not stopped", MessageBoxButtons.OK);

                    }
                }

                else if (page == -1)
                {
                    Program.this_form.enablePageRequests();
                    Program.this_form.resetProgressBar();

                    Common.counter++;

                    Program.this_form.enableButton(Program.this_form.btnRateToggle);
                    // Outside SR_DIRECT, the set is displayed unless cancelled. A cancelled
                    // request either resumes panel streaming or returns to IDLE.
                    if (Common.getMode() != PROGRAM_STATE.SR_DIRECT)
                    {


                        if (!Program.this_form.CANCEL_REQUEST)
                            ProcessDataSetPanel();
                        else //operation is canceled at panel list
                        {
                            if (Program.this_form.panelWasStreamingData)
                                Program.this_form.PanelSendData();
                            else
                            {
                                Common.setMode(PROGRAM_STATE.IDLE);
                            }
                        }
                    }
                    else
                    {
                        // In SR_DIRECT, cancelling only skips the display; the status bar shows
                        // the current mode either way.
                        if (!Program.this_form.CANCEL_REQUEST)
                            ProcessDataSetSR();
                        Program.this_form.SetToolStripStatusText(Common.getMode().ToString());
                    }
                }
            }
            catch (Exception error)
            {
                // Errors are logged rather than thrown, so a failure at any step ends the chain
                // without a further request.
                Program.this_form.LogError(error);
            }
        }

        /// <summary>
        /// Requests only the first page of each start, as a list. That page carries the PD and PU
        /// times, which ProcessPageData writes into lstboxStarts. packetList is sized to
        /// num_starts.
        /// </summary>
        public void GetPUPDTimes()
        {
            Program.this_form.disableButton(Program.this_form.btnRateToggle);
            int[] pages_requested = new int[num_starts];
            GC.Collect();
            Program.this_form.packetList = new clsPacket[num_starts];
            for (int j = 0; j < num_starts; j++)
                Program.this_form.packetList[j] = new clsPacket();

            for (int i = 0; i < num_starts; i++)

            {
                pages_requested[i] = FirstStartPage(i);
                pages[pages_requested[i]] = new clsFlashPage(DATASET_TYPE.START);

            }

            // List request, so the progress bar runs over list positions 0..num_starts, not page
            // numbers.
            flash_req.SetNextRequest(DATASET_TYPE.START, pages_requested);
            int page = flash_req.GetNextPageNum();

            // Only -1 when there is nothing to request (num_starts 0). The data set is then
            // processed at once instead of sending a packet.
            if (page == -1)
            {
                if (Common.getMode() != PROGRAM_STATE.SR_DIRECT)
                    ProcessDataSetPanel();
                else
                    ProcessDataSetSR();
            }
            else
                GetFlashPage(page);
        }

        /// <summary>
        /// Fetches every page of one start. For a start spanning 160..179, packetList gets
        /// 179-160+1 = 20 entries.
        /// </summary>
        public void GetStart(int start)
        {
            GC.Collect();
            Program.this_form.disableButton(Program.this_form.btnRateToggle);
            Program.this_form.packetList = new clsPacket[LastStartPage(start) - FirstStartPage(start) + 1];
            for (int j = 0; j < (LastStartPage(start) - FirstStartPage(start)); j++)
                Program.this_form.packetList[j] = new clsPacket();
            GetDataSet(DATASET_TYPE.START, FirstStartPage(start), LastStartPage(start));
        }
        /// <summary>
        /// Fetches from FirstLongPage through the last flash page, whatever which is.
        /// </summary>
        public void GetLong(int which)
        {
            GC.Collect();
            GetDataSet(DATASET_TYPE.AVERAGE, FirstLongPage(which), LastLongPage(which));

        }
        /// <summary>
        /// Like the list GetDataSet, but it also disables the rate toggle. When the list yields no
        /// page, it goes straight to ProcessDataSetPanel instead of sending a request.
        /// </summary>
        public void GetLongPages(int[] list)
        {
            Program.this_form.disableButton(Program.this_form.btnRateToggle);

            flash_req.SetNextRequest(DATASET_TYPE.AVERAGE, list);
            for (int i = 0; i < list.Length; i++)
            {
                pages[list[i]] = new clsFlashPage(DATASET_TYPE.AVERAGE);
            }
            int page = flash_req.GetNextPageNum();
            if (page == -1)
                ProcessDataSetPanel();
            else
                GetFlashPage(page);
        }

        /// <summary>
        /// Always the last flash page index: 8191 at the default size.
        /// </summary>
        private int LastLongPage(int which)
        {
            return (DEFAULT_FLASH_PAGES - 1);
        }
        /// <summary>
        /// For a start beginning at 160 with 20 pages per start: 160+20-1 = 179.
        /// </summary>
        private int LastStartPage(int which)
        {
            return FirstStartPage(which) + PagesPerStart() - 1;
        }
        public int NumStarts()
        {
            return num_starts;
        }

        /// <summary>
        /// Integer division, so leftover pages belong to no start; 100 start pages over 3 starts
        /// gives 33 each. Returns -1 when num_starts is 0 instead of dividing by zero.
        /// </summary>
        public int PagesPerStart()
        {
            if (num_starts != 0)
                return TotalStartPages() / num_starts;
            else
                return -1;
        }


        /// <summary>
        /// Handles one page reply. The page number comes from the first two data bytes, the payload
        /// goes into that page's slot, and the next page is requested. Pages below longs_first_page
        /// are start data. The first page of a start is parsed with its time header, and its line
        /// in lstboxStarts is rewritten.
        /// </summary>
        public void ProcessPageData(clsPacket pak)
        {
            int page;
            int line = -1;
            page = Common.MAKE_U16(pak.data[0], pak.data[1]);
            //ignore pages that do not belong to the current request
            if (page < 0 || page >= pages.Length || pages[page] == null)
                return;
            //if we got a request for high-res pages
            if (page < longs_first_page)
            {
                // A page equal to its start's first page is stored with first_page true, so its
                // first two points hold the PD and PU times.
                if (page == FirstStartPage(FindStartFromPage(page)))//this is the first page of a start session
                {
                    pages[page].AddData(pak.data, DATASET_TYPE.START, true);

                    try
                    {
                        // The PD/PU labels change only for range requests, i.e. a single fetched
                        // start. List requests such as GetPUPDTimes cover many starts and only
                        // fill the list box.
                        if (flash_req.GetReqType() != clsFlashRequest.FLASH_REQ_TYPE.LIST)
                        {
                            Program.this_form.lblPDTime.Text = pages[page].data_pts[0].time.ToString();
                            Program.this_form.lblPUTime.Text = pages[page].data_pts[1].time.ToString();
                        }
                        // The selection is saved here because the insert and remove below would
                        // otherwise move it.
                        line = Program.this_form.lstboxStarts.SelectedIndex;
                        // The start matching the device counters' last start is marked with a
                        // leading asterisk.
                        if (FindStartFromPage(page) == Common.syncrite.counters.getLastStart())
                        {
                            Program.this_form.lstboxStarts.Items.Insert(FindStartFromPage(page), "*" + FindStartFromPage(page).ToString() + ":\t" +
                                pages[page].data_pts[0].time.ToString() + " \t" + pages[page].data_pts[1].time.ToString());
                        }
                        else
                            Program.this_form.lstboxStarts.Items.Insert(FindStartFromPage(page), FindStartFromPage(page).ToString() + ":\t" +
                                pages[page].data_pts[0].time.ToString() + " \t" + pages[page].data_pts[1].time.ToString());
                        // Inserting the new text and then removing the old entry, now one index
                        // lower, replaces the line in place. An item must already exist at that
                        // index, or the exception is logged.
                        Program.this_form.lstboxStarts.Items.RemoveAt(FindStartFromPage(page) + 1);
                        // Restores the selection saved above.
                        Program.this_form.lstboxStarts.SelectedIndex = line;
                    }
                    catch (Exception error)
                    {
                        Program.this_form.LogError(error);
                    }
                }

                else
                {
                    pages[page].AddData(pak.data, DATASET_TYPE.START, false);
                }
            }
            else
            {
                //this is the first page in the set requested
                try
                {
                    // In the long region only the request's first page is flagged first. For a
                    // list request that is list[0].
                    if (page == flash_req.first_page)
                    {
                        pages[page].AddData(pak.data, DATASET_TYPE.AVERAGE, true);
                    }
                    else
                    {
                        pages[page].AddData(pak.data, DATASET_TYPE.AVERAGE, false);
                    }
                }
                catch (Exception error)
                {
                    Program.this_form.LogError(error);
                }
            }

            // The chain continues whatever happened above; the -1 returned when flash_req runs out
            // ends it in GetFlashPage.
            GetFlashPage(flash_req.GetNextPageNum());
        }

        /// <summary>
        /// Shows the collected set, then resumes panel streaming or returns to IDLE. It first warns
        /// if pages were missed. A list request that stayed in the start region (as from
        /// GetPUPDTimes) has nothing to show here, because ProcessPageData already filled the list
        /// box; it only restores the mode.
        /// </summary>
        public void ProcessDataSetPanel()
        {
            //process the data 
            DATASET_TYPE type;

            int numMissed = Program.this_form.getNumberofMissedPages();

            if (numMissed > 0)
            {
                MessageBox.Show("Missed " + numMissed.ToString() + " page requests. Data will be incomplete.");
            }
            if (flash_req.GetReqType() == clsFlashRequest.FLASH_REQ_TYPE.LIST)
            {

                if (flash_req.last_page < longs_first_page)
                {
                    // curr_page is -1 once a list is used up, so this holds for any finished list
                    // that ends in the start region.
                    if (flash_req.curr_page < longs_first_page)
                    {
                        if (Program.this_form.panelWasStreamingData)
                        {
                            Common.counter++;
                            Program.this_form.PanelSendData();
                        }
                        else
                        {
                            Common.setMode(PROGRAM_STATE.IDLE);
                        }
                        return;
                    }
                }

            }

            // The type follows the first page: a request starting at or beyond longs_first_page is
            // long data.
            if (flash_req.first_page >= longs_first_page)
                type = DATASET_TYPE.AVERAGE;
            else
                type = DATASET_TYPE.START;

            if (type == DATASET_TYPE.AVERAGE)
            {
                Program.this_form.enableButton(Program.this_form.btnExportLongToFile);
                if (flash_req.GetReqType() == clsFlashRequest.FLASH_REQ_TYPE.RANGE)
                    Program.this_form.DisplayLongDataSet(pages, flash_req.first_page, flash_req.last_page);
                else if (flash_req.GetReqType() == clsFlashRequest.FLASH_REQ_TYPE.LIST)
                    Program.this_form.DisplayLongDataSet(pages, flash_req.GetList());
            }
            else
            {
                Program.this_form.enableButton(Program.this_form.btnExportStartToFile);
                // Start sets are always shown by their first..last range.
                Program.this_form.DisplayStartDataSet(pages, flash_req.first_page, flash_req.last_page);
            }
            // Common.counter is bumped before streaming resumes, the same as in the cancel path of
            // GetFlashPage.
            if (Program.this_form.panelWasStreamingData)
            {
                Common.counter++;
                Program.this_form.PanelSendData();
            }
            else
            {
                Common.setMode(PROGRAM_STATE.IDLE);
            }
        }

        /// <summary>
        /// Same decisions as ProcessDataSetPanel, but the mode ends as SR_DIRECT. The early return
        /// for finished start-region lists leaves the mode unchanged.
        /// </summary>
        public void ProcessDataSetSR()
        {
            //process the data 
            int numMissed = Program.this_form.getNumberofMissedPages();

            if (numMissed > 0)
            {
                MessageBox.Show("Missed " + numMissed.ToString() + " page requests. Data will be incomplete.");
            }

            if (flash_req.GetReqType() == clsFlashRequest.FLASH_REQ_TYPE.LIST)
            {
                if (flash_req.last_page < longs_first_page)
                {
                    if (flash_req.curr_page < longs_first_page)
                    {
                        return;
                    }
                }
            }

            if (flash_req.first_page >= longs_first_page)
            {
                Program.this_form.enableButton(Program.this_form.btnExportLongToFile);
                if (flash_req.GetReqType() == clsFlashRequest.FLASH_REQ_TYPE.RANGE)
                    Program.this_form.DisplayLongDataSet(pages, flash_req.first_page, flash_req.last_page);
                else if(flash_req.GetReqType() == clsFlashRequest.FLASH_REQ_TYPE.LIST)
                    Program.this_form.DisplayLongDataSet(pages, flash_req.GetList());

            }
            else
            {
                Program.this_form.enableButton(Program.this_form.btnExportStartToFile);
                Program.this_form.DisplayStartDataSet(pages, flash_req.first_page, flash_req.last_page);
            }
            // Keeps the program in direct mode after every displayed set.
            Common.setMode(PROGRAM_STATE.SR_DIRECT);
        }

        /// <summary>
        /// Fetches a start's pages again like GetStart, but without resizing packetList or
        /// disabling the rate toggle.
        /// </summary>
        public void RefreshStart(int which)
        {
            GetDataSet(DATASET_TYPE.START, FirstStartPage(which), LastStartPage(which));
        }



        /// <summary>
        /// Joins pages in list order. Every listed page must have a slot, or the null entry throws.
        /// </summary>
        public string ReturnLongDataString(int[] list)
        {
            string result = "";

            for (int i = 0; i < list.Length; i++)
            {
                result += pages[list[i]].GetString();
            }

            return result;
        }

        /// <summary>
        /// The first page's text holds the header with the PD/PU times when it was stored as a
        /// first page. The remaining pages follow in page order up to LastStartPage.
        /// </summary>
        public string ReturnStartDataString(int which)
        {
            string result;
            int start = FirstStartPage(which);
            result = pages[start].GetString();
            start++;

            for (; start <= LastStartPage(which); start++)
            {
                result += pages[start].GetString();
            }
            return result;
        }

        /// <summary>
        /// Inclusive count: pages 100..299 give 200.
        /// </summary>
        public int TotalStartPages()
        {
            return (starts_last_page - starts_first_page + 1);
        }

        public int TotalLongPages()
        {
            // Inclusive count of the long region, counted the same way as TotalStartPages.
            return (longs_last_page - longs_first_page + 1);
        }

        //Globals:
        public clsFlashRequest getFlashRequest()
        {
            // The same request object that ProcessPageData and the ProcessDataSet methods consult.
            return flash_req;
        }

    }//end class clsFlash

}//end namespace
