/*
 * Takes no arguments and hands just the Plus6SyncNoServiceIsConnectedException tag to the base
 * constructor.
 */
namespace IXSALIA.TMWeb.TMWebException.Plus6
{
    public class Plus6SyncNoServiceIsConnectedException : TMWebBaseException
    {
        public Plus6SyncNoServiceIsConnectedException()
            : base(ExceptionType.Plus6SyncNoServiceIsConnectedException)
        { }
    }
}
