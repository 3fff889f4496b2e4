using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory
{
    /// <summary>
    /// Model class for the state of the error history.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ErrorHistoryStateDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorHistoryStateDto"/> class.
        /// </summary>
        public ErrorHistoryStateDto()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has entries.
        /// </summary>
        public bool AreAnyEntriesExisting { get; set; }

        /// <summary>
        /// Gets or sets the amount of categories which have Entries.
        /// </summary>
        public int AmountOfCategoriesWithEntries { get; set; }

        /// <summary>
        /// Gets the error status of the different error categories. <see cref="ErrorEntryDto"/>
        /// </summary>
        /// <value>
        /// The categories and types with entries.
        /// </value>
        public IDictionary<ErrorCategoryOfErrorHistoryType, IEnumerable<ErrorTypeOfErrorHistoryType>> CategoriesAndTypesWithEntries { get; set; }
    }
}
