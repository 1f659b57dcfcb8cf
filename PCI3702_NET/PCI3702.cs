/*
 * Wraps one native board handle in a managed object, and most public methods pass that handle and
 * their arguments straight to a DllImport function and return its status as an int. OpenBoard
 * checks the index against GetBoardCount, opens the board and stores the handle. Dispose or the
 * finalizer resets the interrupt routine and closes the board. Once SetBoardIntRoutine hands over
 * the delegate, InterruptFunction tests each bit of the source mask and raises the matching .NET
 * event. The delegate and three reusable event-argument objects are created once per instance and
 * shared by every interrupt call.
 */
using System;
using System.Runtime.InteropServices;

namespace PCI3702_NET
{
    /// <summary>
    /// Instances come only from OpenBoard. The private constructor leaves the handle zero until
    /// OpenBoard assigns it.
    /// </summary>
    public class PCI3702 : IDisposable
    {
        #region public members

        #region events

        /// <summary>
        /// Handlers without event data get only the board object as source. The three handlers that
        /// take arguments get objects that are reused on each interrupt.
        /// </summary>
        public delegate void CounterOverflowEventHandler(object source);

        /// <summary>
        /// The eventArgs object is the same instance on every raise and InterruptFunction refills
        /// it. A handler that keeps it will see later flag, mask and size values, but its args
        /// array is new each time.
        /// </summary>
        public delegate void EndOfSequenceEventHandler(object source, EndOfSequenceEventArgs eventArgs);

        /// <summary>
        /// DmaEventArgs gets the overflow flag, mask and word count, but no data is copied into it.
        /// </summary>
        public delegate void DmaEventHandler(object source, DmaEventArgs eventArgs);

        public delegate void DmaCounterEventHandler(object source);

        public delegate void PldFifoOverflowEventHandler(object source);

        /// <summary>
        /// InterruptFunction sets only the overflow flag and mask on TimerEventArgs before raising
        /// this.
        /// </summary>
        public delegate void TimerEventHandler(object source, TimerEventArgs eventArgs);

        public delegate void ShortCircuitEventHandler(object source);

        /// <summary>
        /// Handlers run synchronously inside InterruptFunction, so a slow handler delays any later
        /// events raised by the same interrupt call.
        /// </summary>
        public event CounterOverflowEventHandler CounterOverflowEventReceived;

        public event EndOfSequenceEventHandler EndOfSequenceEventReceived;

        public event DmaEventHandler DmaEventReceived;

        public event DmaCounterEventHandler DmaCounterEventReceived;

        public event PldFifoOverflowEventHandler PldFifoOverflowEventReceived;

        public event TimerEventHandler TimerEventReceived;

        public event ShortCircuitEventHandler ShortCircuitEventReceived;

        #endregion

        #endregion

        #region private members

        /// <summary>
        /// The value -1 means no board is open.
        /// </summary>
        private int index;
        /// <summary>
        /// Every instance method, GetLastError included, passes this to the driver unchanged.
        /// Dispose and the finalizer set it back to zero.
        /// </summary>
        private IntPtr handle;
        /// <summary>
        /// Held in a field so the delegate lives as long as this object while the native side holds
        /// its pointer.
        /// </summary>
        private DllImport.InterruptFunctionEventHandler interruptFunctionHandler;
        /// <summary>
        /// These are allocated once in the constructor and refilled on each matching interrupt
        /// rather than allocated per event.
        /// </summary>
        private EndOfSequenceEventArgs endOfSequenceEventArgs;
        private DmaEventArgs dmaEventArgs;
        private TimerEventArgs timerEventArgs;

        #endregion


        private PCI3702()
        {
            index = -1;
            handle = IntPtr.Zero;

            // These are created before any interrupt can arrive, so InterruptFunction never writes
            // to a null args object.
            endOfSequenceEventArgs = new EndOfSequenceEventArgs();
            dmaEventArgs = new DmaEventArgs();
            timerEventArgs = new TimerEventArgs();

            // The delegate is bound to this instance, so the driver callback reaches this object's
            // events and argument fields.
            interruptFunctionHandler = new DllImport.InterruptFunctionEventHandler(InterruptFunction);
            // This only keeps the delegate alive up to this point. The field above is what
            // actually keeps it alive.
            GC.KeepAlive(interruptFunctionHandler);
        }

