/*
 * Runs a form that drives a PCI3702 board: it lists transducer types, lets the user pick channels,
 * starts a transducer sequence acquisition and shows the latest value of each selected channel as
 * a bar chart. Load opens the board, sets its interrupt routine, fills the type list, disables
 * channels the board lacks and subscribes to the DMA event. Start validates the input, builds
 * channelArray, prepares the chart and channelValues, starts the acquisition and only then
 * allocates readData and starts the timer. The DMA handler converts raw samples into
 * channelValues, and each timer tick copies them into the bars. Stop and closing halt the
 * acquisition; closing also resets the interrupt routine.
 */
using System;
using System.Windows.Forms;
using System.IO;
using PCI3702_NET;
using ZedGraph;
using System.Drawing;

namespace TransducerSequence
{
    public partial class TransducerSequence : Form
    {
        /// <summary>
        /// Null until Load opens board 0; FormClosing uses null to skip board calls.
        /// </summary>
        private PCI3702 board = null;
        
        /// <summary>
        /// Filled in index order, so channelsBox[i] is the box for channel i.
        /// </summary>
        private CheckBox[] channelsBox = null;

        /// <summary>
        /// Ascending channel numbers of the checked boxes, rebuilt on each Start; its length sets
        /// the sizes of channelValues and the bar list.
        /// </summary>
        private byte[] channelArray = null;
        /// <summary>
        /// Holds channels × sequence count raw samples; stays null outside a running acquisition,
        /// which tells the DMA handler to ignore events.
        /// </summary>
        private ushort[] readData = null;
        /// <summary>
        /// One metric value per entry of channelArray, written by the DMA handler and read by the
        /// timer.
        /// </summary>
        private double[] channelValues = null;
        /// <summary>
        /// One point per selected channel: X is its position, Y its value and Z its gradient
        /// position for the bar color.
        /// </summary>
        private PointPairList list = new PointPairList();
        private Color[] colors = new Color[]{Color.Red, Color.Yellow, Color.Green, Color.Blue, Color.Purple };
        private Fill colorsFill = null;
        /// <summary>
        /// Channel count reported by the board; boxes at or above this index are disabled and
        /// skipped by select-all and getChannelArray.
        /// </summary>
        private byte inputCount = 0;

        public TransducerSequence()
        {
            InitializeComponent();
            // Sixteen slots, one per designer checkbox.
            channelsBox = new CheckBox[16];
            channelsBox[0] = channel0;
            channelsBox[1] = channel1;
            channelsBox[2] = channel2;
            channelsBox[3] = channel3;
            channelsBox[4] = channel4;
            channelsBox[5] = channel5;
            channelsBox[6] = channel6;
            channelsBox[7] = channel7;
            channelsBox[8] = channel8;
            channelsBox[9] = channel9;
            channelsBox[10] = channel10;
            channelsBox[11] = channel11;
            channelsBox[12] = channel12;
            channelsBox[13] = channel13;
            channelsBox[14] = channel14;
            channelsBox[15] = channel15;
        }

        private void TransducerSequence_Load(object sender, EventArgs e)
        {
            int ret = 0;
            
            // A failure at any step shows the error code and closes the form.
            board = PCI3702.OpenBoard(0);
            if(board == null)
            {
                MessageBox.Show("Error OpenBoard returned null");
                Close();
                return;
            }

            if((ret = board.SetBoardIntRoutine()) != 0)
            {
                MessageBox.Show("Error " + ret + " in SetBoardIntRoutine");
                Close();
                return;
            }

            getAvailableTransducers();

            if((ret = board.GetNumberOfTransducerChannels(out inputCount)) != 0)
            {
                MessageBox.Show("GetNumberOfTransducerChannels error : " + ret);
                Close();
                return;
            }

            // With inputCount 8, channels 8 to 15 are disabled.
            for (byte i = inputCount; i < channelsBox.Length; ++i)
            {
                channelsBox[i].Enabled = false;
            }

            // Register DmaEventReceived
            board.DmaEventReceived += new PCI3702.DmaEventHandler(board_DmaEventReceived);
            InitializeChartGraphics();
        }

