/*
 * Creates and maintains the predefined administrative user account. Creation builds a user record
 * with a freshly hashed password and a new security stamp, and stores it through the user core. It
 * then gives the user the predefined administrative role with access to all staff. A password
 * change loads that same user through the data accessor, replaces its hash, saves it, and
 * reapplies the role assignment. In both paths the role assignment runs only after the user has
 * been saved, because it needs the stored user's Id.
 */
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.User.Role;
using IXSALIA.TMWeb.TMWebModel.User.Role.Assignment;

namespace IXSALIA.TMWeb.TMWebCore;

public class PredefinedUserCore : IPredefinedUserCore
{
  private readonly IUserCore userCore;
  private readonly IUserDataAccessor userDataAccessor;
  private readonly IRoleDataAccessor roleDataAccessor;

  public PredefinedUserCore(
    IUserCore userCore,
    IUserDataAccessor userDataAccessor,
    IRoleDataAccessor roleDataAccessor)
  {
    this.userCore = userCore;
    this.userDataAccessor = userDataAccessor;
    this.roleDataAccessor = roleDataAccessor;
  }

  public Task<DetailedUserDto> GetPredefinedAdministrativeUserAsync(System.Threading.CancellationToken cancellationToken = default)
    => userDataAccessor.GetPredefinedAdministrativeUserAsync(cancellationToken);

  public async Task<DetailedUserDto> CreatePredefinedAdministrativeUserAsync(
    string userName,
    string password,
    System.Threading.CancellationToken cancellationToken = default)
  {
    // The Id used for the role assignment is taken from the DTO returned here, not from the one
    // built inline.
    DetailedUserDto dto = 
      await userCore.CreateUserAsync(
        new DetailedUserDto
        {
          PasswordHash = HashPassword(password),
          LockoutEnabled = true,
          SecurityStamp = Guid.NewGuid().ToString(),
          IsPredefined = true,
          IsLdapUser = false,
          EmailAddressSourceType = UserEmailAddressSourceType.EmailAddressOfUser,
          UserName = userName
        }, cancellationToken);

    await AssignPredefinedAdminRoleToUserAsync(
      dto.Id,
      cancellationToken);

    return dto;
  }

  public async Task ChangePredefinedAdministrativeUserPasswordAsync(
    string password,
    System.Threading.CancellationToken cancellationToken = default)
  {
    var dto =
      await userDataAccessor.GetPredefinedAdministrativeUserAsync(cancellationToken);

    // Only the hash is replaced; every other field is written back exactly as it was loaded.
    dto.PasswordHash = HashPassword(password);

    await userCore.EditUserAsync(dto, cancellationToken);

    // Each password change re-grants the administrative role, with all-staff access, to this user.
    await AssignPredefinedAdminRoleToUserAsync(
      dto.Id,
      cancellationToken);
  }

  private static string HashPassword(string password)
  {
    if (password == null)
    {
      throw new ArgumentNullException(paramName: nameof(password));
    }

    byte[] salt;
    byte[] derivedKey;

    // This constructor generates a random 16-byte salt and derives the key with 1000 iterations;
    // disposing it afterwards releases the underlying HMAC.
    using (var bytes = new Rfc2898DeriveBytes(password, 16, 1000))
    {
      salt = bytes.Salt;
      derivedKey = bytes.GetBytes(32);
    }

    // The layout is 1 + 16 + 32 = 49 bytes: byte 0 stays zero, the salt fills bytes 1–16 and the
    // derived key fills bytes 17–48, so the Base64 result is 68 characters.
    var dst = new byte[49];
    Buffer.BlockCopy(salt, 0, dst, 1, 16);
    Buffer.BlockCopy(derivedKey, 0, dst, 17, 32);

    return Convert.ToBase64String(dst);
  }
    
  private async Task AssignPredefinedAdminRoleToUserAsync(
    long userId,
    System.Threading.CancellationToken cancellationToken = default)
  {
    RoleDto role =
      await roleDataAccessor.GetPredefinedAdministrativeRoleAsync(cancellationToken);

    // A single assignment, covering all staff, is sent for the predefined administrative role.
    var assignment = new SetRoleAssignmentDto
    {
      RoleId = role.Id,
      StaffAccessRight = new StaffAccessRightDto
      {
        Type = StaffAccessRightType.AllStaff
      }
    };

    await roleDataAccessor.AssignRolesWithAccessRightsToUserAsync(
      userId,
      new[] { assignment },
      cancellationToken);
  }
}
