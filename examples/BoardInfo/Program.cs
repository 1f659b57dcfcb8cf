/*
 * Opens PCI3701 board 0 and lists every transducer type in the board's own database, naming each
 * one from the index:name file given as the first argument. It then reads each transducer channel
 * once. Each board call returns zero on success. The first nonzero status prints the board's last
 * error and ends with exit code 1. Channels are read only after the type list, because every
 * channel is set up with the first listed type.
 */
using System;
using PCI3701_NET;
using TransducerDatabase;

namespace BoardInfo
{
    /// <summary>
    /// Example: lists the transducer types of PCI3701 board 0, named from an "index:name" file,
    /// then reads every channel. Usage: BoardInfo path/to/LVDT.dat
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // A null board means board 0 could not be opened, and nothing else is tried.
            PCI3701 board = PCI3701.OpenBoard(0);
            if (board == null)
                return 1;

            // The file path is args[0], so running without an argument fails here.
            FileDatabase names = new FileDatabase(args[0]);
            // Sized for 255 entries, the most a byte count can report, and that capacity is passed
            // to the board as the buffer limit.
            byte[] indexes = new byte[255];
            byte count = 0;
            byte channelCount = 0;
            // The || stops at the first failing call, so GetLastError describes that call.
            if (board.GetAvailableTransducerTypes(indexes, 255, out count) != 0 || board.GetNumberOfTransducerChannels(out channelCount) != 0)
            {
                Console.WriteLine(board.GetLastError());
                return 1;
            }

            BoardDatabaseRecord[] records = new BoardDatabaseRecord[count];
            for (int i = 0; i < count; ++i)
            {
                double range, sensitivity, frequency, voltage;
                byte calibrationState;
                if (board.TransducerDatabaseReadTransducerInfo(indexes[i], out range, out sensitivity, out frequency, out voltage, out calibrationState) != 0)
                {
                    Console.WriteLine(board.GetLastError());
                    return 1;
                }
                records[i] = new BoardDatabaseRecord(indexes[i], range, sensitivity, frequency, voltage, calibrationState);
                Console.WriteLine("Type {0}:{1}  range {2} mm, sensitivity {3}, frequency {4} Hz, voltage {5} V, calibration state {6}",
                    records[i].Index, names.GetTransducerNameByIndex(records[i].Index), records[i].Range, records[i].Sensitivity,
                    records[i].Frequency, records[i].Voltage, records[i].CalibrationState);
            }

            // The count > 0 test skips the loop when the board lists no types, since each channel
            // is initialised with the index and frequency of records[0].
            for (byte channel = 0; count > 0 && channel < channelCount; ++channel)
            {
                ushort rawValue;
                double value;
                // Init, read and convert must run in this order for each channel, so the raw word
                // is turned into millimetres with the type the channel was just given.
                if (board.Init1TransducerChannel(channel, records[0].Index, records[0].Frequency) != 0
                    || board.Read1TransducerChannel(channel, out rawValue) != 0
                    || board.Convert1RawToMetricValue(channel, rawValue, out value) != 0)
                {
                    Console.WriteLine(board.GetLastError());
                    return 1;
                }
                Console.WriteLine("Channel {0}: {1:F3} mm", channel, value);
            }
            return 0;
        }
    }
}