        /// <summary>
        /// The finalizer closes the board on the GC thread. Because the delegate dies with this
        /// object, the interrupt routine is reset before that.
        /// </summary>
        ~PCI3702()
        {
            DllImport.i_PCI3702_ResetBoardIntRoutine(this.handle);
            DllImport.i_PCI3702_CloseBoard(this.handle);
 
            index = -1;
            handle = IntPtr.Zero;
        }

        /// <summary>
        /// Releases the board now, as the finalizer would, so that it no longer waits for the GC.
        /// </summary>
        public void Dispose()
        {
            // The interrupt routine is reset before the board is closed, in the same order as the
            // finalizer. Both return codes are discarded, so a failed close is not reported.
            DllImport.i_PCI3702_ResetBoardIntRoutine(this.handle);
            DllImport.i_PCI3702_CloseBoard(this.handle);

            index = -1;
            handle = IntPtr.Zero;
            // Without this the finalizer would run later and repeat both driver calls with the now
            // zeroed handle.
            GC.SuppressFinalize(this);
        }
        #region static members

        /// <summary>
        /// Returns null on any failure after printing a console message, so callers have to check
        /// for null.
        /// </summary>
        public static PCI3702 OpenBoard(int index)
        {
            int numberOfBoards = 0;
            IntPtr boardHandle = IntPtr.Zero;

            // The count is queried on every open, so the valid index range follows whatever the
            // driver reports at that moment.
            numberOfBoards = GetBoardCount();

            // -1 is GetBoardCount's failure marker. A count of 0 passes this test, and then every
            // index fails the range check because 0 >= 0.
            if (numberOfBoards == -1)
            {
                Console.WriteLine("GetBoardCount failed!");
                return null;
            }

            // A valid index must also fit in a byte because of the cast below.
            if (index < 0 || index >= numberOfBoards)
            {
                Console.WriteLine("Invalid index!");
                return null;
            }

            // The driver reports success as 0. Any other status abandons the open without creating
            // an instance.
            if (DllImport.i_PCI3702_OpenBoardViaIndex((byte)index, out boardHandle) != 0)
            {
                Console.WriteLine("i_PCI3702_OpenBoardViaIndex failed!");
                return null;
            }

            // The object initializer runs after the private constructor and overwrites its -1 and
            // zero defaults.
            return new PCI3702() { index = index, handle = boardHandle };

        }

        /// <summary>
        /// Returns -1 on a driver failure, which is distinct from a valid count of 0.
        /// </summary>
        public static int GetBoardCount()
        {
            byte boardCount = 0;

            // A nonzero status means failure. On success the byte count is widened to int, so the
            // result lies between 0 and 255.
            if (DllImport.i_PCI3702_GetNumberOfBoards(out boardCount) != 0)
            {
                return -1;
            }

            return boardCount;
        }
        #endregion
        /// <summary>
        /// Copies the driver's ANSI message into a managed string.
        /// </summary>
        public string GetLastError()
        {
            // The pointer belongs to the driver and is not freed here. Only the characters are
            // copied.
            return Marshal.PtrToStringAnsi(DllImport.pc_PCI3702_GetLastError(this.handle));
        }
					

        #region events

        protected virtual void OnCounterOverflowEventReceived()
        {
            // The null-conditional call reads the delegate once, so an unsubscribe on another
            // thread cannot cause a null invoke between the check and the call.
            CounterOverflowEventReceived?.Invoke(this);
        }

        protected virtual void OnEndOfSequenceEventReceived(EndOfSequenceEventArgs eventArgs)
        {
            EndOfSequenceEventReceived?.Invoke(this, eventArgs);
        }

        protected virtual void OnDmaEventReceived(DmaEventArgs eventArgs)
        {
            DmaEventReceived?.Invoke(this, eventArgs);
        }

        protected virtual void OnDmaCounterEventReceived()
        {
            DmaCounterEventReceived?.Invoke(this);
        }

        protected virtual void OnPldFifoOverflowEventReceived()
        {
            PldFifoOverflowEventReceived?.Invoke(this);
        }

        protected virtual void OnTimerEventReceived(TimerEventArgs eventArgs)
        {
            TimerEventReceived?.Invoke(this, eventArgs);
        }

