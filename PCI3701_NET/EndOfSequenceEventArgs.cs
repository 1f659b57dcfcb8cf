/*
 * Carries an end-of-sequence interrupt's overflow flag, mask and decoded words.
 */
using System;

namespace PCI3701_NET
{
    public class EndOfSequenceEventArgs
    {
        public Boolean fifoOverflow;
        public UInt32 interruptMask;
        public UInt32 size;
        public UInt32[] args;
    }
}
