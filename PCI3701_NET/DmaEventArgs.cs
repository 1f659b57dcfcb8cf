/*
 * Carries a DMA interrupt's overflow flag, mask and argument size.
 */
using System;

namespace PCI3701_NET
{
    public class DmaEventArgs
    {
        public Boolean fifoOverflow;
        public UInt32 interruptMask;
        public UInt32 size;

    }
}
