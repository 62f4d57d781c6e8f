/*
 * Tracks one page request at a time, either a contiguous inclusive range or an explicit list.
 * GetNextPageNum hands out page numbers one by one and returns -1 once the request is used up.
 * Each call also moves the form's progress bar. Range requests show the page number itself (bounds
 * first..last); list requests show the list position (bounds 0..length). SetNextRequest replaces
 * the previous request and must come before GetNextPageNum.
 */
using System;

namespace NordaLia
{
    public class clsFlashRequest
    {
        public enum FLASH_REQ_TYPE
        {
            RANGE,
            LIST,
            NONE
        }
        /// <summary>
        /// NONE until SetNextRequest runs; while NONE, both page getters return -1.
        /// </summary>
        private FLASH_REQ_TYPE req_type;

        private DATASET_TYPE data_type;

        /// <summary>
        /// For a range, curr_page is the next page to hand out. For a list it stays at list[0]
        /// until the list is used up, then becomes -1.
        /// </summary>
        public int first_page, last_page, curr_page;

        private int[] req_list;
        /// <summary>
        /// Position of the next list entry to hand out.
        /// </summary>
        private int index;
        
        public clsFlashRequest()
        {
            req_type = FLASH_REQ_TYPE.NONE;
            data_type = DATASET_TYPE.NONE;
            first_page = last_page = curr_page = -1;
            
        }

        /// <summary>
        /// Leaves req_list and index untouched; only the type and page fields are reset.
        /// </summary>
        public void ClearRequest()
        {
            req_type = FLASH_REQ_TYPE.NONE;
            data_type = DATASET_TYPE.NONE;
            curr_page = first_page = last_page = -1;
            
        }
        /// <summary>
        /// The page most recently handed out: curr_page - 1 for a range, req_list[index-1] for a
        /// list. In list mode at least one page must have been handed out, or index-1 is out of
        /// range.
        /// </summary>
        public int GetCurrPageNum()
        {
            switch(req_type)
            {
                case FLASH_REQ_TYPE.RANGE:
                    if (curr_page > 0)
                        return curr_page - 1;
                    else
                        return -1;
                case FLASH_REQ_TYPE.LIST:
                    return req_list[index - 1];
            }
            return -1;
        }

        public int [] GetList()
        {
            return req_list;
        }
        public int GetNextPageNum()
        {
            switch(req_type)
            {
                case FLASH_REQ_TYPE.RANGE:
                    // If setting Value directly throws, the same value is set through Invoke on
                    // the form's thread.
                    if(curr_page <= Program.this_form.toolStripProgressBar1.Maximum && curr_page >= Program.this_form.toolStripProgressBar1.Minimum)
                    {
                        try
                        {
                            Program.this_form.toolStripProgressBar1.Value = curr_page;

                        }
                        catch
                        {
                            Common.setToolStripProgressBarCallBack stsPBDel = new Common.setToolStripProgressBarCallBack(Program.this_form.setToolStripProgressBarValue);
                            Program.this_form.Invoke(stsPBDel, curr_page, Program.this_form.toolStripProgressBar1);

                        }
                    }
                    else
                    {
                        // Out-of-range positions park the bar at its minimum instead of failing.
                        try
                        {
                            Program.this_form.toolStripProgressBar1.Value = Program.this_form.toolStripProgressBar1.Minimum;
                            
                        }
                        catch
                        {
                            Common.setToolStripProgressBarCallBack stsPBDel = new Common.setToolStripProgressBarCallBack(Program.this_form.setToolStripProgressBarValue);
                            Program.this_form.Invoke(stsPBDel, Program.this_form.toolStripProgressBar1.Minimum, Program.this_form.toolStripProgressBar1);

                        }
                    }
                    // For range 10..12 the calls return 10, 11, 12; the next sees curr_page 13 >
                    // 12, resets it to -1 and returns -1.
                    if (curr_page > last_page)
                    {
                        curr_page = -1;
                        return -1;
                    }
                    else
                        return curr_page++;

                case FLASH_REQ_TYPE.LIST:
                    if(index <= Program.this_form.toolStripProgressBar1.Maximum && index >= Program.this_form.toolStripProgressBar1.Minimum)
                    {
                        try
                        {
                            Program.this_form.toolStripProgressBar1.Value = index;
                            
                        }
                        catch
                        {
                            Common.setToolStripProgressBarCallBack stsPBDel = new Common.setToolStripProgressBarCallBack(Program.this_form.setToolStripProgressBarValue);
                            Program.this_form.Invoke(stsPBDel, index, Program.this_form.toolStripProgressBar1);

                        }
                    }
                    else
                    {
                        try
                        {
                            Program.this_form.toolStripProgressBar1.Value = Program.this_form.toolStripProgressBar1.Minimum;
                            
                        }
                        catch
                        {
                            Common.setToolStripProgressBarCallBack stsPBDel = new Common.setToolStripProgressBarCallBack(Program.this_form.setToolStripProgressBarValue);
                            Program.this_form.Invoke(stsPBDel, Program.this_form.toolStripProgressBar1.Minimum, Program.this_form.toolStripProgressBar1);
                        }
                    }
                    // For list [5, 9] the calls return 5, 9, then -1, with curr_page left at -1.
                    if (index < req_list.Length)
                    {
                        return req_list[index++];
                    }
                    else
                    {
                        curr_page = -1;
                        return curr_page;
                    }
            }
            return -1;
        }

        public FLASH_REQ_TYPE GetReqType()
        {
            return req_type;
        }

        /// <summary>
        /// The progress bar bounds follow the page numbers, because GetNextPageNum shows curr_page
        /// for ranges.
        /// </summary>
        public void SetNextRequest(DATASET_TYPE type, int first, int last)
        {
            req_type = FLASH_REQ_TYPE.RANGE;
            data_type = type;
            first_page = first;
            last_page = last;
            curr_page = first;
            Program.this_form.toolStripProgressBar1.Minimum = first;
            Program.this_form.toolStripProgressBar1.Maximum = last;
        }
        /// <summary>
        /// An empty list makes list[0] throw. The exception is logged, and the type, data type and
        /// list set before that point keep their new values.
        /// </summary>
        public void SetNextRequest(DATASET_TYPE type, int [] list)
        {
            try
            {
                req_type = FLASH_REQ_TYPE.LIST;
                data_type = type;
                req_list = list;
                first_page = list[0];
                last_page = list[list.Length - 1];
                index = 0;
                curr_page = first_page;
                // The bar is bound to list positions 0..Length, since GetNextPageNum shows index
                // for lists.
                Program.this_form.toolStripProgressBar1.Minimum = index;
                Program.this_form.toolStripProgressBar1.Maximum = list.Length;
            }
            catch(Exception error)
            {
                Program.this_form.LogError(error);
            }
        }
    }
}
