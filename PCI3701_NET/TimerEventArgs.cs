/*
 * Carries a timer interrupt's overflow flag and interrupt mask.
 */
using System;

namespace PCI3701_NET
{
    public class TimerEventArgs
    {
        public Boolean fifoOverflow;
        public UInt32 interruptMask;
    }
}
