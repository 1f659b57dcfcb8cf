/*
 * Holds one board entry as six values fixed at construction and exposed through read-only
 * properties, so a record never changes after it is built.
 */
using System;

namespace TransducerDatabase
{
    public class BoardDatabaseRecord
    {
        private byte index;
        private double range;
        private double sensitivity;
        private double frequency;
        private double voltage;
        private byte calibrationState;

        /// <summary>
        /// Values are stored exactly as passed, with no range or sign checks, so any validation has
        /// to happen before this constructor is called.
        /// </summary>
        public BoardDatabaseRecord(byte index, double range, double sensitivity, double frequency, double voltage, byte calibrationState)
        {
            this.index = index;
            this.range = range;
            this.sensitivity = sensitivity;
            this.frequency = frequency;
            this.voltage = voltage;
            this.calibrationState = calibrationState;
        }

        /// <summary>
        /// There are no setters, so to change any value a caller must build a new record.
        /// </summary>
        public byte Index { get { return index; } }
        public double Range { get { return range; } }
        public double Sensitivity { get { return sensitivity; } }
        public double Frequency { get { return frequency; } }
        public double Voltage { get { return voltage; } }
        public byte CalibrationState { get { return calibrationState; } }
    }
}
