/*
 * Adds a legend to the staff info PDF that explains abbreviations shown in the time balance list.
 * Integrate checks whether any legend content exists: configured absence causes, holiday
 * appraisals on relevant days, or positive mandatory overtime. If so, it may first insert an info
 * block from the resources, then inserts an AutoFit table with one entry per cell. The constructor
 * picks the column count from the configured font size, and that count both caps the cells per row
 * and divides the last page's usable width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Absence;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Data;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Resources;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo
{
    using Resources = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties.Resources;
    internal class AbbreviationExplanationLegendIntegrator
    {
        private readonly ManagedRadFixedDocumentForStaffInfo document;
        private readonly StaffInfoExportConfigurationDto configuration;
        /// <summary>
        /// Maximum cells per legend row; the constructor always overwrites this initial value.
        /// </summary>
        private readonly int maxAbbreviationColumns = 4;

        public AbbreviationExplanationLegendIntegrator(ManagedRadFixedDocumentForStaffInfo document, StaffInfoExportConfigurationDto configuration)
        {
            CheckUtils.EnsureNotNull(document, configuration);
            this.document = document;
            this.configuration = configuration;

            // Larger fonts get fewer columns so entries still fit: a font size of 12 gives 3
            // columns, while 10 or less gives 4.
            if (this.configuration.FontSizeOfTimeBalanceList > 10)
            {
                maxAbbreviationColumns = 3;
            }
            else
            {
                maxAbbreviationColumns = 4;
            }
        }

        public void Integrate(StaffInfoExportSettingsDto staffInfoExportSettings)
        {
            CheckUtils.EnsureNotNull(staffInfoExportSettings, staffInfoExportSettings.TimeBalanceList);
            if (IsAbbreviationInTimeBalanceList(staffInfoExportSettings))
            {
                // True when any booking on a relevant day, first or second of a pair, was not
                // created by the staff member or was edited; null halves of a pair are skipped.
                bool isCoreTime = staffInfoExportSettings.TimeBalanceList.Month.Weeks
                    .SelectMany(week => week.Days)
                    .Where(day => day.IsRelevant)
                    .SelectMany(day => day.TimeBookingPairs)
                    .Any(pairs => new TimeBookingOfTimeBalanceListDto[] { pairs.First, pairs.Second }
                    .Where(timeBooking => timeBooking != null)
                    .Any(timeBooking => !timeBooking.IsStaffCreatorOfBooking || timeBooking.IsEdited));

                // The info block is added only when such a booking exists and booked working time
                // is configured; a missing Configuration or PerBookedWorkingTime counts as false.
                if (isCoreTime && (staffInfoExportSettings.Configuration?.PerBookedWorkingTime?.BookedWorkingTime ?? false))
                {
                    document.InsertBlock(GetTableBlock(Resources.AbbreviationExplanationLegend_ItalicInfo));
                }
                document.InsertTable(GetExplanationLegend(staffInfoExportSettings), false);
            }
        }

        private bool IsAbbreviationInTimeBalanceList(StaffInfoExportSettingsDto staffInfoExportSettings)
        {
            CheckUtils.EnsureNotNull(staffInfoExportSettings);

            MonthOfTimeBalanceListDto month = staffInfoExportSettings.TimeBalanceList.Month;
            // Any configured absence cause triggers the legend, even one never used in the month.
            // GetTableContent keeps only used causes, so the table can end up holding just holiday
            // or overtime entries, or none.
            return staffInfoExportSettings.AbsenceCauses.Any() || IsHolidayAppearedInMonth(month) || IsMandatoryOvertime(month);
        }

        private Table GetExplanationLegend(StaffInfoExportSettingsDto staffInfoExportSettings)
        {
            CheckUtils.EnsureNotNull(staffInfoExportSettings);
            IList<string> tableContent = GetTableContent(staffInfoExportSettings).ToList();

            Table explanationTable = new Table()
            {
                LayoutType = TableLayoutType.AutoFit,
            };

            RadFixedPage page = document.Pages.Last();
            // Usable width split evenly across the columns. For example, a 595-wide page with
            // margins of 50 each and 3 columns gives 495 / 3 = 165 per cell. A null last page
            // leaves the width null.
            double? preferredColumnWidth = (page?.Size.Width - ManagedRadFixedDocument.LeftMargin - ManagedRadFixedDocument.RightMargin) / maxAbbreviationColumns;

            TableRow tableRow = null;
            for (int i = 0; i < tableContent.Count; i++)
            {
                // A row is started for the first entry and whenever the current row is full, so 9
                // entries with 4 columns give rows of 4, 4 and 1 cells.
                if (tableRow == null || NewTableRowIsNeeded(tableRow, tableContent[i]))
                {
                    tableRow = explanationTable.Rows.AddTableRow();
                }

                TableCell tableCell = tableRow.Cells.AddTableCell();
                tableCell.PreferredWidth = preferredColumnWidth;

                Block tableBlock = GetTableBlock(tableContent[i]);

                tableCell.Blocks.Add(tableBlock);
            }

            return explanationTable;
        }

        private bool NewTableRowIsNeeded(TableRow row, string newContent)
        {
            CheckUtils.EnsureNotNull(row, newContent);
            // Only the current row's cell count decides; newContent is null-checked but otherwise
            // unused.
            return row.Cells.Count >= maxAbbreviationColumns;
        }
        
        private Block GetTableBlock(string content)
        {
            Block tableBlock = new Block()
            {
                SpacingBefore = 3,
                SpacingAfter = 0,
                RightIndent = 5,
                LeftIndent = 5,
            };

            // The legend text uses the same font size as the time balance list, matching the size
            // that chose the column count.
            tableBlock.TextProperties.FontSize = configuration.FontSizeOfTimeBalanceList;
            // Null content becomes empty text, so the cell still receives a block.
            tableBlock.InsertText(content ?? string.Empty);

            return tableBlock;
        }

        private IEnumerable<string> GetTableContent(StaffInfoExportSettingsDto staffInfoExportSettings)
        {
            CheckUtils.EnsureNotNull(staffInfoExportSettings);

            IList<string> tableContent = new List<string>();

            // Distinct abbreviations of evaluated absences that occur on relevant days of the
            // month.
            IEnumerable<string> usedAbsenceCausesInTimeBalanceList = staffInfoExportSettings.TimeBalanceList.Month.Weeks
                .SelectMany(week => week.Days)
                .Where(day => day.IsRelevant)
                .SelectMany(day => day.EvaluatedAbsences)
                .Select(evaluatedAbsence => evaluatedAbsence.AbsenceCauseAbbreviation)
                .Distinct()
                .ToList();

            if (usedAbsenceCausesInTimeBalanceList.Any())
            {
                // The join keeps configured causes whose abbreviation was used, in the order of
                // AbsenceCauses. Used abbreviations with no matching cause are dropped, and a
                // cause listed twice yields two entries.
                IEnumerable<BasicAbsenceCauseDto> basicAbsenceCausesInMonth = staffInfoExportSettings.AbsenceCauses
                    .Join(usedAbsenceCausesInTimeBalanceList,
                          absenceCause => absenceCause.Abbreviation,
                          abbreviation => abbreviation,
                          (absenceCause, abbreviation) => absenceCause)
                    .ToList();

                tableContent.AddRange(GetAbsenceCauses(basicAbsenceCausesInMonth));
            }

            // Entry order is absence causes first, then holidays, then mandatory overtime.
            if (IsHolidayAppearedInMonth(staffInfoExportSettings.TimeBalanceList.Month))
            {
                tableContent.Add(Resources.AbbreviationExplanationLegend_EntryHolidays);
            }

            if (IsMandatoryOvertime(staffInfoExportSettings.TimeBalanceList.Month))
            {
                tableContent.Add(Resources.AbbreviationExplanationLegend_EntryMendetoryOvertime);
            }

            return tableContent;
        }

        private IEnumerable<string> GetAbsenceCauses(IEnumerable<BasicAbsenceCauseDto> absenceCauses)
        {
            CheckUtils.EnsureNotNull(absenceCauses);

            // A null cause throws before any text is built, so no partial list is returned.
            if (absenceCauses.Any((cause) => cause == null))
            {
                throw new ArgumentNullException("absence cause should not be null");
            }

            List<string> absenceCausesWithFormattedText = new List<string>();
            foreach (BasicAbsenceCauseDto absenceCause in absenceCauses)
            {
                // Formats each entry as abbreviation, colon, name: abbreviation "V" with name
                // "Vacation" gives "V: Vacation".
                absenceCausesWithFormattedText.Add(absenceCause.Abbreviation + ": " + absenceCause.Name);
            }

            return absenceCausesWithFormattedText;
        }

        private bool IsHolidayAppearedInMonth(MonthOfTimeBalanceListDto month)
        {
            // Holiday appraisals count only on relevant days, the same filter used for absences
            // and bookings.
            return month.Weeks
                .SelectMany(week => week.Days)
                .Where(day => day.IsRelevant)
                .SelectMany(day => day.HolidayAppraisals)
                .Any();
        }

        private bool IsMandatoryOvertime(MonthOfTimeBalanceListDto month)
        {
            // Zero or negative mandatory overtime adds no legend entry.
            return month.MandatoryOvertime > TimeSpan.Zero;
        }
    }
}
