using System.Diagnostics.CodeAnalysis;

namespace IXSALIA.TMWeb.TMWebModel.Holiday.Definition
{
    /// <summary>
    /// Defines if a predefined holiday definition should be created and what their
    /// type and appraisal should be, since this is not defined conclusivley by
    /// the HolidayDateType.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PredefinedHolidayDefinitionTemplateDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredefinedHolidayDefinitionTemplateDto"/> class.
        /// </summary>
        public PredefinedHolidayDefinitionTemplateDto()
        {
        }

        /// <summary>
        /// If true a new holiday definition should be created from this object.
        /// </summary>
        public bool ShouldBeCreated { get; set; }

        /// <summary>
        /// The type of this holiday definition.
        /// </summary>
        public HolidayType Type { get; set; }

        /// <summary>
        /// The appraisal of this holiday definition.
        /// </summary>
        public HolidayAppraisal Appraisal { get; set; }
    }
}