        protected virtual void OnShortCircuitEventReceived()
        {
            ShortCircuitEventReceived?.Invoke(this);
        }

        /// <summary>
        /// Runs on the driver's interrupt thread. Each bit of source dispatches one event, and
        /// several bits in one call raise several events in bit order.
        /// </summary>
        private void InterruptFunction(IntPtr handle, byte overflow, uint source, uint mask, IntPtr args, uint argsSize)
        {
            // Bits are tested independently. For example, source 0x05 raises the counter-overflow
            // event and then the DMA event, and nothing else.
            if ((source & 0x00000001) != 0)
            {
                OnCounterOverflowEventReceived();
            }

            // Only bit 0x02 reads the native args buffer. The other cases ignore args.
            if ((source & 0x00000002) != 0)
            {
                // argsSize counts 32-bit words. For example, argsSize 3 copies 12 bytes and yields
                // 3 uints.
                byte[] rawValues = new byte[argsSize*4];

                // Any nonzero overflow byte sets fifoOverflow to true.
                endOfSequenceEventArgs.fifoOverflow = (overflow != 0);
                endOfSequenceEventArgs.interruptMask = mask;
                endOfSequenceEventArgs.size = argsSize;
                // A fresh array each time, so a handler holding an earlier args array does not see
                // it overwritten.
                endOfSequenceEventArgs.args = new uint[argsSize];

                // If argsSize is 0 this copies nothing and args stays empty.
                Marshal.Copy(args, rawValues, 0, (int)argsSize*4);
                // Word i comes from bytes i*4 through i*4+3. With argsSize 2, the words come from
                // offsets 0 and 4.
                for (int i = 0; i < argsSize; i++)
                {
                    // Decodes each 4-byte word using the machine's byte order.
                    endOfSequenceEventArgs.args[i] = BitConverter.ToUInt32(rawValues, i*4);
                }

                OnEndOfSequenceEventReceived(endOfSequenceEventArgs);
            }

            // Only the word count is reported here. The native buffer is not copied for DMA
            // events.
            if ((source & 0x00000004) != 0)
            {
                dmaEventArgs.fifoOverflow = (overflow != 0);
                dmaEventArgs.interruptMask = mask;
                dmaEventArgs.size = argsSize;

                OnDmaEventReceived(dmaEventArgs);
            }

            // Bits 0x08 and 0x10 raise events that carry no data beyond the source object.
            if ((source & 0x00000008) != 0)
            {
                OnDmaCounterEventReceived();
            }

            if ((source & 0x00000010) != 0)
            {
                OnPldFifoOverflowEventReceived();
            }

            // Unlike the other two argument objects, timerEventArgs gets no size from argsSize.
            if ((source & 0x00000020) != 0)
            {
                timerEventArgs.fifoOverflow = (overflow != 0);
                timerEventArgs.interruptMask = mask;

                OnTimerEventReceived(timerEventArgs);
            }

            // Any set bit above 0x40 matches none of these tests and raises nothing.
            if ((source & 0x00000040) != 0)
            {
                OnShortCircuitEventReceived();
            }


        }
        #endregion

        #region smart pressure transducer capture logic
			
        /// <summary>
        /// Installs InterruptFunction as the board's routine. Events are raised only after this
        /// call succeeds.
        /// </summary>
        public int SetBoardIntRoutine()
        {
            // The stored field is passed rather than a new delegate, so the object the driver
            // calls is the one this instance keeps alive.
            return DllImport.i_PCI3702_SetBoardIntRoutine(this.handle, interruptFunctionHandler);
        }

        public int ResetBoardIntRoutine()
        {
            // Dispose and the finalizer also call this. An explicit call is needed only to stop
            // events while the board stays open.
            return DllImport.i_PCI3702_ResetBoardIntRoutine(this.handle);
        }
			
        public int GetNumberOfTransducerChannels(out byte channelCount)
        {
            return DllImport.i_PCI3702_GetNumberOfTransducerChannels(this.handle, out channelCount);
        }		

        public int GetAvailableTransducerTypes(byte[] indexes, byte arraySize, out byte count)
        {
            return DllImport.i_PCI3702_GetAvailableTransducerTypes(this.handle, indexes, arraySize, out count);
        }
			
        public int Init1TransducerChannel(byte channel, byte transducerIndex, double frequency)
        {
            return DllImport.i_PCI3702_Init1TransducerChannel(this.handle, channel, transducerIndex, frequency);
        }

