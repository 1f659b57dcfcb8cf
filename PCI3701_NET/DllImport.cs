/*
 * Declares the native entry points of PCI3701.dll as static extern methods, plus the callback type
 * that the library calls on board interrupts. The board count, board information, both open calls
 * and the DLL version call take no device handle. Every other function takes the handle that an
 * open call returns through an out IntPtr. All but two functions return an Int16 status, which
 * PCI3701.OpenBoard and GetBoardCount read as failure when nonzero. Out parameters and arrays of
 * blittable elements are marshaled as pointers, so native code writes straight into caller
 * variables and caller-allocated arrays; any array length must travel in a separate argument.
 * PCI3701 wraps every function except board information, open via identifier and the two version
 * calls.
 */
using System;
using System.Runtime.InteropServices;

namespace PCI3701_NET
{
    /// <summary>
    /// Holds only static extern declarations and the callback delegate type and keeps no state, so
    /// the handle and every buffer passed in belong to the caller.
    /// </summary>
    public class DllImport
    {
        /// <summary>
        /// The callback is declared with the Cdecl convention, so the library calls the function
        /// pointer with the caller cleaning the stack. PCI3701.InterruptFunction reads args as
        /// argsSize 32-bit words, copying them during the call. It reads source as a set of bit
        /// flags, one per kind of interrupt.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void InterruptFunctionEventHandler(IntPtr handle, Byte overflow, UInt32 source, UInt32 mask, IntPtr args, UInt32 argsSize);

        #region General_Functions

        /// <summary>
        /// The count comes back as a single byte, so at most 255 boards can be reported.
        /// PCI3701.GetBoardCount turns a nonzero status into -1.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetNumberOfBoards")]
        public static extern Int16 i_PCI3701_GetNumberOfBoards(out Byte pb_NbrOfBoards);

        /// <summary>
        /// Only a pointer to pc_Identifier crosses into native code, so dw_IdentifierStringSize is
        /// the only way the library learns the buffer's capacity. The caller allocates the array
        /// before the call, and every other result comes back through out pointers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetBoardInformation")]
        public static extern Int16 i_PCI3701_GetBoardInformation(Byte b_BoardIndex,
                                                                            UInt32 dw_IdentifierStringSize,
                                                                   Byte[] pc_Identifier,
                                                                   out UInt32 pdw_UINumber,
                                                                   out UInt32 pdw_DeviceNumber,
                                                                   out UInt32 pdw_BusNumber,
                                                                   out UInt32 pdw_BaseAddress0,
                                                                   out UInt32 pdw_BaseAddress1,
                                                                   out UInt32 pdw_BaseAddress2,
                                                                   out UInt32 pdw_BaseAddress3,
                                                                   out Byte pb_Interrupt);


        /// <summary>
        /// Board indexes are bytes counted from 0. On success ph_DeviceHandle receives the handle
        /// that every per-board function below takes. PCI3701.OpenBoard checks the index against
        /// the board count before calling this.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_OpenBoardViaIndex")]
        public static extern Int16 i_PCI3701_OpenBoardViaIndex(Byte b_BoardIndex,
                                                   out IntPtr ph_DeviceHandle);

        /// <summary>
        /// The identifier goes as a raw byte array, not as a marshaled string, so the marshaler
        /// applies no character conversion; the bytes reach native code exactly as the caller built
        /// them.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_OpenBoardViaIdentifier")]
        public static extern Int16 i_PCI3701_OpenBoardViaIdentifier(Byte[] pc_Identifier,
                                                                     out IntPtr ph_DeviceHandle);

        /// <summary>
        /// PCI3701 calls i_PCI3701_ResetBoardIntRoutine just before this, both in Dispose and in
        /// its finalizer, so the callback is unregistered while the handle is still open.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_CloseBoard")]
        public static extern Int16 i_PCI3701_CloseBoard(IntPtr h_DeviceHandle);

        /// <summary>
        /// Needs no handle, so it can run before any board is opened; the result arrives through
        /// the out Int32.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetDLLVersion")]
        public static extern Int16 i_PCI3701_GetDLLVersion(out Int32 pdw_Version);

        /// <summary>
        /// Unlike the DLL version, this one needs an open device handle.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetDeviceDriverVersion")]
        public static extern Int16 i_PCI3701_GetDeviceDriverVersion(IntPtr h_DeviceHandle,
                                                                    out Int32 pdw_Version);

        /// <summary>
        /// Returns a pointer to a native ANSI string instead of a status. PCI3701.GetLastError
        /// copies it with Marshal.PtrToStringAnsi, and managed code never frees that memory.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "pc_PCI3701_GetLastError")]
        public static extern IntPtr pc_PCI3701_GetLastError(IntPtr h_DeviceHandle);

