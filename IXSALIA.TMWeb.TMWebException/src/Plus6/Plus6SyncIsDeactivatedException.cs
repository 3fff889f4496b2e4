/*
 * Takes no arguments and passes on only the Plus6SyncIsDeactivatedException tag, without a message
 * or parameters.
 */
namespace IXSALIA.TMWeb.TMWebException.Plus6
{
    public class Plus6SyncIsDeactivatedException : TMWebBaseException
    {
        public Plus6SyncIsDeactivatedException()
            : base(ExceptionType.Plus6SyncIsDeactivatedException)
        { }
    }
}
