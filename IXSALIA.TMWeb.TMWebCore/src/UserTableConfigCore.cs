/*
 * Converts per-user table settings between the integer Value that callers use and the string
 * RawValue passed to the data accessor. Reads take entries from the accessor and fill Value by
 * parsing RawValue: as an enum member name when the key maps to an enum type and the name is
 * defined, otherwise as an integer. Writes build RawValue from Value the same way, store it, and
 * restore the caller's integer on the returned entry. A single-entry read that fails because the
 * user is not found first stores a default entry, then reads again.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.UserTableConfig;
using IXSALIA.TMWeb.TMWebModel.Calculation;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.UserTableConfig;
using IXSALIA.TMWeb.TMWebModel.UserTableConfig.Keys;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore
{
    public class UserTableConfigCore : IUserTableConfigCore
    {
        private readonly IUserTableConfigDataAccessor userTableConfigDataAccessor;

        public UserTableConfigCore(IUserTableConfigDataAccessor userTableConfigDataAccessor)
        {
            this.userTableConfigDataAccessor = userTableConfigDataAccessor;
        }
        public async Task<IEnumerable<UserTableConfigEntryDto>> GetConfigsAsync(long userId, TableType tableType, CancellationToken cancellationToken = default)
        {
            IList<UserTableConfigEntryDto> entries = await userTableConfigDataAccessor.GetConfigsAsync(userId, tableType, cancellationToken);

            // Parsing happens in place on the returned list, so each entry's Value is set before
            // the list is returned.
            AdjustUserTableConfigEntriesFromDatabase(entries);

            return entries;
        }
        public async Task<UserTableConfigEntryDto> GetConfigAsync(long userId, TableType tableType, UserTableConfigKey key, CancellationToken cancellationToken = default)
        {
            UserTableConfigEntryDto entry;
            try
            {
                entry = await userTableConfigDataAccessor.GetConfigAsync(userId, tableType, key, cancellationToken);
            }
            catch (CouldNotGetUserTableConfigEntryException ex)
            {
                // Only a not-found user as the inner cause leads to a default entry; every other
                // failure reaches the rethrow below.
                if (ex.InnerTMWebException != null && ex.InnerTMWebException.ExceptionType == TMWebException.ExceptionType.UserNotFoundException)
                {
                    // initialize default config entry
                    UserTableConfigEntryDto config = new UserTableConfigEntryDto()
                    {
                        UserId = userId,
                        TableType = tableType,
                        Key = key,
                        Value = GetDefaultValueOfKey(key)
                    };

                    // The edit result is discarded because the entry is reread, so the caller gets
                    // it back through the same parsing path as any other read.
                    _ = await EditConfigAsync(config, cancellationToken);

                    // after editing, load config again from database
                    return await GetConfigAsync(userId, tableType, key, cancellationToken);
                }

                throw;
            }

            // Value is filled only on the success path; the default path returns the recursive
            // call's already adjusted entry.
            AdjustUserTableConfigEntryFromDatabase(entry);

            return entry;
        }
        public async Task<UserTableConfigEntryDto> EditConfigAsync(UserTableConfigEntryDto entry, CancellationToken cancellationToken = default)
        {
            // The caller's entry is not modified; the new entry carries the computed RawValue to
            // the accessor.
            UserTableConfigEntryDto modifiedEntry = new UserTableConfigEntryDto(entry)
            {
                RawValue = GetRawValueFromKeyValue(entry.Key, entry.Value)
            };

            UserTableConfigEntryDto updatedEntry = await userTableConfigDataAccessor.EditConfigAsync(modifiedEntry, cancellationToken);
            // Value comes from the caller instead of being parsed from the stored RawValue.
            updatedEntry.Value = entry.Value;

            return updatedEntry;
        }

        private static void AdjustUserTableConfigEntriesFromDatabase(IEnumerable<UserTableConfigEntryDto> entries)
        {
            foreach (UserTableConfigEntryDto entry in entries)
            {
                Type valueType = GetValueTypeOfKey(entry.Key);

                // With a string argument, Enum.IsDefined matches member names; Boolean is not an
                // enum, so ExecutedWorkTaskCountSpecificDays always goes to int.Parse, e.g. "0"
                // gives 0.
                if (valueType.IsEnum && Enum.IsDefined(valueType, entry.RawValue))
                {
                    entry.Value = (int)Enum.Parse(valueType, entry.RawValue);
                }
                else
                {
                    // A raw value that is neither a defined member name nor an integer makes
                    // int.Parse throw FormatException, which fails the whole list.
                    entry.Value = int.Parse(entry.RawValue);
                }
            }
        }
        private static void AdjustUserTableConfigEntryFromDatabase(UserTableConfigEntryDto entry)
        {
            // A one-element array lets the single-entry read reuse the list logic.
            AdjustUserTableConfigEntriesFromDatabase(new UserTableConfigEntryDto[]
            {
                entry
            });
        }

        private static string GetRawValueFromKeyValue(UserTableConfigKey key, int value)
        {
            Type valueType = GetValueTypeOfKey(key);

            // An integer that is not a defined member is stored as its decimal text, e.g. 7
            // becomes "7", which the read path turns back into 7 through int.Parse.
            if (valueType.IsEnum && Enum.IsDefined(valueType, value))
            {
                return Enum.GetName(valueType, value);
            }
            else
            {
                return value.ToString();
            }
        }
        /// <summary>
        /// A key outside this switch throws NotSupportedException on both read and write, so a list
        /// read fails if any returned entry has such a key.
        /// </summary>
        private static Type GetValueTypeOfKey(UserTableConfigKey key)
        {
            switch (key)
            {
                case UserTableConfigKey.MonthSelection:
                    return typeof(MonthType);
                case UserTableConfigKey.ExecutedWorkTaskCountSpecificDays:
                    return typeof(Boolean);
                case UserTableConfigKey.AbsenceEvaluationViewType:
                    return typeof(AbsenceEvaluationViewTypeType);
                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// These defaults are used only when GetConfigAsync finds no user; for enum-typed keys,
        /// GetRawValueFromKeyValue decides whether they are stored as member names.
        /// </summary>
        private static int GetDefaultValueOfKey(UserTableConfigKey key)
        {
            switch (key)
            {
                case UserTableConfigKey.MonthSelection:
                    return 2;
                case UserTableConfigKey.AbsenceEvaluationViewType:
                    return 1;
                case UserTableConfigKey.ExecutedWorkTaskCountSpecificDays:
                    return 0;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
