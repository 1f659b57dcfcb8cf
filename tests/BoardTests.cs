/*
 * Runs the same checks against both board libraries, PCI3702 and PCI3701, through dynamic board
 * objects so that one test body fits either class. Each theory gets both kinds from Kinds. Open
 * picks the library, Handle pulls the private native handle out of the wrapper, Call invokes a raw
 * i_<kind>_<name> import by reflection, and Interrupt fires a simulated interrupt on that handle.
 * Events subscribes to all of a board's events and keeps them in the order raised, so tests can
 * check both which events came and their arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using PCI3701_NET;
using PCI3702_NET;
using TransducerDatabase;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs that PCI3702_NET and PCI3701_NET share, run through each library's own class on
    /// the board stand-in.
    /// </summary>
    public class BoardTests
    {
        /// <summary>
        /// Every theory runs once per entry, so each test covers both libraries.
        /// </summary>
        public static readonly TheoryData<string> Kinds = new TheoryData<string> { "PCI3702", "PCI3701" };

        [DllImport("PCI3702.dll")]
        private static extern short i_PCI3702_SimulateInterrupt(IntPtr handle, byte overflow, uint source, uint mask, uint[] args, uint argsSize);

        [DllImport("PCI3701.dll")]
        private static extern short i_PCI3701_SimulateInterrupt(IntPtr handle, byte overflow, uint source, uint mask, uint[] args, uint argsSize);

        /// <summary>
        /// Returns dynamic so member calls bind at run time to whichever class was opened. Both
        /// OpenBoard methods return null on a bad index.
        /// </summary>
        private static dynamic Open(string kind, int index = 0)
        {
            return kind == "PCI3702" ? (dynamic)PCI3702.OpenBoard(index) : PCI3701.OpenBoard(index);
        }

        private static IntPtr Handle(object board)
        {
            // The wrapper keeps its native handle in a private instance field named handle, and
            // reading it lets tests pass that handle straight to the raw imports.
            return (IntPtr)board.GetType().GetField("handle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(board);
        }

        private static short Call(string kind, string name, params object[] args)
        {
            Type calls = kind == "PCI3702" ? typeof(PCI3702_NET.DllImport) : typeof(PCI3701_NET.DllImport);
            // MethodInfo.Invoke writes ref and out results back into the args array, which is how
            // callers read outputs such as open[1] after the call.
            return (short)calls.GetMethod("i_" + kind + "_" + name).Invoke(null, args);
        }

        private static void Interrupt(object board, byte overflow, uint source, uint mask, params uint[] args)
        {
            IntPtr handle = Handle(board);
            // The board's type picks the native library whose handle it holds, and any nonzero
            // status fails the test at once.
            short status = board is PCI3702
                ? i_PCI3702_SimulateInterrupt(handle, overflow, source, mask, args, (uint)args.Length)
                : i_PCI3701_SimulateInterrupt(handle, overflow, source, mask, args, (uint)args.Length);
            Assert.Equal(0, status);
        }

        [Theory, MemberData(nameof(Kinds))]
        public void BoardZeroOpensAndABadIndexIsRefused(string kind)
        {
            // Exactly one board of each kind is present, so index 0 is the only valid one.
            Assert.Equal(1, kind == "PCI3702" ? PCI3702.GetBoardCount() : PCI3701.GetBoardCount());
            dynamic board = Open(kind);
            IntPtr handle = Handle(board);
            board.Dispose();
            // After Dispose the old handle is refused, which shows that Dispose closed it.
            Assert.NotEqual(0, Call(kind, "GetDeviceDriverVersion", handle, 0));

            // OpenBoard reports a bad index on the console, so output is captured here. The
            // original writer is restored in finally even if an assert fails.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assert.Null(Open(kind, 1));
                Assert.Null(Open(kind, -1));
            }
            finally
            {
                Console.SetOut(console);
            }
            // Carriage returns are dropped so the expected text holds for both Windows and Unix
            // line endings.
            Assert.Equal("Invalid index!\nInvalid index!\n", output.ToString().Replace("\r", ""));
        }

        [Theory, MemberData(nameof(Kinds))]
        public void InterruptsRaiseOneEventPerSourceBitInBitOrder(string kind)
        {
            dynamic board = Open(kind);
            var events = new Events(board);
            Assert.Equal(0, (int)board.SetBoardIntRoutine());

            // Source 0x7F sets bits 0 to 6, giving seven events. Overflow 1 arrives as
            // fifoOverflow true, mask 0x55 arrives unchanged as interruptMask, and the three extra
            // words arrive as args with size 3.
            Interrupt(board, 1, 0x7F, 0x55, 7, 0xDEADBEEF, 3);

            // Events come in bit order: bit 0 is CounterOverflow, bit 1 EndOfSequence, and so on
            // up to bit 6 ShortCircuit.
            Assert.Equal(new[] { "CounterOverflow", "EndOfSequence", "Dma", "DmaCounter", "PldFifoOverflow", "Timer", "ShortCircuit" }, events.Names);
            dynamic end = events.Last("EndOfSequence"), dma = events.Last("Dma"), timer = events.Last("Timer");
            Assert.Equal(new uint[] { 7, 0xDEADBEEF, 3 }, (uint[])end.args);
            Assert.Equal(new object[] { true, 0x55u, 3u }, new object[] { end.fifoOverflow, end.interruptMask, end.size });
            Assert.Equal(new object[] { true, 0x55u, 3u }, new object[] { dma.fifoOverflow, dma.interruptMask, dma.size });
            Assert.Equal(new object[] { true, 0x55u }, new object[] { timer.fifoOverflow, timer.interruptMask });

            // Source 0x2 is bit 1 alone, so only EndOfSequence is raised, and with no extra words
            // its args are empty.
            Interrupt(board, 0, 0x2, 0x2);
            Assert.Empty((uint[])events.Last("EndOfSequence").args);

            // Once the routine is reset, a ShortCircuit interrupt (bit 6) raises nothing, so the
            // count stays at the seven plus one already seen.
            Assert.Equal(0, (int)board.ResetBoardIntRoutine());
            Interrupt(board, 0, 0x40, 0x40);
            Assert.Equal(8, events.Names.Length);
        }

        [Theory, MemberData(nameof(Kinds))]
        public void ChannelsReadAndConvertWithTheirTransducerType(string kind)
        {
            dynamic board = Open(kind);
            byte channelCount, count;
            var indexes = new byte[255];
            // The board reports eight channels and three types, with indexes 0 to 2.
            Assert.Equal(0, (int)board.GetNumberOfTransducerChannels(out channelCount));
            Assert.Equal(8, channelCount);
            Assert.Equal(0, (int)board.GetAvailableTransducerTypes(indexes, (byte)255, out count));
            Assert.Equal(new byte[] { 0, 1, 2 }, indexes.Take(count));

            ushort raw;
            double value;
            // Channel 2 is given type 1, whose factor is 10. Its raw reading is (2 + 1) · 4096 =
            // 12288, so the metric value is 12288 · 10 / 65535 ≈ 1.875.
            Assert.Equal(0, (int)board.Init1TransducerChannel((byte)2, (byte)1, 5000.0));
            Assert.Equal(0, (int)board.Read1TransducerChannel((byte)2, out raw));
            Assert.Equal(0, (int)board.Convert1RawToMetricValue((byte)2, raw, out value));
            Assert.Equal(3 * 4096 * 10.0 / 65535, value, 9);

            var channels = new byte[] { 2, 5 };
            var raws = new ushort[2];
            var values = new double[2];
            Assert.Equal(0, (int)board.Init1TransducerChannel((byte)5, (byte)2, 2500.0));
            // The batch calls take the channel count first. Channel 2 keeps type 1 and channel 5
            // has type 2, so their values scale by 10 and 25: for channel 5, 6 · 4096 = 24576
            // gives 24576 · 25 / 65535 ≈ 9.375.
            Assert.Equal(0, (int)board.ReadMoreTransducerChannels((byte)2, channels, raws));
            Assert.Equal(0, (int)board.ConvertMoreRawToMetricValues((byte)2, channels, raws, values));
            Assert.Equal(new ushort[] { 3 * 4096, 6 * 4096 }, raws);
            Assert.Equal(new[] { 3 * 4096 * 10.0 / 65535, 6 * 4096 * 25.0 / 65535 }, values);

            // Channel 8 is one past the eight channels, and index 200 is not among the listed
            // types. Each failure leaves a matching message for GetLastError.
            Assert.NotEqual(0, (int)board.Read1TransducerChannel((byte)8, out raw));
            Assert.Equal("Invalid channel", (string)board.GetLastError());
            Assert.NotEqual(0, (int)board.Init1TransducerChannel((byte)0, (byte)200, 5000.0));
            Assert.Equal("Unknown transducer index", (string)board.GetLastError());
        }

        [Theory, MemberData(nameof(Kinds))]
        public void TheBoardDatabaseAddsReadsAndDeletesAType(string kind)
        {
            dynamic board = Open(kind);
            double range, sensitivity, frequency, voltage;
            byte state;
            // Type 9 is added to the board's database, then read back. Only range, sensitivity,
            // frequency and voltage are compared with the values given.
            Assert.Equal(0, (int)board.TransducerDatabaseAdd((byte)9, 5.0, 80.0, 2500.0, 3.5, 250.0));
            Assert.Equal(0, (int)board.TransducerDatabaseReadTransducerInfo((byte)9, out range, out sensitivity, out frequency, out voltage, out state));
            var record = new BoardDatabaseRecord(9, range, sensitivity, frequency, voltage, state);
            Assert.Equal(new object[] { 5.0, 80.0, 2500.0, 3.5 }, new object[] { record.Range, record.Sensitivity, record.Frequency, record.Voltage });

            // After a delete, both reading and deleting the same index again fail.
            Assert.Equal(0, (int)board.TransducerDatabaseDelete((byte)9));
            Assert.NotEqual(0, (int)board.TransducerDatabaseReadTransducerInfo((byte)9, out range, out sensitivity, out frequency, out voltage, out state));
            Assert.NotEqual(0, (int)board.TransducerDatabaseDelete((byte)9));
        }

        [Theory, MemberData(nameof(Kinds))]
        public void ATriggeredSequenceFillsTheFifoThenEnds(string kind)
        {
            dynamic board = Open(kind);
            var events = new Events(board);
            // The interrupt routine must be installed before events can arrive. The finally block
            // removes it so later tests start without it.
            Assert.Equal(0, (int)board.SetBoardIntRoutine());
            try
            {
                // The sequence is armed but waits for a trigger, so 50 ms later no event has been
                // raised yet.
                Assert.Equal(0, (int)board.InitAndStartTransducerSequence((ushort)4, 2u, (byte)2, new byte[] { 0, 3 }, new byte[] { 0, 0 }, 0u, (byte)1, (byte)0, 0u));
                Thread.Sleep(50);
                Assert.Empty(events.Names);

                // The trigger runs the sequence. WaitFor polls until EndOfSequence arrives, whose
                // only argument is 4, after two Dma events of size 2.
                Assert.Equal(0, (int)board.TriggerTransducerAcquisition());
                Assert.Equal(new uint[] { 4 }, (uint[])events.WaitFor("EndOfSequence").args);
                Assert.Equal(new[] { "Dma", "Dma", "EndOfSequence" }, events.Names);
                Assert.Equal(2u, (uint)events.Last("Dma").size);

                var data = new ushort[9];
                Assert.Equal(0, (int)board.ReadSequenceData(9u, data));
                // Eight words are filled: four rounds of channels 0 and 3, whose raws are 1 · 4096
                // and 4 · 4096. The ninth slot keeps its 0. A finished sequence cannot be
                // triggered again, while stopping still succeeds.
                Assert.Equal(new ushort[] { 4096, 16384, 4096, 16384, 4096, 16384, 4096, 16384, 0 }, data);
                Assert.NotEqual(0, (int)board.TriggerTransducerAcquisition());
                Assert.Equal(0, (int)board.StopTransducerAcquisition());
            }
            finally
            {
                board.ResetBoardIntRoutine();
            }
        }

        [Theory, MemberData(nameof(Kinds))]
        public void AutoRefreshPointsAtTheChannelsValues(string kind)
        {
            dynamic board = Open(kind);
            IntPtr values;
            // The out pointer refers to unmanaged memory holding one 16-bit word per listed
            // channel, in list order. After a short wait, channel 7 reads 8 · 4096 and channel 1
            // reads 2 · 4096.
            Assert.Equal(0, (int)board.InitAndStartAutoRefreshAcquisition((byte)2, new byte[] { 7, 1 }, new byte[] { 0, 2 }, out values));
            Thread.Sleep(10);
            Assert.Equal(new ushort[] { 8 * 4096, 2 * 4096 }, new[] { (ushort)Marshal.ReadInt16(values, 0), (ushort)Marshal.ReadInt16(values, 2) });
            Assert.Equal(0, (int)board.StopTransducerAcquisition());
        }

        [Theory, MemberData(nameof(Kinds))]
        public void ShortCircuitDetectionTestsRearmsAndCalibrates(string kind)
        {
            dynamic board = Open(kind);
            byte status;
            // On the idle board the primary line test reports status 0. Only the return codes of
            // the rearm, calibrate and enable calls are checked.
            Assert.Equal(0, (int)board.TestPrimaryLine(out status));
            Assert.Equal(0, status);
            Assert.Equal(0, (int)board.RearmPrimaryLine());
            Assert.Equal(0, (int)board.CalibratePrimaryLineTest());
            Assert.Equal(0, (int)board.EnableDisableShortCircuitInterrupts((byte)1));
            Assert.Equal(0, (int)board.EnableDisableShortCircuitInterrupts((byte)0));
        }

        [Theory, MemberData(nameof(Kinds))]
        public void DigitalOutputsReadBackOnTheInputs(string kind)
        {
            dynamic board = Open(kind);
            byte value, outputs;
            // All outputs are cleared first so earlier state cannot leak in. The inputs read back
            // what the outputs were set to, so bit 3 reads 1 on both.
            Assert.Equal(0, (int)board.Set8DigitalOutputsOff((byte)0xFF));
            Assert.Equal(0, (int)board.Set1DigitalOutputOn((byte)3));
            Assert.Equal(0, (int)board.Read1DigitalInput((byte)3, out value));
            Assert.Equal(1, value);
            Assert.Equal(0, (int)board.Get1DigitalOutputStatus((byte)3, out value));
            Assert.Equal(1, value);
            Assert.Equal(0, (int)board.Set8DigitalOutputsOn((byte)0x81));
            Assert.Equal(0, (int)board.Set1DigitalOutputOff((byte)3));
            Assert.Equal(0, (int)board.Read8DigitalInputs(out value));
            Assert.Equal(0, (int)board.Get8DigitalOutputsStatus(out outputs));
            // Switching on 0x08 and then 0x81 gives 0x89, and clearing bit 3 leaves 0x81 on inputs
            // and outputs alike.
            Assert.Equal(new byte[] { 0x81, 0x81 }, new[] { value, outputs });
            Assert.Equal(0, (int)board.SetDigitalOutputMemoryOn());
            Assert.Equal(0, (int)board.SetDigitalOutputMemoryOff());
            // Only outputs 0 to 7 exist, so output 8 is refused.
            Assert.NotEqual(0, (int)board.Set1DigitalOutputOn((byte)8));
        }

        [Theory, MemberData(nameof(Kinds))]
        public void TheTimerCountsDownAndRaisesItsEvent(string kind)
        {
            dynamic board = Open(kind);
            var events = new Events(board);
            byte running, triggered;
            ushort value, stopped;
            Assert.Equal(0, (int)board.SetBoardIntRoutine());
            try
            {
                Assert.Equal(0, (int)board.InitAndStartTimer((byte)1, (ushort)20, (byte)1));
                // The Timer event carries mask 0x20, which is bit 5, Timer's place in the
                // interrupt bit order.
                Assert.Equal(0x20u, (uint)events.WaitFor("Timer").interruptMask);
                Assert.Equal(0, (int)board.TriggerTimer());
                Assert.Equal(0, (int)board.ReadTimerStatus(out running, out triggered, out value));
                Assert.Equal(new byte[] { 1, 1 }, new[] { running, triggered });
                // Once running and triggered, the timer counts down from its start value of 20, so
                // the value read lies from 1 to 20.
                Assert.InRange(value, 1, 20);

                // After StopTimer the value freezes: 30 ms later running is 0 and the value still
                // equals the one read right after stopping.
                Assert.Equal(0, (int)board.StopTimer());
                Assert.Equal(0, (int)board.ReadTimerValue(out stopped));
                Thread.Sleep(30);
                Assert.Equal(0, (int)board.ReadTimerStatus(out running, out triggered, out value));
                Assert.Equal(new ushort[] { 0, stopped }, new[] { running, value });
            }
            finally
            {
                board.ResetBoardIntRoutine();
            }
        }

        [Theory, MemberData(nameof(Kinds))]
        public void RawCallsGiveTheBoardInformationAndOpenByIdentifier(string kind)
        {
            var identifier = new byte[32];
            // These are the eleven arguments of GetBoardInformation in parameter order. The
            // 32-byte identifier buffer and its size come third and second. Invoke writes the
            // results for the other slots back into this array.
            var information = new object[] { (byte)0, 32u, identifier, 0u, 0u, 0u, 0u, 0u, 0u, 0u, (byte)0 };
            Assert.Equal(0, Call(kind, "GetBoardInformation", information));
            // The identifier is a NUL-padded ASCII string, so trailing zeros are trimmed before
            // comparing.
            Assert.Equal(kind + "-SIM-0", Encoding.ASCII.GetString(identifier).TrimEnd('\0'));
            Assert.Equal(0, Call(kind, "GetDLLVersion", 0));

            var open = new object[] { identifier, IntPtr.Zero };
            // Opening by that identifier writes the new handle into open[1]. That handle then
            // answers a driver query and is closed, while an unknown identifier is refused.
            Assert.Equal(0, Call(kind, "OpenBoardViaIdentifier", open));
            Assert.Equal(0, Call(kind, "GetDeviceDriverVersion", open[1], 0));
            Assert.Equal(0, Call(kind, "CloseBoard", open[1]));
            Assert.NotEqual(0, Call(kind, "OpenBoardViaIdentifier", Encoding.ASCII.GetBytes("other\0"), IntPtr.Zero));
        }
    }

    /// <summary>
    /// Records, in order, every event that a board raises, with its arguments.
    /// </summary>
    internal class Events
    {
        /// <summary>
        /// Shared by every Sink. All access locks this list, so handlers adding from another thread
        /// do not clash with reads in the test.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> raised = new List<KeyValuePair<string, object>>();

        public Events(object board)
        {
            foreach (EventInfo e in board.GetType().GetEvents())
            {
                // The recorded name drops the EventReceived suffix, so an event named
                // XEventReceived is stored as X.
                var sink = new Sink { Name = e.Name.Replace("EventReceived", ""), Raised = raised };
                // Handlers taking two parameters are bound to Two, and the rest to One, which
                // records null arguments. Sink's object parameters let the delegate bind to any
                // reference-type handler signature.
                bool withArgs = e.EventHandlerType.GetMethod("Invoke").GetParameters().Length == 2;
                e.AddEventHandler(board, Delegate.CreateDelegate(e.EventHandlerType, sink, typeof(Sink).GetMethod(withArgs ? "Two" : "One")));
            }
        }

        public string[] Names
        {
            get { lock (raised) return raised.Select(r => r.Key).ToArray(); }
        }

        public dynamic Last(string name)
        {
            lock (raised) return raised.Last(r => r.Key == name).Value;
        }

        public dynamic WaitFor(string name)
        {
            // Polls every 10 ms for at most 200 rounds, about two seconds. If the event never
            // came, Last throws because no entry matches.
            for (int i = 0; i < 200 && !Names.Contains(name); i++)
                Thread.Sleep(10);
            return Last(name);
        }

        private class Sink
        {
            public string Name;
            public List<KeyValuePair<string, object>> Raised;

            public void One(object source)
            {
                Two(source, null);
            }

            public void Two(object source, object args)
            {
                lock (Raised) Raised.Add(new KeyValuePair<string, object>(Name, args));
            }
        }
    }
}
