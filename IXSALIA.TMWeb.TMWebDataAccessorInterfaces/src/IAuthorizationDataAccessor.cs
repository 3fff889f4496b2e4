using System;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface, das Methoden zur Authentifizierung anbietet.
    /// </summary>
    public interface IAuthorizationDataAccessor : IDisposable
    {
        /// <summary>
        /// Erstellt ein Cookie für die "Angemeldet-Bleiben-Funktion am Client.
        /// </summary>
        /// <param name="userId">Die Id des Benutzers des Cookies.</param>
        /// <param name="validUntilDate">Das Datum, an dem der Eintrag mit dem Cookie ungültig wird.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Den Token des Cookie.</returns>
        Task<string> CreateRememberMeCookieForUserAsync(long userId, DateTime validUntilDate, CancellationToken cancellationToken = default);
    }
}