        /// <summary>
        /// Pairs each transducer index from the board with a line of LVDT.dat; every combo entry
        /// starts with "index:", which startButton_Click parses back into a byte.
        /// </summary>
        private void getAvailableTransducers()
        {
            int ret = 0;
            // The array length, 255, is also the capacity passed to the board, so it fits in a
            // byte.
            byte[] transducersIndexes = new byte[255];
            byte transducersCount = 0;

            if ((ret = board.GetAvailableTransducerTypes(transducersIndexes,(byte)transducersIndexes.Length,out transducersCount)) != 0)
            {
                MessageBox.Show("GetAvailableTransducerTypes error : " + ret);
                Close();
                return;
            }

            StreamReader fileReader = null;
            try
            {
                // Relative path, resolved against the current working directory.
                fileReader = new StreamReader("../../Utils/LVDT.dat");
                for (int i = 0; i < transducersCount; ++i)
                {
                    string line = fileReader.ReadLine();
                    if (line == null)
                    {
                        // When the file runs out, the remaining indices still get an entry.
                        transducerTypeCombo.Items.Add(transducersIndexes[i] + ": Unknown");
                    }
                    else
                    {
                        line = line.Trim();
                        // Blank lines, lines starting with "/" and lines whose number before ':'
                        // differs from the board's index are skipped. i-- retries the same index
                        // on the next line, so the file must list types in the board's order. A
                        // line without ':' throws and ends loading; the catch closes the file.
                        if (line.Length < 1 || line.StartsWith("/") || Convert.ToByte(line.Remove(line.IndexOf(':'))) != transducersIndexes[i])
                        {
                            i--;
                            continue;
                        }
                        transducerTypeCombo.Items.Add(line);
                    }
                }
                fileReader.Close();

                // Selects the first entry.
                transducerTypeCombo.Text = transducerTypeCombo.Items[0].ToString();
            }
            catch (Exception e)
            {
                if (fileReader != null)
                    fileReader.Close();
                MessageBox.Show("Unable to open LVDT.dat!\n" + e.ToString());
            }
        }

        /// <summary>
        /// Keeps tics on the main axes only and lets the Y scale follow the data.
        /// </summary>
        private void InitializeChartGraphics()
        {
            chartControl.GraphPane.Title.Text = "";
            chartControl.GraphPane.XAxis.MajorTic.IsOpposite = false;
            chartControl.GraphPane.XAxis.MinorTic.IsOpposite = false;
            chartControl.GraphPane.YAxis.MajorTic.IsOpposite = false;
            chartControl.GraphPane.YAxis.MinorTic.IsOpposite = false;
            chartControl.GraphPane.YAxis.Scale.MinAuto = true;
            chartControl.GraphPane.YAxis.Scale.MaxAuto = true;
            chartControl.GraphPane.YAxis.Scale.MinorStep = 1;

            chartControl.GraphPane.XAxis.Title.Text = "Channel";
            chartControl.GraphPane.YAxis.Title.Text = "Value (mm)";
        }

        /// <summary>
        /// Returns while readData is null; otherwise reads args.size * 2 into readData and converts
        /// it into one metric value per selected channel for the timer to draw.
        /// </summary>
        private void board_DmaEventReceived(Object source, DmaEventArgs args)
        {
            if (readData == null)
                return;
            board.ReadSequenceData(args.size * 2,readData);
            board.ConvertMoreRawToMetricValues((byte)channelValues.Length, channelArray, readData, channelValues);
        }

        private void TransducerSequence_FormClosing(object sender, FormClosingEventArgs e)
        {
            int ret = 0;
            if (board == null)
                return;
            // A disabled Start button means an acquisition is running, so it is stopped before the
            // interrupt routine is reset.
            if (!startButton.Enabled)
            {
                board.StopTransducerAcquisition();
            }
            if ((ret = board.ResetBoardIntRoutine()) != 0)
            {
                MessageBox.Show("Error " + ret + " in ResetBoardIntRoutine");
                // The message does not cancel the close; the form still shuts.
                return;
            }
        }

        private void selectDeselectBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only the first inputCount boxes are toggled; disabled ones stay unchecked.
            for (int i = 0; i < inputCount; ++i)
            {
                channelsBox[i].Checked = selectDeselectBox.Checked;
            }
        }

        private uint getSelectChannelsCount()
        {
            uint channelsCount = 0;

            for (int i = 0; i < channelsBox.Length; ++i)
            {
                if (channelsBox[i].Checked)
                    channelsCount++;
            }
            return channelsCount;
        }

        /// <summary>
        /// Returns false with 0 for unparsable, negative or zero input, and false with the parsed
        /// value when channels × count is odd; the caller picks its message from that value.
        /// Example: 3 channels × 1 = 3 is rejected, 3 × 2 = 6 is accepted.
        /// </summary>
        private bool checkAndGetSequenceBeforeInterruptCount(ref uint sequenceBeforeInterrupt)
        {
            try
            {
                sequenceBeforeInterrupt = Convert.ToUInt32(sequenceBeforeInterruptText.Text);
                if (sequenceBeforeInterrupt == 0) return false;
                if ((sequenceBeforeInterrupt * getSelectChannelsCount() % 2) != 0) return false;
                return true;
            }
            catch(Exception )
            {
                sequenceBeforeInterrupt = 0;
                return false;
            }
        }