        /// <summary>
        /// MarshalAs FunctionPtr makes the runtime give native code a pointer that calls back into
        /// the delegate. That pointer works only while the delegate object is still reachable, so
        /// PCI3701 keeps its delegate in a field for the object's whole lifetime.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_SetBoardIntRoutine")]
        public static extern Int16 i_PCI3701_SetBoardIntRoutine(IntPtr h_DeviceHandle, 
                                                    [MarshalAs(UnmanagedType.FunctionPtr)]InterruptFunctionEventHandler interruptFunction);

        /// <summary>
        /// Unregisters the routine set by i_PCI3701_SetBoardIntRoutine. PCI3701 calls it before
        /// closing the board.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_ResetBoardIntRoutine")]
        public static extern Int16 i_PCI3701_ResetBoardIntRoutine(IntPtr h_DeviceHandle);

        #endregion

        #region Transducer_Functions

        /// <summary>
        /// The channel count comes back as one byte.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetNumberOfTransducerChannels")]
        public static extern Int16 i_PCI3701_GetNumberOfTransducerChannels(IntPtr deviceHandle, out Byte channelCount);

        /// <summary>
        /// indexes is caller-allocated, and arraySize passes its capacity because the marshaler
        /// sends only a pointer. count comes back through its own pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetAvailableTransducerTypes")]
        public static extern Int16 i_PCI3701_GetAvailableTransducerTypes(IntPtr deviceHandle, Byte[] indexes, Byte arraySize, out Byte count);

        /// <summary>
        /// frequency crosses as a 64-bit double; channel and transducerIndex cross as single bytes.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Init1TransducerChannel")]
        public static extern Int16 i_PCI3701_Init1TransducerChannel(IntPtr deviceHandle, Byte channel, Byte transducerIndex, double frequency);

        /// <summary>
        /// Yields a raw 16-bit reading. Passing it with the same channel to
        /// i_PCI3701_Convert1RawToMetricValue gives the double value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Read1TransducerChannel")]
        public static extern Int16 i_PCI3701_Read1TransducerChannel(IntPtr deviceHandle, Byte channel, out UInt16 value);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Convert1RawToMetricValue")]
        public static extern Int16 i_PCI3701_Convert1RawToMetricValue(IntPtr deviceHandle, Byte channel, UInt16 rawValue, out double realValue);

        /// <summary>
        /// channels and values are parallel caller-allocated arrays. Only channelCount tells native
        /// code how many entries to use, so it should not exceed the length of either array.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_ReadMoreTransducerChannels")]
        public static extern Int16 i_PCI3701_ReadMoreTransducerChannels(IntPtr deviceHandle, Byte channelCount, Byte[] channels, UInt16[] values);

        /// <summary>
        /// The batch form of the single conversion: it takes the same channels and raw values
        /// layout as i_PCI3701_ReadMoreTransducerChannels, plus realValues as a caller-allocated
        /// output array of at least channelCount doubles.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_ConvertMoreRawToMetricValues")]
        public static extern Int16 i_PCI3701_ConvertMoreRawToMetricValues(IntPtr deviceHandle, Byte channelCount, Byte[] channels, UInt16[] rawValues, double[] realValues);

        /// <summary>
        /// The entry is selected by transducerIndex. Four doubles and a calibration byte come back
        /// through out pointers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_TransducerDatabaseReadTransducerInfo")]
        public static extern Int16 i_PCI3701_TransducerDatabaseReadTransducerInfo(IntPtr deviceHandle, Byte transducerIndex, out double range, out double sensitivity, out double frequency, out double voltage, out Byte calibrationState);

        /// <summary>
        /// Takes only the index; no other data describes the entry to remove.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_TransducerDatabaseDelete")]
        public static extern Int16 i_PCI3701_TransducerDatabaseDelete(IntPtr deviceHandle, Byte transducerIndex);

        /// <summary>
        /// Add takes an impedance that i_PCI3701_TransducerDatabaseReadTransducerInfo does not
        /// return, so a read-back shows only range, sensitivity, frequency, voltage and calibration
        /// state.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_TransducerDatabaseAdd")]
        public static extern Int16 i_PCI3701_TransducerDatabaseAdd(IntPtr deviceHandle, Byte transducerIndex, double range, double sensitivity, double frequency, double voltage, double impedance);

        /// <summary>
        /// autoRefreshPointer receives a native address. PCI3701 hands it back unread, so reading
        /// through it takes Marshal methods on the caller's side.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_InitAndStartAutoRefreshAcquisition")]
        public static extern Int16 i_PCI3701_InitAndStartAutoRefreshAcquisition(IntPtr deviceHandle, Byte channelCount, Byte[] channels, Byte[] transducerIndexes, out IntPtr autoRefreshPointer);

