/*
 * Plots recorded flash-page samples and live streamed samples onto the form's WinForms charts, and
 * lays out each chart's two areas, "chartareaVI" and "chartareaBool", according to a display mode.
 * Recorded data goes through DisplayDataSet, which forces a garbage collection and then hands the
 * page range or page list to CreateGraph. CreateStartGraph fills five series (voltage, current,
 * gate, sync, FDR) with x in elapsed seconds. Streaming is driven in order: PlotStart_Stream, then
 * PlotDataPoint_Stream once per sample, then PlotEnd_Stream to trim and redraw, with
 * PlotReset_Stream clearing between captures. Radio-button handlers switch the VI area between one
 * shared Y axis and separate voltage and current axes.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace NordaLia
{
    public partial class NordaLia : Form
    {
        /// <summary>
        /// Walks pages first through last inclusive and appends one point per sample to each of the
        /// five series. When page_num is first and i is 0, the i++ inside the loop plus the loop's
        /// own increment moves i from 0 to 2, so samples 0 and 1 of the first page are not plotted.
        /// The type parameter is not read.
        /// </summary>
        public void CreateStartGraph(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int first, int last)
        {
            // The x value of a point is its plotted index times this interval. For example, with
            // 0.001 s per sample the 250th plotted point lands at x = 0.25.
            double secs_per_sample = Common.syncrite.config.ReturnSecsPerStartSamp();
            // sample_num counts plotted points across all pages and is never reset per page, so x
            // keeps rising across page boundaries instead of restarting at zero.
            int sample_num = 0;
            for (int page_num = first; page_num <= last; page_num++)
            {   
                // Assumes first and last index valid pages and that num_samples does not exceed
                // the length of that page's data_pts array.
                for (int i = 0; i < pages[page_num].num_samples; i++)
                {
                    if (page_num == first && i == 0)
                    {
                        i++;
                    }
                    else
                    {
                        // All five series get the same x for a given sample, so the points at any
                        // index line up across series.
                        chart.Series[SERIES_VOLTAGE].Points.AddXY(sample_num * secs_per_sample, pages[page_num].data_pts[i].voltage);
                        chart.Series[SERIES_CURRENT].Points.AddXY(sample_num * secs_per_sample, pages[page_num].data_pts[i].current);
                        chart.Series[SERIES_GATE].Points.AddXY(sample_num * secs_per_sample, pages[page_num].data_pts[i].GATE_ChartVal());
                        chart.Series[SERIES_SYNC].Points.AddXY(sample_num * secs_per_sample, pages[page_num].data_pts[i].SYNC_ChartVal());
                        chart.Series[SERIES_FDR].Points.AddXY(sample_num * secs_per_sample, pages[page_num].data_pts[i].FDR_ChartVal());
                        sample_num++;
                    }
                }
            }
        }

        /// <summary>
        /// Same walk and first-page skip as the overload above, but x is sample_num divided by
        /// rate, with rate in samples per second. For example, rate 2000 puts the 500th point at
        /// 0.25 s. Because this is double division, a rate of 0 gives NaN for the first point and
        /// infinity after it.
        /// </summary>
        public void CreateStartGraph(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int first, int last, double rate)
        {
            int sample_num = 0;
            for (int page_num = first; page_num <= last; page_num++)
            {
                for (int i = 0; i < pages[page_num].num_samples; i++)
                {
                    if (page_num == first && i == 0)
                    {
                        i++;
                    }
                    else
                    {
                        chart.Series[SERIES_VOLTAGE].Points.AddXY(sample_num / rate, pages[page_num].data_pts[i].voltage);
                        chart.Series[SERIES_CURRENT].Points.AddXY(sample_num / rate, pages[page_num].data_pts[i].current);
                        chart.Series[SERIES_GATE].Points.AddXY(sample_num / rate, pages[page_num].data_pts[i].GATE_ChartVal());
                        chart.Series[SERIES_SYNC].Points.AddXY(sample_num / rate, pages[page_num].data_pts[i].SYNC_ChartVal());
                        chart.Series[SERIES_FDR].Points.AddXY(sample_num / rate, pages[page_num].data_pts[i].FDR_ChartVal());
                        sample_num++;
                    }
                }
            }

        }

        public void DisplayDataSet(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int[] list)
        {
            // Every DisplayDataSet overload forces a full garbage collection on the calling thread
            // before each redraw.
            GC.Collect();
            // An empty list returns before CreateGraph is called, so whatever the chart already
            // shows is left in place.
            if (list.Length == 0)
                return;
            CreateGraph(chart, pages, type, list);
        }

        public void DisplayDataSet(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int first, int last)
        {
            GC.Collect();
            CreateGraph(chart, pages, type, first, last);
        }

        public void DisplayDataSet(Chart chart, clsFlashPage[] pages, DATASET_TYPE type, int first, int last, double rate)
        {
            GC.Collect();
            CreateGraph(chart, pages, type, first, last, rate);
        }

        public void DisplayLongDataSet(clsFlashPage[] pages, int first, int last)
        {
            // The long chart is always drawn with the AVERAGE dataset type.
            DisplayDataSet(chartLong, pages, DATASET_TYPE.AVERAGE, first, last);
        }

        public void DisplayLongDataSet(clsFlashPage[] pages, int[] list)
        {
            DisplayDataSet(chartLong, pages, DATASET_TYPE.AVERAGE, list);
        }

        public void DisplayStartDataSet(clsFlashPage[] pages, int first, int last)
        {
            // The start chart is drawn with the START type through the overload without a rate.
            DisplayDataSet(chartStart, pages, DATASET_TYPE.START, first, last);
        }

        /// <summary>
        /// AddY gives each point the next x index, so position on the stream chart is arrival order
        /// rather than time. A point is appended to all five series for every call, good or bad,
        /// which keeps them the same length for the trimming in PlotEnd_Stream.
        /// </summary>
        public void PlotDataPoint_Stream(clsDataPoint data_pt)
        {
            if (data_pt.DATA_GOOD)
            {
                chartStream2.Series[SERIES_VOLTAGE].Points.AddY(data_pt.voltage);
                chartStream2.Series[SERIES_CURRENT].Points.AddY(data_pt.current);
                chartStream2.Series[SERIES_GATE].Points.AddY(data_pt.GATE_ChartVal());
                chartStream2.Series[SERIES_SYNC].Points.AddY(data_pt.SYNC_ChartVal());
                chartStream2.Series[SERIES_FDR].Points.AddY(data_pt.FDR_ChartVal());
            }
            else
            {
                // A sample flagged as not good still takes a slot. Voltage, current and gate are
                // plotted as 0, sync as 2.0 and FDR as 4.0. The FDR value sits at the Bool axis
                // minimum that VI_FDR mode sets.
                chartStream2.Series[SERIES_VOLTAGE].Points.AddY(0.0);
                chartStream2.Series[SERIES_CURRENT].Points.AddY(0.0);
                chartStream2.Series[SERIES_GATE].Points.AddY(0.0);
                chartStream2.Series[SERIES_SYNC].Points.AddY(2.0);
                chartStream2.Series[SERIES_FDR].Points.AddY(4.0);
            }
        }
        
        public void PlotEnd_Stream()
        {
            // The window length comes from the trigger's configured sample count.
            int max_num_points = trig.GetTrigNumSamples();
            // Only the voltage count is checked, and the oldest point is removed from all five
            // series together; this relies on the equal lengths kept by PlotDataPoint_Stream. For
            // example, with 1000 allowed and 1003 present, three passes drop the three oldest
            // points.
            while (chartStream2.Series[SERIES_VOLTAGE].Points.Count > max_num_points)
            {
                chartStream2.Series[SERIES_VOLTAGE].Points.RemoveAt(0);
                chartStream2.Series[SERIES_CURRENT].Points.RemoveAt(0);
                chartStream2.Series[SERIES_GATE].Points.RemoveAt(0);
                chartStream2.Series[SERIES_SYNC].Points.RemoveAt(0);
                chartStream2.Series[SERIES_FDR].Points.RemoveAt(0);
            }
            // Set the axis to auto-fit the max/min values
            chartStream2.ResetAutoValues();

            // Pairs with the SuspendLayout in PlotStart_Stream; Invalidate then queues a repaint
            // with the trimmed data.
            chartStream2.ResumeLayout();
            chartStream2.Invalidate();
        }

        public void PlotReset_Stream()
        {
            // When the trigger state is MEMFULL the plotted points are kept and only the area
            // layout is reapplied.
            if (trig.GetTrigState() != TRIG_STATE.MEMFULL)
                PlotReset(chartStream2);
            setChartStreamDivisions();
        }

        public void PlotStart_Stream()
        {
            // Reapplies the single or dual Y axis choice before each pass. Layout stays suspended
            // until PlotEnd_Stream resumes it, so every start needs a matching end.
            StreamingAxisCheck();
            chartStream2.SuspendLayout();
        }

        /// <summary>
        /// Clears every series of a chart from any thread. From a worker thread the work is
        /// marshalled through Program.this_form.Invoke, which waits until the UI thread has run
        /// ClearChartSeries.
        /// </summary>
        public void PlotReset(Chart chart)
        {
            try
            {
                if (chart.InvokeRequired)
                {
                    // Have to use a callback because we can't modify Charting info from this
                    // thread... this call is run from the grabbing thread.
                    Common.ClearChartCallBack call = new Common.ClearChartCallBack(ClearChartSeries);
                    Program.this_form.Invoke(call, chart);
                }
                else
                {
                    ClearChartSeries(chart);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so callers are not told that the clear
                // failed.
                Program.this_form.LogError(ex);
            }
        }

        public void ClearChartSeries(Chart chart)
        {
            // Clears every series on the chart, not only the five data series.
            for (int i = 0; i < chart.Series.Count; i++)
                chart.Series[i].Points.Clear();
        }

        /// <summary>
        /// Splits chartStream2 vertically by streamMode. Area positions are percentages of the
        /// chart, and in each case the VI and Bool heights add up to 100. The switch has no
        /// default, so any other mode leaves the layout as it was.
        /// </summary>
        public void setChartStreamDivisions()
        {
            switch (streamMode)
            {
                case STREAM_MODE.VI:
                    // VI-only mode hides the Bool area and parks it at the bottom with zero
                    // height, giving the VI area the full chart.
                    chartStream2.ChartAreas.FindByName("chartareaBool").Visible = false;
                    chartStream2.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartStream2.ChartAreas.FindByName("chartareaVI").Position.Height = 100;
                    chartStream2.ChartAreas.FindByName("chartareaBool").Position.Y = 100;
                    chartStream2.ChartAreas.FindByName("chartareaBool").Position.Height = 0;
                    break;
                case STREAM_MODE.VI_FDR:
                    chartStream2.ChartAreas.FindByName("chartareaBool").Visible = true;
                    chartStream2.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartStream2.ChartAreas.FindByName("chartareaVI").Position.Height = 80F;
                    chartStream2.ChartAreas.FindByName("chartareaBool").Position.Y = 80F;
                    chartStream2.ChartAreas.FindByName("chartareaBool").Position.Height = 20F;
                    // IsStartedFromZero is false so the 4 to 5 range below is not stretched down
                    // to include zero.
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.IsStartedFromZero = false;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.Minimum = 4.0;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.Maximum = 5.0;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.Interval = 1.0;
                    break;
                case STREAM_MODE.VI_GATE:
                    chartStream2.ChartAreas.FindByName("chartareaBool").Visible = true;
                    chartStream2.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartStream2.ChartAreas.FindByName("chartareaVI").Position.Height = 80;
                    chartStream2.ChartAreas.FindByName("chartareaBool").Position.Y = 80;
                    chartStream2.ChartAreas.FindByName("chartareaBool").Position.Height = 20;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.IsStartedFromZero = false;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.Minimum = 0.0;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.Maximum = 1.0;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.Interval = 1.0;
                    break;
                // With gate, sync and FDR sharing one area, the Bool axis spans 0 to 5 with a
                // gridline every 2 units.
                case STREAM_MODE.VI_GATE_SYNC_FDR:
                    chartStream2.ChartAreas.FindByName("chartareaBool").Visible = true;
                    chartStream2.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartStream2.ChartAreas.FindByName("chartareaVI").Position.Height = 70;
                    chartStream2.ChartAreas.FindByName("chartareaBool").Position.Y = 70;
                    chartStream2.ChartAreas.FindByName("chartareaBool").Position.Height = 30;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.IsStartedFromZero = false;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.Minimum = 0.0;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.Maximum = 5.0;
                    chartStream2.ChartAreas.FindByName("chartareaBool").AxisY.Interval = 2.0;
                    break;
            }
        }

        /// <summary>
        /// Same layout rules as the stream chart, driven by startMode. This method does not set
        /// IsStartedFromZero, so that property keeps whatever value it already had.
        /// </summary>
        public void setChartStartDivisions()
        {
            switch (startMode)
            {
                case START_MODE.VI:
                    chartStart.ChartAreas.FindByName("chartareaBool").Visible = false;
                    chartStart.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartStart.ChartAreas.FindByName("chartareaVI").Position.Height = 100;
                    chartStart.ChartAreas.FindByName("chartareaBool").Position.Y = 100;
                    chartStart.ChartAreas.FindByName("chartareaBool").Position.Height = 0;
                    break;
                case START_MODE.VI_FDR:
                    chartStart.ChartAreas.FindByName("chartareaBool").Visible = true;
                    chartStart.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartStart.ChartAreas.FindByName("chartareaVI").Position.Height = 80F;
                    chartStart.ChartAreas.FindByName("chartareaBool").Position.Y = 80F;
                    chartStart.ChartAreas.FindByName("chartareaBool").Position.Height = 20F;
                    chartStart.ChartAreas.FindByName("chartareaBool").AxisY.Minimum = 4.0;
                    chartStart.ChartAreas.FindByName("chartareaBool").AxisY.Maximum = 5.0;
                    chartStart.ChartAreas.FindByName("chartareaBool").AxisY.Interval = 1.0;
                    break;
                case START_MODE.VI_GATE:
                    chartStart.ChartAreas.FindByName("chartareaBool").Visible = true;
                    chartStart.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartStart.ChartAreas.FindByName("chartareaVI").Position.Height = 80;
                    chartStart.ChartAreas.FindByName("chartareaBool").Position.Y = 80;
                    chartStart.ChartAreas.FindByName("chartareaBool").Position.Height = 20;
                    chartStart.ChartAreas.FindByName("chartareaBool").AxisY.Minimum = 0.0;
                    chartStart.ChartAreas.FindByName("chartareaBool").AxisY.Maximum = 1.0;
                    chartStart.ChartAreas.FindByName("chartareaBool").AxisY.Interval = 1.0;
                    break;
                case START_MODE.VI_GATE_SYNC_FDR:
                    chartStart.ChartAreas.FindByName("chartareaBool").Visible = true;
                    chartStart.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartStart.ChartAreas.FindByName("chartareaVI").Position.Height = 70;
                    chartStart.ChartAreas.FindByName("chartareaBool").Position.Y = 70;
                    chartStart.ChartAreas.FindByName("chartareaBool").Position.Height = 30;
                    chartStart.ChartAreas.FindByName("chartareaBool").AxisY.Minimum = 0.0;
                    chartStart.ChartAreas.FindByName("chartareaBool").AxisY.Maximum = 5.0;
                    chartStart.ChartAreas.FindByName("chartareaBool").AxisY.Interval = 2.0;
                    break;
            }
        }

        /// <summary>
        /// Lays out chartLong by longMode and, unlike the other two methods, sets the VI area's
        /// visibility as well. T mode gives the Bool area the full height, VI_T splits the chart
        /// 50/50, and no axis ranges are touched.
        /// </summary>
        public void setChartLongDivisions()
        {
            switch (longMode)
            {
                case LONG_MODE.VI:
                    chartLong.ChartAreas.FindByName("chartareaVI").Visible = true;
                    chartLong.ChartAreas.FindByName("chartareaBool").Visible = false;
                    chartLong.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartLong.ChartAreas.FindByName("chartareaVI").Position.Height = 100;
                    chartLong.ChartAreas.FindByName("chartareaBool").Position.Y = 100;
                    chartLong.ChartAreas.FindByName("chartareaBool").Position.Height = 0;
                    break;
                case LONG_MODE.T:
                    chartLong.ChartAreas.FindByName("chartareaVI").Visible = false;
                    chartLong.ChartAreas.FindByName("chartareaBool").Visible = true;
                    chartLong.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartLong.ChartAreas.FindByName("chartareaVI").Position.Height = 0;
                    chartLong.ChartAreas.FindByName("chartareaBool").Position.Y = 0;
                    chartLong.ChartAreas.FindByName("chartareaBool").Position.Height = 100;
                    break;
                case LONG_MODE.VI_T:
                    chartLong.ChartAreas.FindByName("chartareaVI").Visible = true;
                    chartLong.ChartAreas.FindByName("chartareaBool").Visible = true;
                    chartLong.ChartAreas.FindByName("chartareaVI").Position.Y = 0;
                    chartLong.ChartAreas.FindByName("chartareaVI").Position.Height = 50;
                    chartLong.ChartAreas.FindByName("chartareaBool").Position.Y = 50;
                    chartLong.ChartAreas.FindByName("chartareaBool").Position.Height = 50;
                    break;
            }
        }

        /// <summary>
        /// CheckedChanged fires on both checking and unchecking, so the axis check runs on either
        /// transition.
        /// </summary>
        private void radbtnStartsSingleY_CheckedChanged(object sender, EventArgs e)
        {
            ChartStartAxisCheck();
        }

        /// <summary>
        /// Single-Y mode moves current onto the primary axis and sets one fixed range that covers
        /// both series. Dual mode gives voltage the primary axis and current the secondary axis,
        /// each with its own range. Ranges are only recomputed when both series have points;
        /// otherwise the axis limits set earlier remain.
        /// </summary>
        private void ChartStartAxisCheck() 
        {
            double axisMin, axisMax;
            DataPoint min1, min2, max1, max2;
            if (radbtnStartsSingleY.Checked)
            {
                //Only want one graph. Move current to voltage, and delete Y2 axis
                this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY2.Enabled = AxisEnabled.False;
                this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY.Title = "";
                this.chartStart.Series[SERIES_CURRENT].YAxisType = AxisType.Primary;

                if ((this.chartStart.Series[SERIES_VOLTAGE].Points.Count > 0) && (this.chartStart.Series[SERIES_CURRENT].Points.Count > 0))
                {
                    //Adjust voltage and current to fit
                    min1 = this.chartStart.Series[SERIES_VOLTAGE].Points.FindMinByValue();
                    max1 = this.chartStart.Series[SERIES_VOLTAGE].Points.FindMaxByValue();
                    min2 = this.chartStart.Series[SERIES_CURRENT].Points.FindMinByValue();
                    max2 = this.chartStart.Series[SERIES_CURRENT].Points.FindMaxByValue();
                    double temp_max, temp_min;
                    temp_max = Math.Max(max1.YValues[0], max2.YValues[0]);
                    temp_min = Math.Min(min1.YValues[0], min2.YValues[0]);
                    // The range is padded by 10% of the span on each side and then rounded outward
                    // to whole units. For example, data from 0.3 to 12.4 has a span of 12.1,
                    // giving -0.91 floored to -1 and 13.61 ceiled to 14.
                    axisMin = Math.Floor(temp_min - 0.1 * (temp_max - temp_min));
                    axisMax = Math.Ceiling(temp_max + 0.1 * (temp_max - temp_min));
                    // A flat series of whole-number values gives equal limits, for example all
                    // points at 5.0 give 5 and 5. The limits are then widened to 4 and 6 so the
                    // axis has a nonzero span.
                    if (axisMax == axisMin)
                    {
                        axisMin--;
                        axisMax++;
                    }
                    this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY.Minimum = axisMin;
                    this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY.Maximum = axisMax;
                }
            }
            else
            {
                //Want two graphs, Voltage and current
                this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY2.Enabled = AxisEnabled.True;
                this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY2.Title = "Current (A)";
                this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY.Title = "Voltage (V)";
                // Voltage is set back to the primary axis explicitly, and current moves to the
                // secondary axis.
                this.chartStart.Series[SERIES_VOLTAGE].YAxisType = AxisType.Primary;
                this.chartStart.Series[SERIES_CURRENT].YAxisType = AxisType.Secondary;

                if ((this.chartStart.Series[SERIES_VOLTAGE].Points.Count > 0) && (this.chartStart.Series[SERIES_CURRENT].Points.Count > 0))
                {
                    //Adjust voltage and current to fit
                    min1 = this.chartStart.Series[SERIES_VOLTAGE].Points.FindMinByValue();
                    max1 = this.chartStart.Series[SERIES_VOLTAGE].Points.FindMaxByValue();

                    // The voltage range is padded and rounded the same way, using voltage values
                    // only.
                    axisMin = Math.Floor(min1.YValues[0] - 0.1 * (max1.YValues[0] - min1.YValues[0]));
                    axisMax = Math.Ceiling(max1.YValues[0] + 0.1 * (max1.YValues[0] - min1.YValues[0]));
                    if (axisMax == axisMin)
                    {
                        axisMin--;
                        axisMax++;
                    }
                    this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY.Minimum = axisMin;
                    this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY.Maximum = axisMax;

                    min2 = this.chartStart.Series[SERIES_CURRENT].Points.FindMinByValue();
                    max2 = this.chartStart.Series[SERIES_CURRENT].Points.FindMaxByValue();

                    // The current range is computed the same way and applied to AxisY2.
                    axisMin = Math.Floor(min2.YValues[0] - 0.1 * (max2.YValues[0] - min2.YValues[0]));
                    axisMax = Math.Ceiling(max2.YValues[0] + 0.1 * (max2.YValues[0] - min2.YValues[0]));
                    if (axisMax == axisMin)
                    {
                        axisMin--;
                        axisMax++;
                    }
                    this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY2.Minimum = axisMin;
                    this.chartStart.ChartAreas.FindByName("chartareaVI").AxisY2.Maximum = axisMax;
                }
            }
            // The cursor intervals on both areas are reset to 0 after every axis change, whichever
            // branch ran.
            chartStart.ChartAreas[CHART_AREA_VI].CursorX.Interval = 0;
            chartStart.ChartAreas[CHART_AREA_VI].CursorY.Interval = 0;
            chartStart.ChartAreas[CHART_AREA_BOOL].CursorX.Interval = 0;
            chartStart.ChartAreas[CHART_AREA_BOOL].CursorY.Interval = 0;
        }

        private void radbtnStreamSingleY_CheckedChanged(object sender, EventArgs e)
        {
            StreamingAxisCheck();
        }

        /// <summary>
        /// Assigns axes the same way as ChartStartAxisCheck but sets no fixed limits. It leaves
        /// scaling to the chart's automatic values, which are recomputed from the points present.
        /// </summary>
        private void StreamingAxisCheck() 
        {
            if (radbtnStreamSingleY.Checked)
            {
                //Only want one graph. Move current to voltage, and delete Y2 axis
                this.chartStream2.ChartAreas.FindByName("chartareaVI").AxisY2.Enabled = AxisEnabled.False;
                this.chartStream2.ChartAreas.FindByName("chartareaVI").AxisY.Title = "";
                this.chartStream2.Series[SERIES_CURRENT].YAxisType = AxisType.Primary;
            }
            else
            {
                //Want two graphs, Voltage and current
                this.chartStream2.ChartAreas.FindByName("chartareaVI").AxisY2.Enabled = AxisEnabled.True;
                this.chartStream2.ChartAreas.FindByName("chartareaVI").AxisY2.Title = "Current (A)";
                this.chartStream2.ChartAreas.FindByName("chartareaVI").AxisY.Title = "Voltage (V)";
                this.chartStream2.Series[SERIES_VOLTAGE].YAxisType = AxisType.Primary;
                this.chartStream2.Series[SERIES_CURRENT].YAxisType = AxisType.Secondary;
            }

            // Clears the stored automatic values and recomputes the VI area's scale, so the next
            // draw reflects the new axis assignment.
            chartStream2.ResetAutoValues();
            chartStream2.ChartAreas.FindByName("chartareaVI").RecalculateAxesScale();
            chartStream2.ChartAreas[CHART_AREA_VI].CursorX.Interval = 0;
            chartStream2.ChartAreas[CHART_AREA_VI].CursorY.Interval = 0;
            chartStream2.ChartAreas[CHART_AREA_BOOL].CursorX.Interval = 0;
            chartStream2.ChartAreas[CHART_AREA_BOOL].CursorY.Interval = 0;
        }

        /// <summary>
        /// The long chart follows the same pattern: toggling its radio button reruns the long
        /// chart's axis check.
        /// </summary>
        private void radbtnLongsSingleY_CheckedChanged(object sender, EventArgs e)
        {
            ChartLongAxisCheck();
        }
    }
}
