/*
 * Wraps one opened board handle in an object that forwards calls to the native library and turns
 * board interrupts into .NET events. OpenBoard is the only way to get an instance: it counts the
 * boards, checks the index, opens the board and builds the object around the returned handle. Most
 * instance methods pass that handle to the matching DllImport function and return its status as
 * Int32. SetBoardIntRoutine registers InterruptFunction through a delegate held in a field. Native
 * code then calls it, and it tests each bit of the source value, raising the matching events and
 * reusing three event-args objects. Dispose or the finalizer unregisters the routine and closes
 * the board, leaving the handle zero.
 */
using System;
using System.Runtime.InteropServices;

namespace PCI3701_NET
{
    /// <summary>
    /// IDisposable lets callers close the board at a known point instead of waiting for the
    /// finalizer.
    /// </summary>
    public class PCI3701 : IDisposable
    {
        #region Fields
        /// <summary>
        /// -1 means no board is attached. OpenBoard sets it to the opened index, and Dispose and
        /// the finalizer set it back.
        /// </summary>
        private int index;
        /// <summary>
        /// IntPtr.Zero until OpenBoard fills it. Every wrapper passes this value as it stands, so
        /// after Dispose the wrappers pass zero to native code.
        /// </summary>
        private IntPtr handle;
        /// <summary>
        /// Holds the delegate given to native code. Because this field keeps it reachable as long
        /// as this object is, the function pointer that native code stores stays valid.
        /// </summary>
        private DllImport.InterruptFunctionEventHandler interruptFunctionHandler;

        /// <summary>
        /// These three objects are created once and overwritten on every interrupt, so every
        /// handler receives the same instance. A handler that needs the data later must copy it
        /// before the next interrupt arrives.
        /// </summary>
        private EndOfSequenceEventArgs endOfSequenceEventArgs;
        private DmaEventArgs dmaEventArgs;
        private TimerEventArgs timerEventArgs;
        #endregion

        #region Constructors

        /// <summary>
        /// Private, so outside code gets instances only from OpenBoard. OpenBoard then sets index
        /// and handle through an object initializer, which runs after this body.
        /// </summary>
        private PCI3701()
        {
            // The sentinel values cover the moment before the initializer runs.
            index = -1;
            handle = IntPtr.Zero;

            // Created here, once, so InterruptFunction only updates their fields.
            endOfSequenceEventArgs = new EndOfSequenceEventArgs();
            dmaEventArgs = new DmaEventArgs();
            timerEventArgs = new TimerEventArgs();

            // Definize la función y evita la recolección de basura
            interruptFunctionHandler = new DllImport.InterruptFunctionEventHandler(InterruptFunction);
            GC.KeepAlive(interruptFunctionHandler);
        }

        /// <summary>
        /// Without Dispose, the board closes only when the finalizer runs on the finalizer thread,
        /// at a time the GC chooses. The routine is reset first, because the delegate dies with
        /// this object.
        /// </summary>
        ~PCI3701()
        {
            // Cierra el dispositivo
            DllImport.i_PCI3701_ResetBoardIntRoutine(handle);
            DllImport.i_PCI3701_CloseBoard(handle);            
            index = -1;
            handle = IntPtr.Zero;
        }

