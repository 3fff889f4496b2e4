/*
 * Conversion result whose Validity is derived on each read from its error part and its
 * partial-conversion part rather than stored.
 */
using IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5.PartialConvert;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public class CalveMex5ExportFileConversionResultDto : ExportFileConversionResultDto
    {
        /// <summary>
        /// Errors outrank partial conversion: any error gives Failed, even when parts are partially
        /// convertible. Both parts start non-null; setting either to null makes this getter throw.
        /// </summary>
        public override ConversionValidityType Validity
        {
            get
            {
                if (Errors.AreAnyErrorsAvailable())
                {
                    return ConversionValidityType.Failed;
                }

                if (PartialConvertable.IsAnythingPartiallyConvertibleAvailable())
                {
                    return ConversionValidityType.PartiallySuccessful;
                }

                return ConversionValidityType.Successful;
            }
        }

        public CalveMex5ExportFileConversionErrorsDto Errors { get; set; } = new CalveMex5ExportFileConversionErrorsDto();

        public CalveMex5PartialConversionDto PartialConvertable { get; set; } = new CalveMex5PartialConversionDto();
    }
}