        public int Read1TransducerChannel(byte channel, out UInt16 value)
        {
            return DllImport.i_PCI3702_Read1TransducerChannel(this.handle, channel, out value);
        }

        public int Convert1RawToMetricValue(byte channel, UInt16 rawValue, out double realValue)
        {
            return DllImport.i_PCI3702_Convert1RawToMetricValue(this.handle, channel, rawValue, out realValue);
        }
			
        /// <summary>
        /// The caller allocates channels and values. channelCount is passed separately and is not
        /// compared with their lengths here.
        /// </summary>
        public int ReadMoreTransducerChannels(byte channelCount, byte[] channels, UInt16[] values)
        {
            return DllImport.i_PCI3702_ReadMoreTransducerChannels(this.handle, channelCount, channels, values);
        }

        /// <summary>
        /// None of the three array lengths is checked against channelCount in this wrapper.
        /// </summary>
        public int ConvertMoreRawToMetricValues(byte channelCount, byte[] channels, UInt16[] rawValues, double[] realValues)
        {
            return DllImport.i_PCI3702_ConvertMoreRawToMetricValues(this.handle, channelCount, channels, rawValues, realValues);
        }

        public int TransducerDatabaseReadTransducerInfo(
            byte transducerIndex, 
            out double range, 
            out double sensitivity, 
            out double frequency,
            out double voltage,
            out byte calibrationState)
        {
            return DllImport.i_PCI3702_TransducerDatabaseReadTransducerInfo(this.handle, transducerIndex, out range, out sensitivity, out frequency, out voltage, out calibrationState);
        }

        public int TransducerDatabaseDelete(byte transducerIndex)
        {
            return DllImport.i_PCI3702_TransducerDatabaseDelete(this.handle, transducerIndex);
        }

        public int TransducerDatabaseAdd(
            byte transducerIndex, 
            double range, 
            double sensitivity, 
            double frequency,
            double voltage,
            double impedance)
        {
            return DllImport.i_PCI3702_TransducerDatabaseAdd(
                this.handle,
                transducerIndex, 
                range,
                sensitivity,
                frequency, 
                voltage,
                impedance);
        }

        /// <summary>
        /// autoRefreshPointer refers to driver memory and is valid only while the acquisition runs.
        /// </summary>
        public int InitAndStartAutoRefreshAcquisition(
            byte channelCount, 
            byte[] channels, 
            byte[] transducerIndexes,
            out IntPtr autoRefreshPointer)
        {
            // The pointer is returned raw, so reading through it needs Marshal calls on the
            // caller's side.
            return DllImport.i_PCI3702_InitAndStartAutoRefreshAcquisition(this.handle, channelCount,
                channels, 
                transducerIndexes,
                out autoRefreshPointer);
        }

        public int InitAndStartTransducerSequence(
            UInt16 sequenceCount,
            UInt32 sequencesBeforeInterrupt,
            byte sequenceSize,
            byte[] channels,
            byte[] transducerIndexes,
            UInt32 delayTime,
            byte softTriggerMode,
            byte extTriggerMode,
            UInt32 triggerCount)
        {
            // All arguments pass through unchanged and in declaration order. No range or length
            // checks happen in this wrapper.
            return DllImport.i_PCI3702_InitAndStartTransducerSequence(
                this.handle,
                sequenceCount,
                sequencesBeforeInterrupt,
                sequenceSize,
                channels,
                transducerIndexes,
                delayTime,
                softTriggerMode,
                extTriggerMode,
                triggerCount);
        }

        /// <summary>
        /// Returns the driver's Int32 result directly, unlike the Int16 status calls.
        /// </summary>
        public int ReadSequenceData(UInt32 size, UInt16[] data)
        {
            // size is passed as given and is not compared with data.Length.
            return DllImport.l_PCI3702_ReadSequenceData(this.handle, size, data);
        }

        public int TriggerTransducerAcquisition()
        {
            return DllImport.i_PCI3702_TriggerTransducerAcquisition(this.handle);
        }

        public int StopTransducerAcquisition()
        {
            return DllImport.i_PCI3702_StopTransducerAcquisition(this.handle);
        }
			
	
				
        #endregion