        /// <summary>
        /// Releases the board now, as the finalizer would, so that it no longer waits for the GC.
        /// </summary>
        public void Dispose()
        {
            // Unregistering before closing means native code no longer holds a pointer into this
            // object's delegate once the board is closed.
            DllImport.i_PCI3701_ResetBoardIntRoutine(handle);
            DllImport.i_PCI3701_CloseBoard(handle);
            index = -1;
            handle = IntPtr.Zero;
            // Without this call the finalizer would later run the reset and close again, this time
            // on the zeroed handle.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Sources that carry no data get handlers with only the sender. End of sequence, DMA and
        /// timer get an args object.
        /// </summary>
        public delegate void CounterOverflowEventHandler(Object source);
        public delegate void EndOfSequenceEventHandler(Object source, EndOfSequenceEventArgs eventArgs);
        public delegate void DmaEventHandler(Object source, DmaEventArgs eventArgs);
        public delegate void DmaCounterEventHandler(Object source);
        public delegate void PldFifoOverflowEventHandler(Object source);
        public delegate void TimerEventHandler(Object source, TimerEventArgs eventArgs);
        public delegate void ShortCircuitEventHandler(Object source);

        #endregion

        #region Events

        /// <summary>
        /// Each event is raised inside InterruptFunction, so handlers run synchronously on whatever
        /// thread the library uses to call the routine, and only after SetBoardIntRoutine.
        /// </summary>
        public event CounterOverflowEventHandler CounterOverflowEventReceived;
        public event EndOfSequenceEventHandler EndOfSequenceEventReceived;
        public event DmaEventHandler DmaEventReceived;
        public event DmaCounterEventHandler DmaCounterEventReceived;
        public event PldFifoOverflowEventHandler PldFifoOverflowEventReceived;
        public event TimerEventHandler TimerEventReceived;
        public event ShortCircuitEventHandler ShortCircuitEventReceived;

        #endregion

        #region Public_Members

        /// <summary>
        /// Abre el dispositivo existente.
        /// </summary>
        /// <returns></returns>
        public static PCI3701 OpenBoard(Int32 index)
        {
            // Overwritten before it is read; the initial value never reaches the check below.
            Int32 boardCount = 0;
            IntPtr deviceHandle = IntPtr.Zero;

            // Obtiene el número de dispositivos conectados.
            boardCount = PCI3701.GetBoardCount();
            // -1 means the native count failed and is distinct from zero boards. With zero boards
            // the next check rejects every index.
            if (boardCount == -1)
            {
                Console.WriteLine("GetBoardCount failed!");
                return null;
            }

            // Valida el índice del dispositivo que busca.
            if (index < 0 || index >= boardCount)
            {
                // Example: with boardCount 2, indexes 0 and 1 pass and 2 is rejected. boardCount
                // is at most 255, so any index that passes fits Convert.ToByte without overflow.
                Console.WriteLine("Invalid index!");
                return null;
            }

            // Abre el dispositivo para el índice proporcionado.
            if (DllImport.i_PCI3701_OpenBoardViaIndex(Convert.ToByte(index), out deviceHandle) != 0)
            {
                // Failures surface only as console text and a null return. No instance exists yet,
                // so GetLastError cannot be used to get the native message.
                Console.WriteLine("i_PCI3701_OpenBoardViaIndex failed!");
                return null;
            } 
            
            // Crea el objeto para devolver.
            return new PCI3701 { index = index, handle = deviceHandle };
        }

        /// <summary>
        /// Busca el número de dispositivos conectados al pc.
        /// </summary>
        /// <returns>Número de dispositivos.</returns>
        public static Int32 GetBoardCount()
        {
            // A byte out value caps the count at 255.
            Byte boardCount = 0;
            if (DllImport.i_PCI3701_GetNumberOfBoards(out boardCount) != 0)
            {
                // -1 stands for failure because a real count is never negative.
                return -1;
            }
            return boardCount;
        }

        /// <summary>
        /// Obtiene el último error que fue provocado por la última función llamada.
        /// </summary>
        /// <returns>Error</returns>
        public String GetLastError()
        {
            // PtrToStringAnsi copies bytes up to the first null into a new managed string, and it
            // returns null when the native pointer is zero.
            return Marshal.PtrToStringAnsi(DllImport.pc_PCI3701_GetLastError(handle));

        }

        #endregion

        #region Event_Handling

        protected virtual void OnCounterOverflowEventReceived()
        {
            // Each raiser reads its event once, so a handler removed on another thread cannot
            // leave it null at the call.
            CounterOverflowEventReceived?.Invoke(this);
        }

        /// <summary>
        /// The raisers are virtual, so a subclass can intercept an event before or instead of its
        /// subscribers.
        /// </summary>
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

        #endregion

        #region DLL_Bridge

        /// <summary>
        /// Its signature matches DllImport.InterruptFunctionEventHandler. Inside this method,
        /// handle refers to the callback's argument, not to the field.
        /// </summary>
        private void InterruptFunction(IntPtr handle, Byte overflow, UInt32 source, UInt32 mask, IntPtr args, UInt32 argsSize)
        {
            // The bits are tested independently and in ascending order, so one call can raise
            // several events. Example: source 34 sets bits 2 and 32, giving end of sequence first
            // and then timer.
            if ((source & 1u) != 0)
            {
                OnCounterOverflowEventReceived();
            }

            if ((source & 2u) != 0)
            {
                // argsSize counts 32-bit words, so this takes four bytes per word. Example:
                // argsSize 3 gives 12 bytes, which decode into three UInt32 values.
                Byte[] rawValues = new Byte[argsSize * 4];

                endOfSequenceEventArgs.fifoOverflow = (overflow != 0);
                endOfSequenceEventArgs.interruptMask = mask;
                endOfSequenceEventArgs.size = argsSize;
                // A new array replaces the previous one on every interrupt. A handler that kept
                // the old array keeps its old values, even though the args object itself is
                // shared.
                endOfSequenceEventArgs.args = new UInt32[argsSize];

                // Copies exactly argsSize * 4 bytes from args, so the native block must be at
                // least that long. argsSize 0 copies nothing and leaves an empty array.
                Marshal.Copy(args, rawValues, 0, (Int32)argsSize * 4);

                for (int i = 0; i < argsSize; i++)
                {
                    // BitConverter decodes in the machine's byte order, which is the order the
                    // native words have in memory on the same machine.
                    endOfSequenceEventArgs.args[i] = BitConverter.ToUInt32(rawValues, i * 4);
                }

                OnEndOfSequenceEventReceived(endOfSequenceEventArgs);
            }

            if ((source & 4u) != 0)
            {
                // For DMA only the flags and argsSize are passed on; the args pointer is not read
                // here.
                dmaEventArgs.fifoOverflow = (overflow != 0);
                dmaEventArgs.interruptMask = mask;
                dmaEventArgs.size = argsSize;

                OnDmaEventReceived(dmaEventArgs);
            }

            if ((source & 8u) != 0)
            {
                OnDmaCounterEventReceived();
            }

            if ((source & 16u) != 0)
            {
                OnPldFifoOverflowEventReceived();
            }

            if ((source & 32u) != 0)
            {
                // The timer args carry no size field, so argsSize is not passed on for this
                // source.
                timerEventArgs.fifoOverflow = (overflow != 0);
                timerEventArgs.interruptMask = mask;

                OnTimerEventReceived(timerEventArgs);
            }

            if ((source & 64u) != 0)
            {
                OnShortCircuitEventReceived();
            }
        }

        #endregion

        #region Board_Functions

        /// <summary>
        /// Passes the field delegate, so the same function pointer is handed over on every call. No
        /// event can fire before this has been called on an open handle.
        /// </summary>
        public Int32 SetBoardIntRoutine()
        {
            return DllImport.i_PCI3701_SetBoardIntRoutine(handle, interruptFunctionHandler);
        }

        public Int32 ResetBoardIntRoutine()
        {
            return DllImport.i_PCI3701_ResetBoardIntRoutine(handle);
        }

        #endregion

        #region Transducer_Functions

        /// <summary>
        /// This and the wrappers below add only the stored handle and return the native Int16
        /// status widened to Int32.
        /// </summary>
        public Int32 GetNumberOfTransducerChannels(out Byte channelCount)
        {
            return DllImport.i_PCI3701_GetNumberOfTransducerChannels(handle, out channelCount);
        }

        /// <summary>
        /// The caller allocates indexes; arraySize should match its length, because native code
        /// receives only a pointer.
        /// </summary>
        public Int32 GetAvailableTransducerTypes(Byte[] indexes, Byte arraySize, out Byte count)
        {
            return DllImport.i_PCI3701_GetAvailableTransducerTypes(handle, indexes, arraySize, out count);
        }

        public Int32 Init1TransducerChannel(Byte channel, Byte transducerIndex, double frequency)
        {
            return DllImport.i_PCI3701_Init1TransducerChannel(handle, channel, transducerIndex, frequency);
        }

        public Int32 Read1TransducerChannel(Byte channel, out UInt16 value)
        {
            return DllImport.i_PCI3701_Read1TransducerChannel(handle, channel, out value);
        }

        public Int32 Convert1RawToMetricValue(Byte channel, UInt16 rawValue, out double realValue)
        {
            return DllImport.i_PCI3701_Convert1RawToMetricValue(handle, channel, rawValue, out realValue);
        }

        /// <summary>
        /// Both arrays are caller-owned, and channelCount should not exceed either array's length.
        /// </summary>
        public Int32 ReadMoreTransducerChannels(Byte channelCount, Byte[] channels, UInt16[] values)
        {
            return DllImport.i_PCI3701_ReadMoreTransducerChannels(handle, channelCount, channels, values);
        }

        public Int32 ConvertMoreRawToMetricValues(Byte channelCount, Byte[] channels, UInt16[] rawValues, double[] realValues)
        {
            return DllImport.i_PCI3701_ConvertMoreRawToMetricValues(handle, channelCount, channels, rawValues, realValues);
        }

        public Int32 TransducerDatabaseReadTransducerInfo(Byte transducerIndex, out double range, out double sensitivity, out double frequency, out double voltage, out Byte calibrationState)
        {
            return DllImport.i_PCI3701_TransducerDatabaseReadTransducerInfo(handle, transducerIndex, out range, out sensitivity, out frequency, out voltage, out calibrationState);
        }

        public Int32 TransducerDatabaseDelete(Byte transducerIndex)
        {
            return DllImport.i_PCI3701_TransducerDatabaseDelete(handle, transducerIndex);
        }

        public Int32 TransducerDatabaseAdd(Byte transducerIndex, double range, double sensitivity, double frequency, double voltage, double impedance)
        {
            return DllImport.i_PCI3701_TransducerDatabaseAdd(handle, transducerIndex, range, sensitivity, frequency, voltage, impedance);
        }

        /// <summary>
        /// The pointer is returned unread; the caller reads through it with Marshal methods.
        /// </summary>
        public Int32 InitAndStartAutoRefreshAcquisition(Byte channelCount, Byte[] channels, Byte[] transducerIndexes, out IntPtr autoRefreshPointer)
        {
            return DllImport.i_PCI3701_InitAndStartAutoRefreshAcquisition(handle, channelCount, channels, transducerIndexes, out autoRefreshPointer);
        }

        public Int32 InitAndStartTransducerSequence(UInt16 sequenceCount, UInt32 sequencesBeforeInterrupt, Byte sequenceSize, Byte[] channels, Byte[] transducerIndexes, UInt32 delayTime, Byte softTriggerMode, Byte extTriggerMode, UInt32 triggerCount)
        {
            return DllImport.i_PCI3701_InitAndStartTransducerSequence(handle, sequenceCount, sequencesBeforeInterrupt, sequenceSize, channels, transducerIndexes, delayTime, softTriggerMode, extTriggerMode, triggerCount);
        }

        /// <summary>
        /// Returns the native Int32 as it is, not a widened Int16 status like the other wrappers.
        /// </summary>
        public Int32 ReadSequenceData(UInt32 size, UInt16[] data)
        {
            return DllImport.l_PCI3701_ReadSequenceData(handle, size, data);
        }

        public Int32 TriggerTransducerAcquisition()
        {
            return DllImport.i_PCI3701_TriggerTransducerAcquisition(handle);
        }

        public Int32 StopTransducerAcquisition()
        {
            return DllImport.i_PCI3701_StopTransducerAcquisition(handle);
        }

        public Int32 SetConvertTimeDivisionFactor(Byte divisionFactor)
        {
            return DllImport.i_PCI3701_SetConvertTimeDivisionFactor(handle, divisionFactor);
        }

        #endregion

        #region Calibration_Functions

        /// <summary>
        /// StartCalibration pairs with NextCalibrationStep and BreakCalibration. CalibrationStart
        /// pairs with CalibrationNextStep and CalibrationBreak.
        /// </summary>
        public Int32 StartCalibration(Byte transducerIndex, Byte firstChannel, Byte secondChannel, double position, out IntPtr autoRefreshPointer)
        {
            return DllImport.i_PCI3701_StartCalibration(handle, transducerIndex, firstChannel, secondChannel, position, out autoRefreshPointer);
        }

        public Int32 NextCalibrationStep()
        {
            return DllImport.i_PCI3701_NextCalibrationStep(handle);
        }

        public Int32 BreakCalibration()
        {
            return DllImport.i_PCI3701_BreakCalibration(handle);
        }

        public Int32 CalibrationStart(Byte transducerIndex, Byte group0Channel, Byte group1Channel, UInt32 impedance, double position, Byte transducerModel)
        {
            return DllImport.i_PCI3701_CalibrationStart(handle, transducerIndex, group0Channel, group1Channel, impedance, position, transducerModel);
        }

        /// <summary>
        /// values is filled in place, so the caller must allocate it beforehand.
        /// </summary>
        public Int32 CalibrationGetCurrentStatus(out UInt32 status, UInt32[] values)
        {
            return DllImport.i_PCI3701_CalibrationGetCurrentStatus(handle, out status, values);
        }

        public Int32 CalibrationNextStep()
        {
            return DllImport.i_PCI3701_CalibrationNextStep(handle);
        }

        public Int32 CalibrationBreak()
        {
            return DllImport.i_PCI3701_CalibrationBreak(handle);
        }

        public Int32 TestPrimaryLine(out Byte status)
        {
            return DllImport.i_PCI3701_TestPrimaryLine(handle, out status);
        }
        public Int32 RearmPrimaryLine()
        {
            return DllImport.i_PCI3701_RearmPrimaryLine(handle);
        }

        public Int32 CalibratePrimaryLineTest()
        {
            return DllImport.i_PCI3701_CalibratePrimaryLineTest(handle);
        }

        #endregion

        #region Input_Output_Functions

        /// <summary>
        /// Short-circuit interrupts reach subscribers as ShortCircuitEventReceived, through source
        /// bit 64 in InterruptFunction.
        /// </summary>
        public Int32 EnableDisableShortCircuitInterrupts(Byte enabled)
        {
            return DllImport.i_PCI3701_EnableDisableShortCircuitInterrupts(handle, enabled);
        }

        public Int32 Read1DigitalInput(Byte channel, out Byte value)
        {
            return DllImport.i_PCI3701_Read1DigitalInput(handle, channel, out value);
        }

        public Int32 Read8DigitalInputs(out Byte value)
        {
            return DllImport.i_PCI3701_Read8DigitalInputs(handle, out value);
        }

        public Int32 Set1DigitalOutputOn(Byte channel)
        {
            return DllImport.i_PCI3701_Set1DigitalOutputOn(handle, channel);
        }

        public Int32 Set1DigitalOutputOff(Byte channel)
        {
            return DllImport.i_PCI3701_Set1DigitalOutputOff(handle, channel);
        }

        /// <summary>
        /// Each set bit of mask selects one output.
        /// </summary>
        public Int32 Set8DigitalOutputsOn(Byte mask)
        {
            return DllImport.i_PCI3701_Set8DigitalOutputsOn(handle, mask);
        }

        public Int32 Set8DigitalOutputsOff(Byte mask)
        {
            return DllImport.i_PCI3701_Set8DigitalOutputsOff(handle, mask);
        }

        public Int32 SetDigitalOutputMemoryOn()
        {
            return DllImport.i_PCI3701_SetDigitalOutputMemoryOn(handle);
        }

        public Int32 SetDigitalOutputMemoryOff()
        {
            return DllImport.i_PCI3701_SetDigitalOutputMemoryOff(handle);
        }

        public Int32 Get1DigitalOutputStatus(Byte channel, out Byte outputStatus)
        {
            return DllImport.i_PCI3701_Get1DigitalOutputStatus(handle, channel, out outputStatus);
        }

        public Int32 Get8DigitalOutputsStatus(out Byte outputStatus)
        {
            return DllImport.i_PCI3701_Get8DigitalOutputsStatus(handle, out outputStatus);
        }

        #endregion

        #region Timer_Functions

        /// <summary>
        /// Timer interrupts reach subscribers as TimerEventReceived through source bit 32, so
        /// SetBoardIntRoutine must be registered to receive them.
        /// </summary>
        public Int32 InitAndStartTimer(Byte timeBase, UInt16 reloadValue, Byte interruptEnabled)
        {
            return DllImport.i_PCI3701_InitAndStartTimer(handle, timeBase, reloadValue, interruptEnabled);
        }

        public Int32 StopTimer()
        {
            return DllImport.i_PCI3701_StopTimer(handle);
        }

        public Int32 TriggerTimer()
        {
            return DllImport.i_PCI3701_TriggerTimer(handle);
        }

        public Int32 ReadTimerStatus(out Byte timerStatus, out Byte softwareTriggerStatus, out UInt16 timerValue)
        {
            return DllImport.i_PCI3701_ReadTimerStatus(handle, out timerStatus, out softwareTriggerStatus, out timerValue);
        }

        public Int32 ReadTimerValue(out UInt16 timerValue)
        {
            return DllImport.i_PCI3701_ReadTimerValue(handle, out timerValue);
        }

        #endregion

        #region Test_Functions

        /// <summary>
        /// The revision is an SByte, so callers get a signed value.
        /// </summary>
        public Int32 GetBoardHardwareRevision(out SByte revision)
        {
            return DllImport.i_PCI3701_GetBoardHardwareRevision(handle, out revision);
        }

        public Int32 GetBoardSerialNumber(out UInt32 serialNumber)
        {
            return DllImport.i_PCI3701_GetBoardSerialNumber(handle, out serialNumber);
        }

        /// <summary>
        /// Raw 32-bit words pass through unchanged.
        /// </summary>
        public Int32 LoadLogicCommand(UInt32 command)
        {
            return DllImport.i_PCI3701_LoadLogicCommand(handle, command);
        }

        public Int32 LoadLogicWrite(UInt32 data)
        {
            return DllImport.i_PCI3701_LoadLogicWrite(handle, data);
        }

        public Int32 LoadLogicRead(out UInt32 data)
        {
            return DllImport.i_PCI3701_LoadLogicRead(handle, out data);
        }

        public Int32 GetLoadLogicStatus(out Byte status)
        {
            return DllImport.i_PCI3701_GetLoadLogicStatus(handle, out status);
        }

        public Int32 GetFirmwareVersion(out UInt32 version)
        {
            return DllImport.i_PCI3701_GetFirmwareVersion(handle, out version);
        }

        #endregion
    }
}
