/*
 * Deprecated full sync message that lists known RFID tokens as longs and NFC tokens as strings,
 * with no staff details.
 */
using System.Collections.Generic;

namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    [DeprecatedSyncApi]
    public class FullSyncV1Plus7MessageDto : Plus7MessageDto
    {
        public override Plus7MessageType Opcode => Plus7MessageType.FullSyncV1;

        public IEnumerable<long> RfidIdentificationTokens { get; set; }
        public IEnumerable<string> NfcIdentificationTokens { get; set; }
    }
}
