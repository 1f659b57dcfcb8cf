/*
 * Drives the TransducerSequence form through its private controls, read by reflection, with a
 * PCI3702 board behind it. ShowForm switches the process's current directory to the form's build
 * folder, where the program normally starts, then pumps messages so Load runs. Start ticks
 * channels, fills the sequence count and clicks Start. Test parallelism is turned off for the
 * whole assembly because these tests share board 0 and the process-wide current directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PCI3702_NET;
using Xunit;
using ZedGraph;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the form as Program starts it, from its output folder, on the board stand-in.
    /// </summary>
    public class TransducerSequenceTests
    {
        private static T Get<T>(object form, string name)
        {
            // Controls are private instance fields of the form, looked up by name. With a wrong
            // name GetField returns null, and the call throws.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static TransducerSequence.TransducerSequence ShowForm()
        {
            Directory.SetCurrentDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../TransducerSequence/bin/Debug"));
            var form = new TransducerSequence.TransducerSequence();
            form.Show();
            Pump(100);
            return form;
        }

        private static void Pump(int milliseconds)
        {
            // No message loop runs in a test, so DoEvents is called every 10 ms until the time is
            // up, letting Load, timers and chart updates run.
            for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; Thread.Sleep(10))
                Application.DoEvents();
        }

        private static void Start(Form form, string sequences, params int[] channels)
        {
            foreach (int channel in channels)
                Get<CheckBox>(form, "channel" + channel).Checked = true;
            Get<TextBox>(form, "sequenceBeforeInterruptText").Text = sequences;
            Get<Button>(form, "startButton").PerformClick();
        }

        [Fact]
        public void LoadListsTheBoardTypesAndSelectAllChecksTheBoardChannels()
        {
            var form = ShowForm();
            var combo = Get<ComboBox>(form, "transducerTypeCombo");
            // Each item is the index, a colon and the file's name text, which begins with a space,
            // so index 0 shows as "0: LVDT 2 mm". The first item is selected.
            Assert.Equal(new[] { "0: LVDT 2 mm", "1: LVDT 10 mm", "2: LVDT 25 mm" }, combo.Items.Cast<string>());
            Assert.Equal("0: LVDT 2 mm", combo.Text);
            Get<CheckBox>(form, "selectDeselectBox").Checked = true;
            // Select-all ticks only the channels the board has: 0 to 7 are enabled and checked,
            // while 8 to 15 stay disabled and unchecked. Clearing it unticks all eight.
            for (int i = 0; i < 16; i++)
            {
                Assert.Equal(i < 8, Get<CheckBox>(form, "channel" + i).Enabled);
                Assert.Equal(i < 8, Get<CheckBox>(form, "channel" + i).Checked);
            }
            Get<CheckBox>(form, "selectDeselectBox").Checked = false;
            Assert.DoesNotContain(Enumerable.Range(0, 8), i => Get<CheckBox>(form, "channel" + i).Checked);
            form.Close();
        }

        [Fact]
        public void StartChartsOneBarPerPickedChannelWithItsConvertedValue()
        {
            var form = ShowForm();
            double range, sensitivity, frequency, voltage;
            byte calibrationState;
            // Type 0's range is read straight from the board to compute the expected bar heights.
            PCI3702.OpenBoard(0).TransducerDatabaseReadTransducerInfo(0, out range, out sensitivity, out frequency, out voltage, out calibrationState);
            int[] channels = { 1, 3, 4, 6 };

            Start(form, "2", channels);
            Pump(500);

            var pane = Get<ZedGraphControl>(form, "chartControl").GraphPane;
            Assert.Equal(channels.Select(c => "Ch. " + c), pane.XAxis.Scale.TextLabels);
            var points = pane.CurveList[0].Points;
            Assert.Equal(channels.Length, points.Count);
            for (int i = 0; i < channels.Length; i++)
                Assert.Equal((channels[i] + 1) * 4096 * range / 65535, points[i].Y, 9);

            Get<Button>(form, "stopButton").PerformClick();
            // Stop re-enables the Start button.
            Assert.True(Get<Button>(form, "startButton").Enabled);
            form.Close();
        }

        [Fact]
        public void ClosingWhileRunningStopsTheAcquisition()
        {
            var form = ShowForm();
            Start(form, "1", 0, 1);
            Pump(100);
            form.Close();

            var board = PCI3702.OpenBoard(0);
            var data = new ushort[65536];
            // The first read drains whatever was buffered before closing. If the acquisition still
            // ran, new words would arrive within 100 ms and the second read would not be all
            // zeros.
            board.ReadSequenceData((uint)data.Length, data);
            Array.Clear(data, 0, data.Length);
            Thread.Sleep(100);
            Assert.Equal(0, board.ReadSequenceData((uint)data.Length, data));
            Assert.All(data, value => Assert.Equal(0, value));
        }

        [Fact]
        public void SequencesTimesChannelsMustBeAPositiveEvenCount()
        {
            // The form is created but not shown, so only the validator runs.
            var form = new TransducerSequence.TransducerSequence();
            var check = form.GetType().GetMethod("checkAndGetSequenceBeforeInterruptCount", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (int channel in new[] { 0, 1, 2 })
                Get<CheckBox>(form, "channel" + channel).Checked = true;
            foreach (var sequences in new[] { "1", "2", "0", "x" })
            {
                Get<TextBox>(form, "sequenceBeforeInterruptText").Text = sequences;
                var args = new object[] { 0u };
                // With three channels ticked, "2" gives 6, positive and even, and passes. "1"
                // gives 3, which is odd, so it fails but still outputs 1. "0" and "x" fail with
                // output 0.
                Assert.Equal(sequences == "2", (bool)check.Invoke(form, args));
                Assert.Equal(sequences == "2" ? 2u : sequences == "1" ? 1u : 0u, args[0]);
            }
        }
    }
}
