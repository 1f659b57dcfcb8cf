/*
 * Timer event data: only FIFO overflow flag and interrupt mask.
 */
namespace PCI3702_NET
{
    public class TimerEventArgs
    {
        public bool fifoOverflow;
        public uint interruptMask;
    }
}
