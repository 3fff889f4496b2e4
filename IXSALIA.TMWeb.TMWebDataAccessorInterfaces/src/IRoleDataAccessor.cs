using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Interface, das Methoden zur Verwaltung von Rolleneinstellungen anbietet.
    /// </summary>
    public interface IRoleDataAccessor : IDisposable
    {
        #region Role

        /// <summary>
        /// Liefert alle Rollen, die dem angegebenen Benutzer zugeordnet sind.
        /// </summary>
        /// <param name="userId">Die Id des Benutzers, dessen Rollen geliefert werden sollen.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Liste aller Rollendatensätze, die dem angegebenen Benutzer zugeordnet sind.</returns>
        Task<IList<RoleDto>> GetRolesOfUserAsync(long userId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert alle bekannten Rollen.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Liste der Rollen.</returns>
        Task<IList<RoleDto>> GetAllRolesAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Rollen zu den angegebenen Ids.
        /// </summary>
        /// <param name="roleIds">Die Ids zu Rollen, deren Daten geliefert werden sollen.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Liste aller Rollendatensätze zu den angegebenen Ids.</returns>
        Task<IEnumerable<RoleDto>> GetRolesAsync(IEnumerable<long> roleIds, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die Rolle mit der angegebenen Id.
        /// </summary>
        /// <param name="roleId">Die Id zu Rolle, deren Daten geliefert werden sollen.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Rolle.</returns>
        Task<RoleDto> GetRoleByIdAsync(long roleId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert den Datensatz zu Rolle zum angegebenen Namen.
        /// </summary>
        /// <param name="roleName">Der Name der Rolle.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Datensatz zur Rolle.</returns>
        Task<RoleDto> GetRoleByNameAsync(string roleName, CancellationToken cancellationToken = default);

        /// <summary>
        /// Erstellt die angegebene neue Rolle.
        /// </summary>
        /// <param name="roleToCreate">Die Rolle.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Datensatz der angelegten Rolle.</returns>
        Task<RoleDto> CreateRoleAsync(RoleDto roleToCreate, CancellationToken cancellationToken = default);

        /// <summary>
        /// Editiert den angegebenen Datensatz einer bestehenden Rolle.
        /// </summary>
        /// <param name="roleDto">Der Datensatz der Rolle.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Datensatz der editierten Rolle.</returns>
        Task<RoleDto> EditRoleAsync(RoleDto roleDto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Löscht den angegebenen Datensatz der Rolle.
        /// </summary>
        /// <param name="roleDto">Der Datensatz der Rolle.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Datensatz der gelöschten Rolle.</returns>
        Task<RoleDto> DeleteRoleAsync(RoleDto roleDto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Löscht die angegebene Rolle.
        /// </summary>
        /// <param name="roleId">Die Id zum Datensatz der Rolle.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Datensatz der gelöschten Rolle.</returns>
        Task<RoleDto> DeleteRoleAsync(long roleId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die standardmäßige Rolle für Mitarbeiter.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die standardmäßige Rolle für Mitarbeiter.</returns>
        Task<RoleDto> GetDefaultRoleForStaffAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Setzt die standardmäßige Rolle für Mitarbeiter.
        /// </summary>
        /// <param name="roleId">Die Rolle. Ist der Wert <c>null</c>, wird das Setting entfernt.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die standardmäßige Rolle für Mitarbeiter.</returns>
        Task<RoleDto> SetDefaultRoleForStaffAsync(long? roleId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Prüft, ob ein Benutzer die vordefinierte Verwaltungsrolle zugewiesen hat.
        /// </summary>
        /// <param name="userId">Die Id des Benutzers.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns><c>true</c>, wenn der Benutzer die Verwaltungsrolle besitzt, sonst <c>false</c>.</returns>
        Task<bool> HasUserAdministratorRoleAssignedAsync(long userId, CancellationToken cancellationToken = default);

        #endregion

        #region AccessRightVisibility

        /// <summary>
        /// Setzt die Zugriffsrechte für den Benutzer.
        /// </summary>
        /// <param name="userId">Die Id des Benutzers.</param>
        /// <param name="roleAssignments">Die Zuweisungen der Rollen mit den mit den Zugriffsrechten.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Den Benutzer mit den aktuellen Rollen und dessen Zugriffsrechten.</returns>
        Task<UserWithRolesAndStaffId> AssignRolesWithAccessRightsToUserAsync(
            long userId,
            IEnumerable<SetRoleAssignmentDto> roleAssignments,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die zugeordneten Benutzer mit deren Zugriffsrechten zu einer Rolle.
        /// </summary>
        /// <param name="roleId">Die Id der Rolle, deren zugeordnete Benutzer mit deren speziellen Zugriffsrechte zurückgeliefert werden sollen.</param>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die Benutzer mit deren Zugriffsrechten zu einer Rolle.</returns>
        Task<IEnumerable<UserWithAccessRightsOfRoleAssignmentDto>> GetAssignedUsersOfRoleWithAccessRightsAsync(
            long roleId,
            CancellationToken cancellationToken = default);
        #endregion

        #region PredefinedRoles

        /// <summary>
        /// Liefert die vordefinierte Verwaltungsrolle.
        /// </summary>
        /// <param name="cancellationToken">Das Cancellation Token.</param>
        /// <returns>Die vordefinierte Verwaltungsrolle.</returns>
        Task<RoleDto> GetPredefinedAdministrativeRoleAsync(CancellationToken cancellationToken = default);
        #endregion
    }
}
