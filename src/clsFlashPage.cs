/*
 * Holds one flash page. AddData copies the page bytes out of a reply packet and splits them into
 * clsDataPoint entries, and GetString turns those points into CSV text for export. The type passed
 * to the constructor fixes the point count: PTS_PER_PAGE for start pages, PTS_PER_AVG_PAGE for
 * average pages. Start points take BYTES_PER_SAMPLE bytes each; on a start's first page, the first
 * two points hold times. Average points take 8 bytes: a time, then data.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace NordaLia
{
    public class clsFlashPage
    {
        /// <summary>
        /// Raw copy of the latest page payload, always PAGE_BYTES long.
        /// </summary>
        private byte[] page_data;
        public clsDataPoint[] data_pts;
        public int num_samples;
        /// <summary>
        /// Set on every AddData; GetString uses it to decide whether to emit the header.
        /// </summary>
        private bool first_page = false;
        private DATASET_TYPE data_type = DATASET_TYPE.NONE;

        /// <summary>
        /// SetType sizes data_pts, and the loop fills every slot so AddData can write into each
        /// point. With type NONE, num_samples stays 0 and the array is empty.
        /// </summary>
        public clsFlashPage(DATASET_TYPE type)
        {
            page_data = new byte[Common.PAGE_BYTES];
            SetType(type); //data structure used depends on type
            for (int i = 0; i < data_pts.Length; i++)
            {
                data_pts[i] = new clsDataPoint();
            }
        }

        /// <summary>
        /// data must hold at least PAK_PAGE_DATA_OFFSET + PAGE_BYTES bytes. The type argument, not
        /// the constructor's type, picks the parsing below.
        /// </summary>
        public void AddData(byte[] data, DATASET_TYPE type, bool first_page = false)
        {
            this.first_page = first_page;
            int i;
            //copy all the data
            for (i = 0; i < Common.PAGE_BYTES; i++)
            {
                page_data[i] = data[i + Common.PAK_PAGE_DATA_OFFSET];
            }
            //put it in the right structs
            if (type == DATASET_TYPE.START)
            {
                for (i = 0; i < num_samples; i++)
                {
                    //the first two structs have PD and PU time
                    if ((i == 0 || i == 1) && first_page == true)
                        data_pts[i].SetPtTime(page_data, i * Common.BYTES_PER_SAMPLE);
                    else
                        data_pts[i].SetPtData(page_data, i * Common.BYTES_PER_SAMPLE);
                }
            }
            else if (type == DATASET_TYPE.AVERAGE)
            {
                for(i = 0; i < num_samples; i ++)
                {
                    // Point i starts at byte 8*i: point 3 reads its time at 24 and its data from
                    // 28.
                    data_pts[i].SetPtTime(page_data, i*4*2);
                    data_pts[i].SetPtData(page_data, ((i*4*2)+4));
                }
            }
        }
        /// <summary>
        /// Returns null for type NONE. On a start's first page, points 0 and 1 appear only as the
        /// PD and PU header lines; on later pages they are ordinary rows.
        /// </summary>
        public string GetString()
        {
            string result = "";
            if (data_type == DATASET_TYPE.START)
            {
                if (first_page)
                {
                    // The voltage scale is reported as -VOLT_MULTIPLIER/K and the offset as
                    // ((-VOLT_OFFSET-2.5)*K)-2.5, both rounded to four places, matching the values
                    // clsPanel.ToString reports.
                    result = result + data_type.ToString() + ", ,VM,VO,IM,IO,IMax\r\n" + Common.syncrite.config.ReturnStartsSamplingRate().ToString() + ", ," +Math.Round(-Common.VOLT_MULTIPLIER/Common.K,4).ToString(Common.CultureFormat) +","+ Math.Round(((-Common.VOLT_OFFSET - 2.5) * Common.K) - 2.5,4).ToString(Common.CultureFormat) + "," + Math.Round(Common.CURRENT_MULTIPLIER, 4).ToString(Common.CultureFormat) + "," + Math.Round(Common.CURRENT_OFFSET, 4).ToString(Common.CultureFormat) + "," + Common.syncrite.config.GetMaxCurrent().ToString(Common.CultureFormat) + 
                        "\r\nPrev. PD," + data_pts[0].time.ToString(Common.CultureFormat) + "\r\nPU," + data_pts[1].time.ToString(Common.CultureFormat)
                        + "\r\nRaw,Voltage,Current,SYNC,MYST,ALT,GATE,D-C,A-C,FDR\r\n";
                }
                else
                {
                    result = data_pts[0].GetString(DATASET_TYPE.START) + data_pts[1].GetString(DATASET_TYPE.START);
                }
                for (int i = 2; i < this.num_samples; i++)
				{
                    result += data_pts[i].GetString(DATASET_TYPE.START); 
				}
                return result;
            }
            else if (data_type == DATASET_TYPE.AVERAGE)
            {
                result += data_pts[0].GetString(DATASET_TYPE.AVERAGE);
                for (int i = 1; i < this.num_samples; i++)
                {
                    result += data_pts[i].GetString(DATASET_TYPE.AVERAGE);
                }
                return result;
            }
            else
                return null;
        }
        void SetType(DATASET_TYPE type)
        {
            if (type == DATASET_TYPE.START)
            {
                // Only START and AVERAGE set num_samples; any other type keeps its current value.
                num_samples = Common.PTS_PER_PAGE;
            }
                
            else if (type == DATASET_TYPE.AVERAGE)
            {
                num_samples = Common.PTS_PER_AVG_PAGE;
            }
            data_pts = new clsDataPoint[num_samples];
            data_type = type;
        }
    } // end class clsFlashPage
} // end namespace