        /// <summary>
        /// channels and transducerIndexes cross as bare pointers, so their lengths are known to
        /// native code only through the other arguments. The two trigger modes are bytes, and the
        /// counts and the delay are unsigned integers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_InitAndStartTransducerSequence")]
        public static extern Int16 i_PCI3701_InitAndStartTransducerSequence(IntPtr deviceHandle, UInt16 sequenceCount, UInt32 sequencesBeforeInterrupt, Byte sequenceSize, Byte[] channels, Byte[] transducerIndexes, UInt32 delayTime, Byte softTriggerMode, Byte extTriggerMode, UInt32 triggerCount);

        /// <summary>
        /// Unlike the others, it is prefixed l_ and returns an Int32. data is caller-allocated, and
        /// size is passed beside it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "l_PCI3701_ReadSequenceData")]
        public static extern Int32 l_PCI3701_ReadSequenceData(IntPtr deviceHandle, UInt32 size, UInt16[] data);

        /// <summary>
        /// Takes only the handle; PCI3701.TriggerTransducerAcquisition forwards to it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_TriggerTransducerAcquisition")]
        public static extern Int16 i_PCI3701_TriggerTransducerAcquisition(IntPtr deviceHandle);

        /// <summary>
        /// Takes only the handle; PCI3701.StopTransducerAcquisition forwards to it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_StopTransducerAcquisition")]
        public static extern Int16 i_PCI3701_StopTransducerAcquisition(IntPtr deviceHandle);

        /// <summary>
        /// The factor crosses as a single byte.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_SetConvertTimeDivisionFactor")]
        public static extern Int16 i_PCI3701_SetConvertTimeDivisionFactor(IntPtr deviceHandle, Byte divisionFactor);

        #endregion

        #region Calibration_Functions

        /// <summary>
        /// One of two calibration start functions. This one also returns an auto-refresh pointer,
        /// and it pairs with i_PCI3701_NextCalibrationStep and i_PCI3701_BreakCalibration.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_StartCalibration")]
        public static extern Int16 i_PCI3701_StartCalibration(IntPtr deviceHandle, Byte transducerIndex, Byte firstChannel, Byte secondChannel, double position, out IntPtr autoRefreshPointer);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_NextCalibrationStep")]
        public static extern Int16 i_PCI3701_NextCalibrationStep(IntPtr deviceHandle);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_BreakCalibration")]
        public static extern Int16 i_PCI3701_BreakCalibration(IntPtr deviceHandle);

        /// <summary>
        /// The second start function. It takes a UInt32 impedance and a model byte, returns no
        /// pointer, and pairs with i_PCI3701_CalibrationNextStep and i_PCI3701_CalibrationBreak.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_CalibrationStart")]
        public static extern Int16 i_PCI3701_CalibrationStart(IntPtr deviceHandle, Byte transducerIndex, Byte group0Channel, Byte group1Channel, UInt32 impedance, double position, Byte transducerModel);

        /// <summary>
        /// values is caller-allocated and no length goes with it; status comes back through a
        /// pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_CalibrationGetCurrentStatus")]
        public static extern Int16 i_PCI3701_CalibrationGetCurrentStatus(IntPtr deviceHandle, out UInt32 status, UInt32[] values);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_CalibrationNextStep")]
        public static extern Int16 i_PCI3701_CalibrationNextStep(IntPtr deviceHandle);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_CalibrationBreak")]
        public static extern Int16 i_PCI3701_CalibrationBreak(IntPtr deviceHandle);

        /// <summary>
        /// The result comes back as one byte.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_TestPrimaryLine")]
        public static extern Int16 i_PCI3701_TestPrimaryLine(IntPtr deviceHandle, out Byte status);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_RearmPrimaryLine")]
        public static extern Int16 i_PCI3701_RearmPrimaryLine(IntPtr deviceHandle);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_CalibratePrimaryLineTest")]
        public static extern Int16 i_PCI3701_CalibratePrimaryLineTest(IntPtr deviceHandle);

        #endregion

        #region Input_Output_Functions

        /// <summary>
        /// The flag crosses as a Byte, not a marshaled bool. When this interrupt fires, PCI3701
        /// raises ShortCircuitEventReceived for source bit 64.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_EnableDisableShortCircuitInterrupts")]
        public static extern Int16 i_PCI3701_EnableDisableShortCircuitInterrupts(IntPtr deviceHandle, Byte enabled);