        #region short circuit detection logic
        /// <summary>
        /// The driver fills status, and the return value is only the call's status code.
        /// </summary>
        public int TestPrimaryLine(out byte status)
        {
            return DllImport.i_PCI3702_TestPrimaryLine(this.handle, out status);
        }

        public int RearmPrimaryLine()
        {
            return DllImport.i_PCI3702_RearmPrimaryLine(this.handle);
        }

        public int CalibratePrimaryLineTest()
        {
            return DllImport.i_PCI3702_CalibratePrimaryLineTest(this.handle);
        }

        /// <summary>
        /// Even with these interrupts enabled, ShortCircuitEventReceived fires only through bit
        /// 0x40 of InterruptFunction, and only after SetBoardIntRoutine succeeds.
        /// </summary>
        public int EnableDisableShortCircuitInterrupts(byte enabled)
        {
            return DllImport.i_PCI3702_EnableDisableShortCircuitInterrupts(this.handle, enabled);
        }

        #endregion

        #region digital IO logic

        /// <summary>
        /// The channel number goes to the driver without any check here.
        /// </summary>
        public int Read1DigitalInput(
            byte channel,
            out byte value)
        {
            return DllImport.i_PCI3702_Read1DigitalInput(this.handle, channel, out value);
        }

        public int Read8DigitalInputs(
            out byte value)
        {
            return DllImport.i_PCI3702_Read8DigitalInputs(this.handle, out value);
        }

        public int Set1DigitalOutputOn(
            byte channel)
        {
            return DllImport.i_PCI3702_Set1DigitalOutputOn(this.handle, channel);
        }

        public int Set1DigitalOutputOff(
            byte channel)
        {
            return DllImport.i_PCI3702_Set1DigitalOutputOff(this.handle, channel);
        }

        /// <summary>
        /// The mask byte is passed through as given, with no check in this wrapper.
        /// </summary>
        public int Set8DigitalOutputsOn(
            byte mask)
        {
            return DllImport.i_PCI3702_Set8DigitalOutputsOn(this.handle, mask);
        }

        public int Set8DigitalOutputsOff(
            byte mask)
        {
            return DllImport.i_PCI3702_Set8DigitalOutputsOff(this.handle, mask);
        }

        public int SetDigitalOutputMemoryOn()
        {
            return DllImport.i_PCI3702_SetDigitalOutputMemoryOn(this.handle);
        }

        public int SetDigitalOutputMemoryOff()
        {
            return DllImport.i_PCI3702_SetDigitalOutputMemoryOff(this.handle);
        }

        public int Get1DigitalOutputStatus(
            byte channel,
            out byte outputStatus)
        {
            return DllImport.i_PCI3702_Get1DigitalOutputStatus(this.handle, channel, out outputStatus);
        }

        public int Get8DigitalOutputsStatus(
            out byte outputStatus)
        {
            return DllImport.i_PCI3702_Get8DigitalOutputsStatus(this.handle, out outputStatus);
        }

        #endregion

        #region timer logic

        /// <summary>
        /// Timer interrupts reach TimerEventReceived only through bit 0x20 of InterruptFunction,
        /// and only after SetBoardIntRoutine has installed the delegate.
        /// </summary>
        public int InitAndStartTimer(
            byte timeBase,
            UInt16 reloadValue, 
            byte interruptEnabled)
        {
            return DllImport.i_PCI3702_InitAndStartTimer(this.handle, 
                timeBase, 
                reloadValue, 
                interruptEnabled);
        }

        public int StopTimer()
        {
            return DllImport.i_PCI3702_StopTimer(this.handle);
        }

        public int TriggerTimer()
        {
            return DllImport.i_PCI3702_TriggerTimer(this.handle);
        }

        public int ReadTimerStatus(
            out byte timerStatus,
            out byte softwareTriggerStatus,
            out UInt16 timerValue)
        {
            // All three out values come from a single driver call.
            return DllImport.i_PCI3702_ReadTimerStatus(this.handle, out timerStatus, out softwareTriggerStatus, out timerValue);
        }

        public int ReadTimerValue(
            out UInt16 timerValue)
        {
            // Only the counter value is returned here. ReadTimerStatus returns it together with
            // the two status bytes.
            return DllImport.i_PCI3702_ReadTimerValue(this.handle, out timerValue);
        }
        #endregion
				
    }



}
