/*
 * Holds one per-user table configuration setting, identified by user, table type and key, with a
 * raw string value and an integer value. Equality and hashing use UserId, TableType, Key and
 * RawValue, so entries can be compared or kept in hashed collections.
 */
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.UserTableConfig.Keys;
using System;

namespace IXSALIA.TMWeb.TMWebModel.UserTableConfig
{
	public class UserTableConfigEntryDto : IEquatable<UserTableConfigEntryDto>
	{
		public UserTableConfigEntryDto()
		{

		}

		/// <summary>
		/// Copies all five properties from the given entry; a null argument throws when UserId is
		/// read.
		/// </summary>
		public UserTableConfigEntryDto(UserTableConfigEntryDto dto)
		{
			UserId = dto.UserId;
			TableType = dto.TableType;
			Key = dto.Key;
			Value = dto.Value;
			RawValue = dto.RawValue;
		}

		public long UserId { get; set; }
		public TableType TableType { get; set; }
		public UserTableConfigKey Key { get; set; }
		public string RawValue { get; set; }

		/// <summary>
		/// Not part of Equals or GetHashCode, so entries differing only here compare equal.
		/// </summary>
		public int Value { get; set; }

		#region Equality 

		public bool Equals(UserTableConfigEntryDto other)
		{
			if (other == null)
			{
				return false;
			}

			return UserId == other.UserId && TableType == other.TableType && Key == other.Key && RawValue == other.RawValue;
		}

		public override bool Equals(object obj)
		{
			UserTableConfigEntryDto other = obj as UserTableConfigEntryDto;
			if (other == null)
			{
				return false;
			}

			return this.Equals(other);
		}

		public override int GetHashCode()
		{
			int hashcode = 17;

			// Unchecked lets the sums wrap on overflow instead of throwing.
			unchecked
			{
				hashcode = hashcode + (11 * UserId.GetHashCode());
				hashcode = hashcode + (11 * TableType.GetHashCode());
				hashcode = hashcode + (11 * Key.GetHashCode());
				hashcode = hashcode + (11 * (RawValue == null ? 0 : StringComparer.Ordinal.GetHashCode(RawValue)));
			}

			return hashcode;
		}

		#endregion
	}
}
