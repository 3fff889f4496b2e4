using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace IXSALIA.TMWeb.TMWebModel.ErrorHistory
{
    /// <summary>
    /// Model for an error entry data.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ErrorEntryDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorEntryDto"/> class.
        /// </summary>
        public ErrorEntryDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorEntryDto"/> class.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="type">The type.</param>
        public ErrorEntryDto(
            ErrorCategoryOfErrorHistoryType category,
            ErrorTypeOfErrorHistoryType type)
        {
            Category = category;
            Type = type;
        }

        /// <summary>
        /// The data store primary key.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// The category of the error entry.
        /// </summary>
        public ErrorCategoryOfErrorHistoryType Category { get; set; }

        /// <summary>
        /// The type of this error entry.
        /// </summary>
        public ErrorTypeOfErrorHistoryType Type { get; set; }

        /// <summary>
        /// The timestamp of this entry.
        /// </summary>
        public DateTime Timestamp { get; set; }
    }
}
