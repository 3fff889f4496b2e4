/*
 * Connection states Connected and Disconnected, numbered from one, with no zero member.
 */
namespace IXSALIA.Plus7.Model.Message.ToTerminal {
    public enum CalvemexWebConnectionStateType {
        Connected = 1,
        Disconnected = 2
    }
}
