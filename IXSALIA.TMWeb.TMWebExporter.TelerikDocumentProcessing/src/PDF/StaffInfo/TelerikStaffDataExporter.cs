using System;
using System.IO;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.StaffData;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList.Column;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo
{
    /// <summary>
    /// Creates the staff info PDF of one staff and tells how many working day evaluation result
    /// columns fit into its time balance list.
    /// </summary>
    public class TelerikStaffDataExporter : IStaffDataExporter
    {
        public Stream GenerateStaffInfoPdfFile(StaffInfoExportSettingsDto settings)
        {
            CheckUtils.EnsureNotNull(settings);

            using (var document = new ManagedRadFixedDocumentForStaffInfo())
            {
                document.IntegrateStaffInfo(settings);

                return document.ToPdfFileStream();
            }
        }

        /// <summary>
        /// The printable page width less the columns the time balance list always shows (day info,
        /// mandatory overtime/holiday, absence abbreviation) and the pair columns, divided by the width
        /// of one time value column, all measured at the given font size.
        /// </summary>
        public int GetAmountOfPossibleWorkingDayEvaluationResults(DocumentSettingsForGettingAmountOfPossibleWorkingDayEvaluationResultsDto settings)
        {
            CheckUtils.EnsureNotNull(settings);

            var printableWidth = ManagedRadFixedDocument.GetPageSizeForOrientationType(settings.Orientation).Width - ManagedRadFixedDocument.LeftMargin - ManagedRadFixedDocument.RightMargin;

            var widthOfFixedColumns = ColumnDefinitionManager.GetBaseColumnTypes()
                .Concat(ColumnDefinitionManager.GetColumnTypesBasedOnPerBookedWorkingTimeConfiguration(settings.PerBookedWorkingTime))
                .Sum(columnType => ColumnWidthUtils.GetWidthForColumnType(columnType, settings.FontSize));

            var widthOfWorkingDayEvaluationResultColumn = ColumnWidthUtils.GetWidthForColumnType(ColumnType.Balance, settings.FontSize);

            return Math.Max(0, (int)Math.Floor((printableWidth - widthOfFixedColumns) / widthOfWorkingDayEvaluationResultColumn));
        }
    }
}
