/*
 * Reads and updates the stored booking-type configuration, which records for each BookingType
 * whether time bookings of that type are allowed. Both public methods use a shared loader that
 * fetches the first configuration row together with its activities. When no row exists, the loader
 * creates and saves one built from UsableEntities defaults. Reads load the row untracked, while
 * the update loads it tracked so that SaveChangesAsync writes its edits and additions. Each public
 * method returns the result as a dictionary via ToAllowedTimeBookingTypeDictionary.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor;

public class TimeBookingConfigurationDataAccessor : BaseDataAccessor, ITimeBookingConfigurationDataAccessor
{
    public TimeBookingConfigurationDataAccessor(TMWebEntities entities)
        : base(entities)
    {
    }

    public async Task<IDictionary<BookingType, bool>> GetAllowedTimeBookingTypesAsync(CancellationToken cancellationToken = default)
    {
        BookingTypeConfiguration bookingTypeConfiguration = await GetBookingTypeConfigurationEntityAsync(true, cancellationToken);
        return bookingTypeConfiguration.ToAllowedTimeBookingTypeDictionary();
    }

    /// <summary>
    /// Merges the input into the stored activities. Types missing from the input keep their stored
    /// value, and types without an activity get a new one. For example, input {X: false}, where X
    /// has no activity, adds an activity for X with IsActive false. An empty input changes nothing
    /// and returns the current state.
    /// </summary>
    public async Task<IDictionary<BookingType, bool>> SetAllowedTimeBookingTypesAsync(IDictionary<BookingType, bool> allowedTimeBookingTypes, CancellationToken cancellationToken = default)
    {
        // Loaded with tracking so that the context detects the IsActive changes and the added
        // activities when saving.
        BookingTypeConfiguration bookingTypeConfiguration = await GetBookingTypeConfigurationEntityAsync(false, cancellationToken);
        foreach (BookingType bookingType in allowedTimeBookingTypes.Keys)
        {
            bool isActive = allowedTimeBookingTypes[bookingType];
            BookingTypeActivity? bookingTypeActivity = bookingTypeConfiguration.BookingTypeActivities.FirstOrDefault(x => x.BookingType == bookingType);
            if (bookingTypeActivity != null)
            {
                bookingTypeActivity.IsActive = isActive;
            }
            else
            {
                bookingTypeConfiguration.BookingTypeActivities.Add(new BookingTypeActivity { BookingType = bookingType, IsActive = isActive });
            }
        }

        // A single save writes every update and addition from the loop together.
        await Entities.SaveChangesAsync(cancellationToken);

        return bookingTypeConfiguration.ToAllowedTimeBookingTypeDictionary();
    }

    /// <summary>
    /// A missing configuration is created on first access, so callers never receive null. The
    /// default row is stored and returned even when asNoTracking is true, so in that case the
    /// returned entity is tracked by the context.
    /// </summary>
    private async Task<BookingTypeConfiguration> GetBookingTypeConfigurationEntityAsync(bool asNoTracking, CancellationToken cancellationToken = default)
    {
        BookingTypeConfiguration? bookingTypeConfiguration = await GetBookingTypeConfigurationQueryable(asNoTracking).FirstOrDefaultAsync(cancellationToken);
        if (bookingTypeConfiguration == null)
        {
            bookingTypeConfiguration = await StoreDefaultBookingTypeConfigurationAsync(cancellationToken);
        }

        return bookingTypeConfiguration;
    }

    private IQueryable<BookingTypeConfiguration> GetBookingTypeConfigurationQueryable(bool asNoTracking)
    {
        // Activities are loaded eagerly so that the update loop and the dictionary conversion work
        // on the full collection.
        IQueryable<BookingTypeConfiguration> bookingTypeConfigurationQueryable = Entities
                                                                                .BookingTypeConfiguration
                                                                                .Include(bookingTypeConfiguration => bookingTypeConfiguration.BookingTypeActivities);

        if (asNoTracking)
        {
            bookingTypeConfigurationQueryable = bookingTypeConfigurationQueryable.AsNoTracking();
        }

        return bookingTypeConfigurationQueryable;
    }

    /// <summary>
    /// Saves immediately so later loads find this row instead of creating another default.
    /// </summary>
    private async Task<BookingTypeConfiguration> StoreDefaultBookingTypeConfigurationAsync(CancellationToken cancellationToken = default)
    {
        IDictionary<BookingType, bool> defaultBookingTypeConfiguration = UsableEntities.GetDefaultAllowedBookingTypes();
        BookingTypeConfiguration bookingTypeConfiguration = new()
                                                            {
                                                                BookingTypeActivities = defaultBookingTypeConfiguration.Select(configurationTuple => new BookingTypeActivity
                                                                                        {
                                                                                            BookingType = configurationTuple.Key, IsActive = configurationTuple.Value
                                                                                        })
                                                                                        .ToList(),
                                                            };

        Entities.BookingTypeConfiguration.Add(bookingTypeConfiguration);
        await Entities.SaveChangesAsync(cancellationToken);

        return bookingTypeConfiguration;
    }
}
