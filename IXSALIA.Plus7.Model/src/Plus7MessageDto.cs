/*
 * Base class for all messages: it holds a transaction id plus an abstract Opcode that each
 * subclass fixes.
 */
using System;

namespace IXSALIA.Plus7.Model
{
    [Serializable]
    public abstract class Plus7MessageDto
    {
        public int TransactionId { get; set; }

        public abstract Plus7MessageType Opcode { get; }
    }
}