        /// <summary>
        /// The channel and the result are each a single byte.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Read1DigitalInput")]
        public static extern Int16 i_PCI3701_Read1DigitalInput(IntPtr deviceHandle, Byte channel, out Byte value);

        /// <summary>
        /// Eight inputs come back in one output byte.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Read8DigitalInputs")]
        public static extern Int16 i_PCI3701_Read8DigitalInputs(IntPtr deviceHandle, out Byte value);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Set1DigitalOutputOn")]
        public static extern Int16 i_PCI3701_Set1DigitalOutputOn(IntPtr deviceHandle, Byte channel);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Set1DigitalOutputOff")]
        public static extern Int16 i_PCI3701_Set1DigitalOutputOff(IntPtr deviceHandle, Byte channel);

        /// <summary>
        /// mask is one byte, so it can select up to eight outputs in one call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Set8DigitalOutputsOn")]
        public static extern Int16 i_PCI3701_Set8DigitalOutputsOn(IntPtr deviceHandle, Byte mask);

        /// <summary>
        /// Same byte mask as the On form.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Set8DigitalOutputsOff")]
        public static extern Int16 i_PCI3701_Set8DigitalOutputsOff(IntPtr deviceHandle, Byte mask);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_SetDigitalOutputMemoryOn")]
        public static extern Int16 i_PCI3701_SetDigitalOutputMemoryOn(IntPtr deviceHandle);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_SetDigitalOutputMemoryOff")]
        public static extern Int16 i_PCI3701_SetDigitalOutputMemoryOff(IntPtr deviceHandle);

        /// <summary>
        /// Status of one channel, returned as a byte.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Get1DigitalOutputStatus")]
        public static extern Int16 i_PCI3701_Get1DigitalOutputStatus(IntPtr deviceHandle, Byte channel, out Byte outputStatus);

        /// <summary>
        /// Status of all eight outputs in one byte, the read-back form of the mask functions.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_Get8DigitalOutputsStatus")]
        public static extern Int16 i_PCI3701_Get8DigitalOutputsStatus(IntPtr deviceHandle, out Byte outputStatus);

        #endregion

        #region Timer_Functions

        /// <summary>
        /// timeBase and interruptEnabled are bytes, and reloadValue is 16-bit, so its range is 0 to
        /// 65535.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_InitAndStartTimer")]
        public static extern Int16 i_PCI3701_InitAndStartTimer(IntPtr deviceHandle, Byte timeBase, UInt16 reloadValue, Byte interruptEnabled);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_StopTimer")]
        public static extern Int16 i_PCI3701_StopTimer(IntPtr deviceHandle);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_TriggerTimer")]
        public static extern Int16 i_PCI3701_TriggerTimer(IntPtr deviceHandle);

        /// <summary>
        /// Three results come back through pointers in one call; i_PCI3701_ReadTimerValue returns
        /// only the last of them.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_ReadTimerStatus")]
        public static extern Int16 i_PCI3701_ReadTimerStatus(IntPtr deviceHandle, out Byte timerStatus, out Byte softwareTriggerStatus, out UInt16 timerValue);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_ReadTimerValue")]
        public static extern Int16 i_PCI3701_ReadTimerValue(IntPtr deviceHandle, out UInt16 timerValue);

        #endregion

        #region Test_Functions

        /// <summary>
        /// The revision is signed, so values above 127 cannot be represented.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetBoardHardwareRevision")]
        public static extern Int16 i_PCI3701_GetBoardHardwareRevision(IntPtr deviceHandle, out SByte revision);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetBoardSerialNumber")]
        public static extern Int16 i_PCI3701_GetBoardSerialNumber(IntPtr deviceHandle, out UInt32 serialNumber);

        /// <summary>
        /// The load-logic calls exchange raw 32-bit words; command and data are passed by value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_LoadLogicCommand")]
        public static extern Int16 i_PCI3701_LoadLogicCommand(IntPtr deviceHandle, UInt32 command);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_LoadLogicWrite")]
        public static extern Int16 i_PCI3701_LoadLogicWrite(IntPtr deviceHandle, UInt32 data);

        /// <summary>
        /// The word read comes back through an out pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_LoadLogicRead")]
        public static extern Int16 i_PCI3701_LoadLogicRead(IntPtr deviceHandle, out UInt32 data);

        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetLoadLogicStatus")]
        public static extern Int16 i_PCI3701_GetLoadLogicStatus(IntPtr deviceHandle, out Byte status);

        /// <summary>
        /// The version comes back as a single UInt32.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3701.dll", EntryPoint = "i_PCI3701_GetFirmwareVersion")]
        public static extern Int16 i_PCI3701_GetFirmwareVersion(IntPtr deviceHandle, out UInt32 version);

        #endregion
    }
}
