using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using JetBrains.Annotations;

namespace IXSALIA.TMWeb.TMWebCore;

/// <summary>
///     Kern-Implementation für Abrufe im Zusammenhang mit Benutzereinstellungen
/// </summary>
[PublicAPI]
public class UserConfigCore : IUserConfigCore
{
    /// <summary>
    ///     Konstruktor von UserConfigCore
    /// </summary>
    /// <param name="userConfigDataAccessor">Datenhaltungskomponente für Benutzereinstellungen</param>
    public UserConfigCore(IUserConfigDataAccessor userConfigDataAccessor)
    {
        this.userConfigDataAccessor = userConfigDataAccessor;
    }

    /// <summary>
    ///     Ruft ein <see cref="string" /> für die Benutzer-Config <paramref name="key" /> des Benutzers mit der
    ///     <paramref name="userId" />
    ///     ab.
    /// </summary>
    /// <param name="userId">Die ID des Benutzers.</param>
    /// <param name="key">Der Schlüssel der Benutzer-Config.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>Die Config, die aktuell für den angegebenen Schlüssel und den angegebenen Benutzer gültig ist, oder <c>null</c>.</returns>
    public Task<string> GetUserConfigValueAsync(long userId, string key,
                                                CancellationToken cancellationToken = default)
    {
        // The key is checked before the accessor is called, so a null key fails here rather than
        // in the data layer.
        CheckUtils.EnsureNotNull(key);

        return userConfigDataAccessor.GetUserConfigValueAsync(userId, key, cancellationToken);
    }

    /// <summary>
    ///     Editiert eine Benutzer-Config in der Datenbank.
    /// </summary>
    /// <param name="userId">Die ID des Zugehörigen Benutzers.</param>
    /// <param name="key">ID der zu aktualisierenden Einstellung.</param>
    /// <param name="value">Der neue Wert für die ausgewählte Eigenschaft.</param>
    /// <param name="cancellationToken">Löschung des Requests</param>
    /// <returns>Einstellung als Zeichenkette.</returns>
    public Task<string> EditUserConfigValueAsync(long userId, string key, string value,
                                                 CancellationToken cancellationToken = default)
    {
        // Both the key and the value must be non-null. Clearing a setting by passing a null value
        // is rejected at this point.
        CheckUtils.EnsureNotNull(key, value);

        return userConfigDataAccessor.EditUserConfigValueAsync(userId, key, value, cancellationToken);
    }

    #region Fields

    private readonly IUserConfigDataAccessor userConfigDataAccessor;

    #endregion
}
