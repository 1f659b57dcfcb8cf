/*
 * Carries overflow flag, interrupt mask, size and an argument array.
 */
namespace PCI3702_NET
{
    public class EndOfSequenceEventArgs
    {
        public bool fifoOverflow;
        public uint interruptMask;
        public uint size;
        public uint[] args;
    }
}
