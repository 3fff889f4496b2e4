namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// This is a synchronous contract with no cancellation token. The returned count is the number
    /// of users allowed to use the application.
    /// </summary>
    public interface IAppManagementDataAccessorBase
    {
        /// <summary>
        /// Liefert die Anzahl der Benutzer, die die Applikation benutzen dürfen.
        /// </summary>
        /// <returns>Die Anzahl der Benutzer, die die Applikation benutzen dürfen.</returns>
        int GetAmountOfUsersAllowedToUseApp();
    }
}
