/*
 * Declares P/Invoke entry points into the native PCI3702.dll for board discovery, interrupt
 * callbacks, pressure transducer acquisition, short-circuit testing, digital I/O and a timer.
 * Callers count or describe boards, then open one by index or identifier to get a device handle,
 * which the handle-taking imports expect, and release it with i_PCI3702_CloseBoard. Most imports
 * return an Int16 status and pass results back through out parameters or caller-allocated arrays.
 * The declarations do no checking of their own, so reading statuses and sizing buffers is left to
 * the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace PCI3702_NET
{
    /// <summary>
    /// Holds only static extern declarations and keeps no managed state, so any per-board state
    /// lives behind the native handle.
    /// </summary>
    public class DllImport
    {
												#region delegates

			/// <summary>
			/// Cdecl here must match how the native library invokes the callback, while the imports
			/// use the platform default convention. The marshaller turns the delegate instance into
			/// a raw function pointer, so the caller must keep that instance referenced while it is
			/// registered, or the garbage collector may reclaim it while the driver can still call
			/// it.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			public delegate void InterruptFunctionEventHandler(IntPtr handle, byte overflow, uint source, uint mask, IntPtr args, uint argsSize);
			#endregion
        #region Card management logic
        /// <summary>
        /// Writes the board count into pb_NbrOfBoards, which bounds the byte board indexes passed
        /// to the index-based calls.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_GetNumberOfBoards(out byte pb_NbrOfBoards);

        /// <summary>
        /// The driver fills the caller's identifier buffer, which dw_IdentifierStringSize sizes.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_GetBoardInformation(byte b_BoardIndex, UInt32 dw_IdentifierStringSize, byte[] pc_Identifier, out UInt32 pdw_UINumber,
           out UInt32 pdw_DeviceNumber, out UInt32 pdw_BusNumber, out UInt32 pdw_BaseAddress0, out UInt32 pdw_BaseAddress1, out UInt32 pdw_BaseAddress2,
            out UInt32 pdw_BaseAddress3, out byte pb_Interrupt);

        /// <summary>
        /// Yields the device handle used by the handle-taking imports; pair each successful open
        /// with i_PCI3702_CloseBoard.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_OpenBoardViaIndex(byte b_BoardIndex, out IntPtr ph_DeviceHandle);

        /// <summary>
        /// The caller passes in the identifier to look up, as a null-terminated ANSI string.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_OpenBoardViaIdentifier(byte[] pc_Identifier, out IntPtr ph_DeviceHandle);

        /// <summary>
        /// Once closed, the handle should not be passed to any other import.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_CloseBoard(IntPtr h_DeviceHandle);

        /// <summary>
        /// Takes no handle, so it can be called before any board is opened.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_GetDLLVersion(out Int32 pdw_Version);

        /// <summary>
        /// Unlike i_PCI3702_GetDLLVersion, this needs an open device handle.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_GetDeviceDriverVersion(IntPtr h_DeviceHandle, out Int32 pdw_Version);

        /// <summary>
        /// Returns a raw unmanaged pointer rather than a managed string, so the caller converts it
        /// with one of the Marshal.PtrToString methods.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern IntPtr pc_PCI3702_GetLastError(IntPtr h_DeviceHandle);

        #endregion
        #region interrupt management logic

        /// <summary>
        /// The delegate is marshalled to a function pointer at call time; see the delegate note
        /// about keeping it alive.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_SetBoardIntRoutine(IntPtr h_DeviceHandle, [MarshalAs(UnmanagedType.FunctionPtr)]InterruptFunctionEventHandler interruptFunction);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_ResetBoardIntRoutine(IntPtr h_DeviceHandle);

        #endregion

        #region smart pressure transducer logic
			
        /// <summary>
        /// The returned count gives the range for the channel byte taken by the per-channel
        /// transducer calls.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_GetNumberOfTransducerChannels(IntPtr deviceHandle, out byte channelCount);

        /// <summary>
        /// indexes is caller-allocated with arraySize elements, at most 255 because arraySize is a
        /// byte; count reports how many entries were written.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_GetAvailableTransducerTypes(IntPtr deviceHandle, byte[] indexes, byte arraySize, out byte count);
		
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Init1TransducerChannel(IntPtr deviceHandle, byte channel, byte transducerIndex, double frequency);

        /// <summary>
        /// Yields a raw 16-bit reading (0 to 65535); pass it with the same channel to
        /// i_PCI3702_Convert1RawToMetricValue for a metric value.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Read1TransducerChannel(IntPtr deviceHandle, byte channel, out UInt16 value);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Convert1RawToMetricValue(IntPtr deviceHandle, byte channel, UInt16 rawValue, out double realValue);

        /// <summary>
        /// channels and values must each hold at least channelCount elements; UInt16[] is
        /// blittable, so the native code writes into the pinned values array directly.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_ReadMoreTransducerChannels(IntPtr deviceHandle, byte channelCount, byte[] channels, UInt16[] values);

        /// <summary>
        /// realValues receives the results and, like the other two arrays, must hold at least
        /// channelCount elements.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_ConvertMoreRawToMetricValues(IntPtr deviceHandle, byte channelCount, byte[] channels, UInt16[] rawValues, double[] realValues);

        /// <summary>
        /// Reads back a transducer database entry by index; impedance is taken by
        /// i_PCI3702_TransducerDatabaseAdd but not returned here.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_TransducerDatabaseReadTransducerInfo(
            IntPtr deviceHandle, 
            byte transducerIndex, 
            out double range, 
            out double sensitivity, 
            out double frequency,
            out double voltage,
            out byte calibrationState);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_TransducerDatabaseDelete(IntPtr deviceHandle, byte transducerIndex);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_TransducerDatabaseAdd(
            IntPtr deviceHandle, 
            byte transducerIndex, 
            double range, 
            double sensitivity, 
            double frequency,
            double voltage,
            double impedance);

        /// <summary>
        /// channels and transducerIndexes pair up by position and must both hold at least
        /// channelCount entries; autoRefreshPointer comes back as an unmanaged pointer that the
        /// caller must read through Marshal.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_InitAndStartAutoRefreshAcquisition(
            IntPtr deviceHandle,
            byte channelCount,
            byte[] channels, 
            byte[] transducerIndexes,
            out IntPtr autoRefreshPointer);

        /// <summary>
        /// channels and transducerIndexes describe one sequence of sequenceSize entries, paired by
        /// position; the trigger modes are passed as bytes.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_InitAndStartTransducerSequence(
            IntPtr deviceHandle,
            UInt16 sequenceCount,
            UInt32 sequencesBeforeInterrupt,
            byte sequenceSize,
            byte[] channels,
            byte[] transducerIndexes,
            UInt32 delayTime,
            byte softTriggerMode,
            byte extTriggerMode,
            UInt32 triggerCount);

        /// <summary>
        /// Returns Int32 rather than the Int16 used by the other acquisition imports; size
        /// describes the caller-allocated data buffer, which must be at least that large.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int32 l_PCI3702_ReadSequenceData(
            IntPtr deviceHandle,
            UInt32 size,
            UInt16[] data);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_TriggerTransducerAcquisition(IntPtr deviceHandle);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_StopTransducerAcquisition(IntPtr deviceHandle);
			
        #endregion

        #region short circuit detection logic
        /// <summary>
        /// status is written as a byte; its meaning is defined by the native library.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_TestPrimaryLine(
            IntPtr deviceHandle,
            out byte status);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_RearmPrimaryLine(
            IntPtr deviceHandle);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_CalibratePrimaryLineTest(
            IntPtr deviceHandle);

        /// <summary>
        /// enabled is a byte flag rather than a bool, so no bool marshalling is involved.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_EnableDisableShortCircuitInterrupts(
            IntPtr deviceHandle,
            byte enabled);

        #endregion
        #region digital IO logic

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Read1DigitalInput(
            IntPtr deviceHandle,
            byte channel,
            out byte value);

        /// <summary>
        /// Returns all eight inputs packed into one byte instead of one call per channel.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Read8DigitalInputs(
            IntPtr deviceHandle,
            out byte value);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Set1DigitalOutputOn(
            IntPtr deviceHandle,
            byte channel);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Set1DigitalOutputOff(
            IntPtr deviceHandle,
            byte channel);


        /// <summary>
        /// Unlike the per-channel setters, the mask byte addresses eight outputs in a single call.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Set8DigitalOutputsOn(
            IntPtr deviceHandle,
            byte mask);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Set8DigitalOutputsOff(
            IntPtr deviceHandle,
            byte mask);
			
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_SetDigitalOutputMemoryOn(
            IntPtr deviceHandle);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_SetDigitalOutputMemoryOff(
            IntPtr deviceHandle);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Get1DigitalOutputStatus(
            IntPtr deviceHandle,
            byte channel,
            out byte outputStatus);

        /// <summary>
        /// Reports all eight output states in one byte, matching the mask layout of the 8-output
        /// setters.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_Get8DigitalOutputsStatus(
            IntPtr deviceHandle,
            out byte outputStatus);

        #endregion

        #region timer logic

        /// <summary>
        /// reloadValue is 16-bit (0 to 65535), and timeBase and interruptEnabled are bytes.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_InitAndStartTimer(
            IntPtr deviceHandle,
            byte timeBase,
            UInt16 reloadValue, 
            byte interruptEnabled);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_StopTimer(
            IntPtr deviceHandle);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_TriggerTimer(
            IntPtr deviceHandle);

        /// <summary>
        /// Returns timer status, software trigger status and counter value in one call;
        /// i_PCI3702_ReadTimerValue returns only the value.
        /// </summary>
        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_ReadTimerStatus(
            IntPtr deviceHandle, 
            out byte timerStatus,
            out byte softwareTriggerStatus,
            out UInt16 timerValue);

        [DllImport("PCI3702.dll")]
        public static extern Int16 i_PCI3702_ReadTimerValue(
            IntPtr deviceHandle, 
            out UInt16 timerValue);

        #endregion




    }
}
