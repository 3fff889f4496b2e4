using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.UserTableConfig;
using IXSALIA.TMWeb.TMWebModel.UserTableConfig.Keys;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// One table setting of a user. The value is kept as the raw text; the core turns it into the
    /// number the key stands for.
    /// </summary>
    public class UserTableConfig
    {
        public UserTableConfig()
        {
        }

        public UserTableConfig(UserTableConfigEntryDto dto)
        {
            ImportDto(dto);
        }

        public long Id { get; set; }

        public long UserId { get; set; }

        public virtual User User { get; set; }

        public TableType TableType { get; set; }

        public UserTableConfigKey Key { get; set; }

        public string Value { get; set; }

        public UserTableConfigEntryDto ToDto()
        {
            return new UserTableConfigEntryDto
            {
                UserId = UserId,
                TableType = TableType,
                Key = Key,
                RawValue = Value
            };
        }

        public void ImportDto(UserTableConfigEntryDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            UserId = dto.UserId;
            TableType = dto.TableType;
            Key = dto.Key;
            Value = dto.RawValue;
        }
    }
}
