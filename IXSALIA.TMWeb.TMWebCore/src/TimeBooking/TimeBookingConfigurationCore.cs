/*
 * Translates between the stored map of booking types to allowed flags and a configuration DTO made
 * of entry types, each of which stands for one or two booking types through a fixed mapping. Reads
 * convert the stored map into one entry per entry type. Writes validate the DTO, expand its
 * entries into booking-type flags, store them, and convert whatever the accessor returns back into
 * a DTO. A flat list of all booking types with their activation state is also derived from the
 * current configuration. Every conversion indexes the mapping by entry type, so the mapping and
 * the entry-type enum have to stay in step.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeBooking;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebException.TimeBookingConfiguration;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.TimeBooking.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TimeBooking
{
    public class TimeBookingConfigurationCore : ITimeBookingConfigurationCore
    {
        #region Fields

        private readonly ITimeBookingConfigurationDataAccessor timeBookingConfigurationDataAccessor;

        #endregion Fields

        #region Constructors

        public TimeBookingConfigurationCore(ITimeBookingConfigurationDataAccessor bookingTypeConfigurationDataAccessor)
        {
            this.timeBookingConfigurationDataAccessor = bookingTypeConfigurationDataAccessor;
        }

        #endregion Constructors

        #region Methods

        public async Task<TimeBookingConfigurationDto> GetTimeBookingConfigurationAsync(CancellationToken cancellationToken = default)
        {
            var allowedTimeBookingTypesDictionary = await timeBookingConfigurationDataAccessor.GetAllowedTimeBookingTypesAsync(cancellationToken);

            return ConvertFromAllowedTimeBookingTypesDictionary(allowedTimeBookingTypesDictionary);
        }

        /// <summary>
        /// Validation runs before any conversion, so an invalid configuration never reaches the
        /// accessor. The returned DTO is built from the accessor's result rather than from the
        /// input.
        /// </summary>
        public async Task<TimeBookingConfigurationDto> SetTimeBookingConfigurationAsync(TimeBookingConfigurationDto timeBookingConfiguration, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(timeBookingConfiguration);

            ValidateTimeBookingConfiguration(timeBookingConfiguration);

            var allowedTimeBookingTypesDictionary = ConvertToAllowedTimeBookingTypesDictionary(timeBookingConfiguration);

            var storedAllowedTimeBookingTypesDictionary = await timeBookingConfigurationDataAccessor.SetAllowedTimeBookingTypesAsync(allowedTimeBookingTypesDictionary, cancellationToken);

            return ConvertFromAllowedTimeBookingTypesDictionary(storedAllowedTimeBookingTypesDictionary);
        }

        /// <summary>
        /// Activated booking types come first, followed by every remaining value of the BookingType
        /// enum marked as not activated. Distinct and Except keep each enum value to a single
        /// appearance. A booking type that no entry maps to always ends up in the non-activated
        /// part.
        /// </summary>
        public async Task<IEnumerable<BookingTypeWithActivationDto>> GetActivatedBookingTypesAsync(CancellationToken cancellationToken = default)
        {
            var configurationEntryTypeMappingDictionary = GetConfigurationEntryTypeMappingDictionary();
            var timeBookingTypeConfiguration = await GetTimeBookingConfigurationAsync(cancellationToken);

            var result = new List<BookingTypeWithActivationDto>();

            // The mapping dictionary has a key for every entry type; an unknown
            // EntryType throws KeyNotFoundException here.
            var activatedBookingTypes = timeBookingTypeConfiguration.Entries.Where(entry => entry.IsActivated).SelectMany(entry => configurationEntryTypeMappingDictionary[entry.EntryType]).Distinct().ToList();
            result.AddRange(activatedBookingTypes.Select(bookingType => new BookingTypeWithActivationDto { BookingType = bookingType, IsActivated = true }).ToList());

            var allBookingTypes = EnumUtils.GetValues<BookingType>();
            var nonActivatedBookingTypes = allBookingTypes.Except(activatedBookingTypes);
            result.AddRange(nonActivatedBookingTypes.Select(bookingType => new BookingTypeWithActivationDto { BookingType = bookingType, IsActivated = false }).ToList());

            return result;
        }

        /// <summary>
        /// Rejects a configuration that lists an entry type more than once, or that activates both
        /// FromOpenReporting and FromTroublePlus6. Entry types left out of the list are not an
        /// error here.
        /// </summary>
        private static void ValidateTimeBookingConfiguration(TimeBookingConfigurationDto timeBookingConfiguration)
        {
            CheckUtils.EnsureNotNull(timeBookingConfiguration);

            if (timeBookingConfiguration.Entries.Select(entry => entry.EntryType).AnyDuplicate())
            {
                throw new TimeBookingConfigurationIsInvalidException();
            }

            // Each check needs only one matching activated entry; a deactivated entry of either
            // type never triggers the conflict.
            var fromOpenReportingActivated = timeBookingConfiguration.Entries.Any(entry => entry.EntryType == TimeBookingConfigurationEntryType.FromOpenReporting && entry.IsActivated);
            var fromTroublePlus6Activated = timeBookingConfiguration.Entries.Any(entry => entry.EntryType == TimeBookingConfigurationEntryType.FromTroublePlus6 && entry.IsActivated);
            if (fromOpenReportingActivated && fromTroublePlus6Activated)
            {
                throw new TimeBookingConfigurationIsInvalidException();
            }
        }

        /// <summary>
        /// ComeAndGo and FromOpenReporting cover two booking types; the others cover one each. A new entry type
        /// needs a key here, or the lookups that index this map will throw.
        /// </summary>
        private IDictionary<TimeBookingConfigurationEntryType, IEnumerable<BookingType>> GetConfigurationEntryTypeMappingDictionary()
        {
            // A new dictionary is built on each call, so no caller shares a map instance with
            // another.
            return new Dictionary<TimeBookingConfigurationEntryType, IEnumerable<BookingType>>
                    {
                        { TimeBookingConfigurationEntryType.ComeAndGo, new[] { BookingType.Come, BookingType.Go }},
                        { TimeBookingConfigurationEntryType.CommonWorkBooking, BookingType.CommonWorkBooking.ToEnumerable()},
                        { TimeBookingConfigurationEntryType.OfficialAbsence, BookingType.OfficialAbsence.ToEnumerable()},
                        { TimeBookingConfigurationEntryType.FromOpenReporting, new[] { BookingType.OpenReporting, BookingType.ObjectOpenReporting }},
                        { TimeBookingConfigurationEntryType.FromTroublePlus6, BookingType.TroublePlus6.ToEnumerable()},
                        { TimeBookingConfigurationEntryType.FromValidChangePlus6, BookingType.ValidChangePlus6.ToEnumerable()}
                    };
        }

        private TimeBookingConfigurationDto ConvertFromAllowedTimeBookingTypesDictionary(IDictionary<BookingType, bool> allowedTimeBookingTypes)
        {
            CheckUtils.EnsureNotNull(allowedTimeBookingTypes);

            var configurationEntryTypeMappingDictionary = GetConfigurationEntryTypeMappingDictionary();
            var entries = new List<TimeBookingConfigurationEntryDto>();

            // Entries are built for every entry type, not only those present in storage, so the
            // returned DTO always lists every entry type.
            foreach (var configurationEntryType in EnumUtils.GetValues<TimeBookingConfigurationEntryType>())
            {
                var bookingTypesOfEntryType = configurationEntryTypeMappingDictionary[configurationEntryType];

                // An entry counts as activated only when every stored flag for its booking types
                // is true: with Come true and Go false, ComeAndGo reports false. All returns true
                // on an empty sequence, so an entry type none of whose booking types appears in
                // the stored map reports as activated.
                var areActivated = allowedTimeBookingTypes.Where(kvp => bookingTypesOfEntryType.Contains(kvp.Key)).Select(kvp => kvp.Value).All(x => x);

                var timeBookingConfigurationEntryDto = new TimeBookingConfigurationEntryDto { EntryType = configurationEntryType, IsActivated = areActivated };
                entries.Add(timeBookingConfigurationEntryDto);
            }

            return new TimeBookingConfigurationDto { Entries = entries };
        }

        /// <summary>
        /// Expands each entry into flags for its booking types. A booking type reached by several
        /// entries ends up true only if every one of them is activated, because a later deactivated
        /// entry can set it to false but a later activated entry never sets it back to true. For
        /// example, ComeAndGo activated yields Come=true and Go=true. Booking types whose entry
        /// type is missing from the DTO stay out of the result.
        /// </summary>
        private IDictionary<BookingType, bool> ConvertToAllowedTimeBookingTypesDictionary(TimeBookingConfigurationDto timeBookingConfiguration)
        {
            CheckUtils.EnsureNotNull(timeBookingConfiguration);

            var configurationEntryTypeMappingDictionary = GetConfigurationEntryTypeMappingDictionary();

            var allowedTimeBookingTypes = new Dictionary<BookingType, bool>();

            foreach (var configurationEntry in timeBookingConfiguration.Entries)
            {
                var bookingTypesOfEntryType = configurationEntryTypeMappingDictionary[configurationEntry.EntryType];
                foreach (var bookingType in bookingTypesOfEntryType)
                {
                    // TryGetValue serves only as a presence check here. The first entry to reach a
                    // booking type sets its flag in the else branch.
                    if (allowedTimeBookingTypes.TryGetValue(bookingType, out _))
                    {
                        if (!configurationEntry.IsActivated)
                        {
                            allowedTimeBookingTypes[bookingType] = false;
                        }
                    }
                    else
                    {
                        allowedTimeBookingTypes[bookingType] = configurationEntry.IsActivated;
                    }
                }
            }

            return allowedTimeBookingTypes;
        }

        #endregion Methods
    }
}