        private byte[] getChannelArray()
        {
            // Example: boxes 1, 4 and 7 checked give {1, 4, 7}.
            int jj = 0;
            byte[] retVal = new byte[getSelectChannelsCount()];
            for (int ii = 0; ii < inputCount; ++ii)
            {
                if (channelsBox[ii].Checked)
                {
                    retVal[jj] = (byte)ii;
                    jj++;
                }
            }
            return retVal;
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            uint sequenceBeforeInterrupt = 0;
            byte[] transducerTypes;
            int ret = 0;

            uint selectedChannelsCount = getSelectChannelsCount();
            if (selectedChannelsCount == 0)
            {
                MessageBox.Show("Select at least one channel");
                return;
            }

            if (!checkAndGetSequenceBeforeInterruptCount(ref sequenceBeforeInterrupt))
            {
                MessageBox.Show(sequenceBeforeInterrupt == 0 ? "Sequence before interrupt must be a positive whole number!" : "Number of channels * sequence count must be pair!");
                return;
            }

            try
            {
                // Every entry, one per board channel, gets the type parsed from the combo prefix,
                // e.g. "3: ..." gives 3.
                transducerTypes = new byte[inputCount];
                for (int i = 0; i < inputCount; ++i)
                {
                    transducerTypes[i] = Convert.ToByte(transducerTypeCombo.Text.Remove(transducerTypeCombo.Text.IndexOf(':')));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to get transducer index!\n" + ex);
                return;
            }

            // Built before the start call so the chart and channelValues match the selected
            // channels.
            channelArray = getChannelArray();
            startChart();

            ret = board.InitAndStartTransducerSequence(0, sequenceBeforeInterrupt, (byte)selectedChannelsCount, 
                                                       channelArray, transducerTypes, 0, 0, 0, 
                                                       0);
            if (ret != 0)
            {
                MessageBox.Show("Error starting acquisition : " + ret);
                return;
            }

            // Allocated only after a successful start, e.g. 4 channels × 2 sequences = 8 samples.
            readData = new ushort[selectedChannelsCount * sequenceBeforeInterrupt];
            // The disabled Start button marks the running state that FormClosing checks.
            startButton.Enabled = false;
            displayTimer.Start();
        }

        /// <summary>
        /// Resets the chart to one zero bar per selected channel, labelled "Ch. n".
        /// </summary>
        private void startChart()
        {
            string[] labels = new string[channelArray.Length];
            channelValues = new double[channelArray.Length];
            chartControl.GraphPane.CurveList.Clear();
            list.Clear();
            for (int i = 0; i < channelArray.Length; ++i)
            {
                labels[i] = "Ch. " + channelArray[i];
                // Z = i/4 against the 0–4 fill range spreads the five colors over the bars; the
                // fifth bar has Z = 1.
                list.Add(i, 0, i/4.0);
            }
            BarItem bar = chartControl.GraphPane.AddBar("Values", list, Color.Blue);
            colorsFill = new Fill(colors);
            bar.Bar.Fill = colorsFill;
            bar.Bar.Fill.Type = FillType.GradientByZ;
            bar.Bar.Fill.RangeMin = 0;
            bar.Bar.Fill.RangeMax = 4;
            
            chartControl.GraphPane.XAxis.Scale.TextLabels = labels;
            // Text axis so bars show the channel labels instead of numeric positions.
            chartControl.GraphPane.XAxis.Type = AxisType.Text;
            chartControl.AxisChange();
            chartControl.Invalidate();
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            // The timer and readData are cleared even on error, but Start is re-enabled only when
            // the stop succeeds.
            int ret = board.StopTransducerAcquisition();
            displayTimer.Stop();
            readData = null;
            if (ret != 0)
            {
                MessageBox.Show("StopTransducerAcquisition error : " + ret);
                return;
            }
            startButton.Enabled = true;
        }

        /// <summary>
        /// Redraws the bars from the latest channelValues, reusing the same fill so colors stay
        /// stable between ticks.
        /// </summary>
        private void displayTimer_Tick(object sender, EventArgs e)
        {
            chartControl.GraphPane.CurveList.Clear();
            for (int i = 0; i < channelArray.Length; ++i)
            {
                list[i].Y = channelValues[i];
            }
            BarItem bar = chartControl.GraphPane.AddBar("Values", list, Color.Blue);
            bar.Bar.Fill = colorsFill;
            bar.Bar.Fill.Type = FillType.GradientByZ;
            bar.Bar.Fill.RangeMin = 0;
            bar.Bar.Fill.RangeMax = 4;
            chartControl.AxisChange();
            chartControl.Invalidate();
        }

    }
}
