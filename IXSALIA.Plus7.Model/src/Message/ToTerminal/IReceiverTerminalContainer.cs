/*
 * Lets an object expose a settable id for its receiving managed terminal.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal
{
    public interface IReceiverTerminalContainer
    {
        long ReceiverManagedTerminalId { get; set; }
    }
}
