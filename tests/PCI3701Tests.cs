/*
 * Checks the calls that only the PCI3701 library has: two calibration series with their step,
 * status and break rules, and the board information and load-logic calls. Every call returns zero
 * on success, and a call out of sequence, such as a step after a break, returns nonzero.
 */
using System;
using System.Runtime.InteropServices;
using PCI3701_NET;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The calls that only PCI3701_NET offers, on the board stand-in.
    /// </summary>
    public class PCI3701Tests
    {
        [Fact]
        public void BothCalibrationSeriesWalkTheirStepsUntilBreak()
        {
            PCI3701 board = PCI3701.OpenBoard(0);
            IntPtr readings;
            uint status;
            var values = new uint[2];

            Assert.Equal(0, board.StartCalibration(0, 1, 2, 0.5, out readings));
            // The out pointer refers to two 16-bit readings, 2 · 4096 and 3 · 4096. These follow
            // the same (c + 1) · 4096 pattern the channel reads show, here for c = 1 and 2.
            Assert.Equal(new[] { 2 * 4096, 3 * 4096 }, new[] { (int)(ushort)Marshal.ReadInt16(readings, 0), (ushort)Marshal.ReadInt16(readings, 2) });
            Assert.Equal(0, board.NextCalibrationStep());
            Assert.Equal(0, board.CalibrationGetCurrentStatus(out status, values));
            // One step has been taken, so the status is 1. After BreakCalibration no further step
            // is accepted.
            Assert.Equal(1u, status);
            Assert.Equal(0, board.BreakCalibration());
            Assert.NotEqual(0, board.NextCalibrationStep());

            // The second series reports its readings through values: after one step, 5 · 4096 and
            // 6 · 4096.
            Assert.Equal(0, board.CalibrationStart(0, 4, 5, 200, 0.5, 0));
            Assert.Equal(0, board.CalibrationNextStep());
            Assert.Equal(0, board.CalibrationGetCurrentStatus(out status, values));
            Assert.Equal(new uint[] { 1, 5 * 4096, 6 * 4096 }, new[] { status, values[0], values[1] });
            Assert.Equal(0, board.CalibrationBreak());
            // Breaking twice fails the second time, and a start from 8 is refused.
            Assert.NotEqual(0, board.CalibrationBreak());
            Assert.NotEqual(0, board.CalibrationStart(0, 8, 5, 200, 0.5, 0));
        }

        [Fact]
        public void BoardTestsReportTheBoardAndLoadLogicKeepsItsWord()
        {
            PCI3701 board = PCI3701.OpenBoard(0);
            sbyte revision;
            uint serialNumber, version, data;
            byte status;
            Assert.Equal(0, board.GetBoardHardwareRevision(out revision));
            Assert.Equal(0, board.GetBoardSerialNumber(out serialNumber));
            Assert.Equal(0, board.GetFirmwareVersion(out version));
            Assert.Equal(0, board.SetConvertTimeDivisionFactor(4));

            // A word written after LoadLogicCommand(1) reads back unchanged, and the status then
            // reads 1.
            Assert.Equal(0, board.LoadLogicCommand(1));
            Assert.Equal(0, board.LoadLogicWrite(0x12345678));
            Assert.Equal(0, board.LoadLogicRead(out data));
            Assert.Equal(0x12345678u, data);
            Assert.Equal(0, board.GetLoadLogicStatus(out status));
            Assert.Equal(1, status);
        }
    }
}
