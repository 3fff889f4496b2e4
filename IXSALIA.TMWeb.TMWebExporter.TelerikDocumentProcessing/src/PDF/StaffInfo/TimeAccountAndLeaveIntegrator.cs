/*
 * Builds the PDF section that shows a staff member's time account trend and leave balance side by
 * side. Integrate puts each present part into its own cell of a one-row outer table and inserts
 * that table into the document. Each part is a table with a bold title row, a dated info row and a
 * row whose cell holds a nested three-column table. The nested rows come from
 * GetListedTimeAccountTrend or GetListedLeaveInformation as string arrays of operator sign,
 * description and value, so each list reads like a running calculation. CreateTable turns those
 * arrays into cells with fixed widths, a bold first row, right-aligned values and a bottom border
 * under each row that comes just before an equals row.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Leave;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.TimeAccount;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Documents.Core.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Text;
using Telerik.Windows.Documents.Spreadsheet.Utilities;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo
{
    using Resources = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties.Resources;
    /// <summary>
    /// Integrator für die minimale PDF-Integration der Arbeitszeitkonto- und Abwesenheits-Informationen
    /// </summary>
    internal class TimeAccountAndLeaveIntegrator
    {
        /// <summary>
        /// Point size of the bold section titles added by AddHeaderRow; all other text uses
        /// configuration.FontSizeOutsideOfTimeBalanceList.
        /// </summary>
        private const double headerFontSize = 25;
        /// <summary>
        /// Left margin of the leave table, which keeps it apart from the time account cell; 40
        /// device-independent pixels are about 1.06 cm.
        /// </summary>
        private const double marginBetweenTimeAccountAndLeave = 40;

        /// <summary>
        /// Target document; it receives a line break while the leave table is built, then the
        /// finished outer table.
        /// </summary>
        private readonly ManagedRadFixedDocumentForStaffInfo document;
        private readonly StaffInfoExportConfigurationDto configuration;

        public TimeAccountAndLeaveIntegrator(ManagedRadFixedDocumentForStaffInfo document,
                                             StaffInfoExportConfigurationDto configuration)
        {
            this.document = document;
            this.configuration = configuration;
        }

        internal void Integrate(StaffInfoExportSettingsDto staffInfoExportSettings)
        {
            CheckUtils.EnsureNotNull(staffInfoExportSettings);

            // Outer layout table with a single row; each present part takes one cell, so the two
            // parts end up next to each other.
            Table table = new Table();
            TableRow dataRow = table.Rows.AddTableRow();
            TableCell dataRowCell = dataRow.Cells.AddTableCell();

            if (staffInfoExportSettings.TimeAccount != null)
            {
                dataRowCell.Blocks.Add(GenerateTimeAccountTable(staffInfoExportSettings.TimeAccount));
                // Opens a second cell only after the time account was placed, so the leave table
                // lands beside it; without a time account the leave table uses the first cell.
                dataRowCell = dataRow.Cells.AddTableCell();
            }

            if (staffInfoExportSettings.Leave != null)
            {
                Table leaveTable = GenerateLeaveInformationTable(staffInfoExportSettings.Leave);
                // The margin is applied even when the leave table sits in the first cell because
                // no time account is present.
                leaveTable.Margin = new Telerik.Documents.Primitives.Thickness(marginBetweenTimeAccountAndLeave, 0, 0, 0);
                dataRowCell.Blocks.Add(leaveTable);
            }

            // If both parts are null, a table with one empty cell is still inserted.
            document.InsertTable(table, true);
        }

        private Table GenerateTimeAccountTable(TimeAccountInformationDto timeAccount)
        {
            CheckUtils.EnsureNotNull(timeAccount);

            Table table = new Table();
            AddHeaderRow(table, Resources.HeaderTimeAccountTrend);
            // Year and LastWorkingDay are read through .Value, so both must be set here; in the
            // custom date format the slash is replaced by the current culture's date separator.
            AddHeaderInfoRow(table, String.Format("{0} {1} {2} ({3} {4:dd/MM/yyyy})",
                Resources.HeaderInfoFor, TranslationUtils.ConvertMappingMonth(timeAccount.Month), timeAccount.Year.Value, Resources.HeaderInfoAt, timeAccount.LastWorkingDay.Value.DateTime.Date));


            AddTimeAccountToTable(table, timeAccount);
            return table;
        }

        private Table GenerateLeaveInformationTable(LeaveInformationDto leave)
        {
            CheckUtils.EnsureNotNull(leave);

            Table table = new Table();
            AddHeaderRow(table, Resources.HeaderLeaveInformation);
            // Unlike the time account, the leave info is stamped with today's local date at export
            // time rather than a date from the data; leave.Year must be set.
            AddHeaderInfoRow(table, String.Format("{0} {1} ({2} {3:dd/MM/yyyy})", Resources.HeaderInfoFor, leave.Year.Value, Resources.HeaderInfoAt, DateTime.Today));

            // This runs on the document while the leave table is still being built, so the line
            // break reaches the document before Integrate inserts the outer table.
            document.InsertLineBreak();
            AddLeaveToTable(table, leave);
            return table;
        }


        /// <summary>
        /// Appends one new row whose single cell holds the title in bold at headerFontSize.
        /// </summary>
        private void AddHeaderRow(Table table, string headerText)
        {
            CheckUtils.EnsureNotNull(table);

            Block headerBlock = new Block();
            headerBlock.Insert(CreateTextFragment(headerText, headerFontSize, Telerik.Documents.Core.Fonts.FontWeights.Bold));
            TableCell headerCell = CreateNewTableCellInNewRow(table);

            headerCell.Blocks.Add(headerBlock);
        }

        /// <summary>
        /// Same shape as AddHeaderRow, but the text gets the configured font size and normal
        /// weight.
        /// </summary>
        private void AddHeaderInfoRow(Table table, string headerInfoText)
        {
            CheckUtils.EnsureNotNull(table);

            Block headerInfoBlock = new Block();
            headerInfoBlock.Insert(CreateTextFragment(headerInfoText));
            TableCell headerInfoCell = CreateNewTableCellInNewRow(table);

            headerInfoCell.Blocks.Add(headerInfoBlock);
        }

        private void AddTimeAccountToTable(Table table, TimeAccountInformationDto timeAccount)
        {
            CheckUtils.EnsureNotNull(table, timeAccount);

            IList<string[]> rows = GetListedTimeAccountTrend(timeAccount);

            // Called after the title and info rows, so the nested data table becomes the third row
            // of the section table.
            TableCell dataRowCell = CreateNewTableCellInNewRow(table);
            dataRowCell.Blocks.Add(CreateTable(rows));
        }

        private void AddLeaveToTable(Table table, LeaveInformationDto leave)
        {
            CheckUtils.EnsureNotNull(table, leave);

            List<string[]> rows = GetListedLeaveInformation(leave);

            TableCell dataRowCell = CreateNewTableCellInNewRow(table);
            dataRowCell.Blocks.Add(CreateTable(rows));
        }


        /// <summary>
        /// Each call appends a fresh row, so the order of calls fixes the vertical order of title,
        /// info and data rows.
        /// </summary>
        private TableCell CreateNewTableCellInNewRow(Table table)
        {
            TableRow dataRow = table.Rows.AddTableRow();
            TableCell dataRowCell = dataRow.Cells.AddTableCell();

            return dataRowCell;
        }


        /// <returns>IList of String-Array, wobei jeder String-Array ein Paar mit irrelevantem Vorstring, Beschreibung und ggf. Wert ist</returns>
        private IList<string[]> GetListedTimeAccountTrend(TimeAccountInformationDto timeAccount)
        {
            // A zero correction (default TimeSpan equals TimeSpan.Zero) adds no row, so only
            // corrections that changed the account appear. A negative value keeps the plus sign
            // and gets its minus from the formatter, e.g. minus 90 minutes shows as -01:30 next to
            // a plus.
            void AddRowForTimeAccountCorrectionIfNecessary(IList<string[]> rows, TimeSpan timeAccountCorrection, string translation)
            {
                CheckUtils.EnsureNotNull(rows, translation);

                if (timeAccountCorrection == default(TimeSpan))
                {
                    return;
                }

                string[] row = new[]
                {
                    Resources.CharPlus, translation, FormatUtils.FormatTimeSpanToHourMinuteString(timeAccountCorrection, isFormattingTimeSpanZeroToEmptyString: false)
                };
                rows.Add(row);
            }



            if (timeAccount == null)
            {
                return null;
            }

            // Fixed part of the trend: credited hours plus absence hours give the total, and
            // subtracting allocated hours gives the carry-over. Zero values show as 00:00 rather
            // than blank because isFormattingTimeSpanZeroToEmptyString is false, and hours are
            // summed over days, so 1 day 2 h 5 min becomes 26:05. A missing PreBalance shows
            // CharMinus as its placeholder.
            IList<string[]> rows = new List<string[]>
            {
                // Spaltentitel und Einheit:
                new[] { String.Empty, Resources.ColumnDiscription, Resources.ColumnTimeValue },


                // Values of Time Account
                new[] { String.Empty, Resources.CreditedWorkedHours, FormatUtils.FormatTimeSpanToHourMinuteString(timeAccount.CreditedWorkedHours, isFormattingTimeSpanZeroToEmptyString: false) },
                new[] { Resources.CharPlus, Resources.StaffLeaveInfo_EvaluatedAbsenceHours, FormatUtils.FormatTimeSpanToHourMinuteString(timeAccount.EvaluatedAbsenceHours, isFormattingTimeSpanZeroToEmptyString: false) },
                new[] { Resources.CharEquals, Resources.StaffLeaveInfo_TotalTimeWithAbsenceTime, FormatUtils.FormatTimeSpanToHourMinuteString(timeAccount.TotalTimeWithAbsenceTime, isFormattingTimeSpanZeroToEmptyString: false) },
                new[] { Resources.CharMinus, Resources.StaffLeaveInfo_AllocatedHours, FormatUtils.FormatTimeSpanToHourMinuteString(timeAccount.AllocatedHours, isFormattingTimeSpanZeroToEmptyString: false) },
                new[] { Resources.CharEquals, Resources.StaffLeaveInfo_CarryOverWorkingTime, FormatUtils.FormatTimeSpanToHourMinuteString(timeAccount.CarryOverWorkingTime, isFormattingTimeSpanZeroToEmptyString: false) },
                new[] { Resources.CharPlus, Resources.StaffLeaveInfo_PreBalance,
                        timeAccount.PreBalance.HasValue ? FormatUtils.FormatTimeSpanToHourMinuteString(timeAccount.PreBalance.Value, isFormattingTimeSpanZeroToEmptyString: false) : Resources.CharMinus},
            };

            // Corrections follow the pre-balance in this fixed order and only when non-zero, so
            // the row just before the balance is either the pre-balance or the last non-zero
            // correction.
            AddRowForTimeAccountCorrectionIfNecessary(rows, timeAccount.AutoIncludedOvertimeTimeAccountCorrection, Resources.StaffLeaveInfo_AutoIncludedOvertimeTimeAccountCorrection);
            AddRowForTimeAccountCorrectionIfNecessary(rows, timeAccount.HolidayTimeAccountCorrection, Resources.StaffLeaveInfo_HolidayTimeAccountCorrection);
            AddRowForTimeAccountCorrectionIfNecessary(rows, timeAccount.PremiumTimeAccountCorrection, Resources.StaffLeaveInfo_PremiumTimeAccountCorrection);
            AddRowForTimeAccountCorrectionIfNecessary(rows, timeAccount.FixedTimeAccountCorrection, Resources.StaffLeaveInfo_FixedTimeAccountCorrection);
            AddRowForTimeAccountCorrectionIfNecessary(rows, timeAccount.VariableTimeAccountCorrection, Resources.StaffLeaveInfo_VariableTimeAccountCorrection);
            AddRowForTimeAccountCorrectionIfNecessary(rows, timeAccount.AutoVariableTimeAccountCorrection, Resources.StaffLeaveInfo_AutoVariableTimeAccountCorrection);
            AddRowForTimeAccountCorrectionIfNecessary(rows, timeAccount.AutoFixedTimeAccountCorrection, Resources.StaffLeaveInfo_AutoFixedTimeAccountCorrection);


            // Closing row; its equals sign makes CreateTable underline the row above it. A missing
            // balance shows CharMinus.
            rows.Add(new[] { Resources.CharEquals, Resources.StaffLeaveInfo_Balance,
                        timeAccount.Balance.HasValue ? FormatUtils.FormatTimeSpanToHourMinuteString(timeAccount.Balance.Value, isFormattingTimeSpanZeroToEmptyString: false) : Resources.CharMinus});

            return rows;
        }

        /// <returns>List of String-Array, wobei jeder String-Array ein 3-er-Tupel mit irrelevantem Vorstring, Beschreibung und Wert ist</returns>
        private List<string[]> GetListedLeaveInformation(LeaveInformationDto leaveInformation)
        {
            // A null input yields null, not an empty list.
            if (leaveInformation == null)
            {
                return null;
            }

            // StaffLeaveEntitlement and StaffLeaveUsage are dereferenced below, so both must be
            // non-null.
            List<string[]> rows = new List<string[]>();
            // Column title row; CreateTable renders it bold.
            rows.Add(new string[]{ string.Empty, Resources.ColumnLeaveInformation, Resources.ColumnDays });         //Spaltentitel

            //erste Zeile immer vorhanden:
            rows.Add(new string[]{ string.Empty, Resources.StaffLeaveInfo_BasicLeaveEntitlement, leaveInformation.StaffLeaveEntitlement.BasicLeaveEntitlement?.ToString() ?? "-" });

            // Each entry array is built before AddIfNotNull decides, so ToString runs even for
            // skipped values. The overload is picked by the property type: nullable values are
            // added when set, and plain doubles are added when non-zero.
            AddIfNotNull(leaveInformation.StaffLeaveEntitlement.AdditionalLeaveEntitlement, rows, new string[] { Resources.CharPlus, Resources.StaffLeaveInfo_AdditionalLeaveEntitlement, leaveInformation.StaffLeaveEntitlement.AdditionalLeaveEntitlement.ToString()});
            AddIfNotNull(leaveInformation.StaffLeaveEntitlement.InheritedLeaveEntitlement, rows, new string[] { Resources.CharPlus, Resources.StaffLeaveInfo_InheritedLeaveEntitlement, leaveInformation.StaffLeaveEntitlement.InheritedLeaveEntitlement.ToString()});

            AddIfNotNull(leaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement,                      rows, new string[] { Resources.CharEquals, Resources.StaffLeaveInfo_TotalLeaveEntitlement, leaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement.ToString()});
            // All usage rows carry a minus sign and read as deductions from the total entitlement.
            AddIfNotNull(leaveInformation.StaffLeaveUsage.TakenLeave,                                       rows, new string[] { Resources.CharMinus, Resources.StaffLeaveInfo_TakenLeave, leaveInformation.StaffLeaveUsage.TakenLeave.ToString()});
            AddIfNotNull(leaveInformation.StaffLeaveUsage.PlannedLeave,                                     rows, new string[] { Resources.CharMinus, Resources.StaffLeaveInfo_PlannedLeave, leaveInformation.StaffLeaveUsage.PlannedLeave.ToString() });
            AddIfNotNull(leaveInformation.StaffLeaveUsage.PaidOffLeave,                                     rows, new string[] { Resources.CharMinus, Resources.StaffLeaveInfo_PaidOffLeave, leaveInformation.StaffLeaveUsage.PaidOffLeave.ToString()});
            AddIfNotNull(leaveInformation.StaffLeaveUsage.ExpiredLeave,                                     rows, new string[] { Resources.CharMinus, Resources.StaffLeaveInfo_ExpiredLeave, leaveInformation.StaffLeaveUsage.ExpiredLeave.ToString()});
            AddIfNotNull(leaveInformation.StaffLeaveUsage.TakenOverLeave,                                   rows, new string[] { Resources.CharMinus, Resources.StaffLeaveInfo_TakenOverLeave, leaveInformation.StaffLeaveUsage.TakenOverLeave.ToString()});

            // The residual leave row is always added; a missing value shows a plain hyphen.
            rows.Add(new[] { Resources.CharEquals, Resources.StaffLeaveInfo_ResidualLeave, leaveInformation.StaffLeaveUsage.ResidualLeave.HasValue ? leaveInformation.StaffLeaveUsage.ResidualLeave.ToString() : "-"});


            // When the additional and inherited entitlements add up to zero and a total exists,
            // the basic row is dropped and the row at index 2 loses its operator. If neither extra
            // row was added, index 2 is the total row, so basic 30, additional 0, inherited 0 and
            // total 30 collapse into one total line without an equals sign.
            if(leaveInformation.StaffLeaveEntitlement.AdditionalLeaveEntitlement + leaveInformation.StaffLeaveEntitlement.InheritedLeaveEntitlement == 0 && leaveInformation.StaffLeaveEntitlement.TotalLeaveEntitlement != null)
            {
                // The list holds at least header, basic and residual rows here, so index 2 exists.
                // The sign is cleared before the removal because RemoveAt(1) then shifts this row
                // to index 1.
                rows[2][0] = string.Empty;
                rows.RemoveAt(1);
            }
            
            return rows;
        }

        /// <summary>
        /// Overload for nullable values: the entry is added whenever a value is set, zero included.
        /// </summary>
        private void AddIfNotNull(double? value, List<string[]> list, string[] entry)
        {
            if (value != null)
            {
                list.Add(entry);
            }
        }

        /// <summary>
        /// Overload for plain doubles: zero counts as absent and is skipped, while negative values
        /// are added.
        /// </summary>
        private void AddIfNotNull(double value, List<string[]> list, string[] entry)
        {
            if (value != 0)
            {
                list.Add(entry);
            }
        }

        /// <summary>
        /// Each row may have at most three entries. Because the border check reads the next row at
        /// the same column, the next row needs at least as many entries as the current one.
        /// </summary>
        private Table CreateTable(IList<string[]> rows)
        {
            Table table = new Table();
            // Keeps the default left, right and bottom margins and only sets the top margin to 5.
            table.Margin = new Telerik.Documents.Primitives.Thickness(table.Margin.Left, 5, table.Margin.Right, table.Margin.Bottom);


            // Set once a cell of the current row triggers the underline, so the remaining cells of
            // that row are underlined too; reset after every row.
            bool isSumLine = false;
            for (int rnr = 0; rnr < rows.Count; rnr++)
            {
                TableRow row = table.Rows.AddTableRow();

                for (int cnr = 0; cnr < rows[rnr].Length; cnr++)
                {
                    TableCell aCell = row.Cells.AddTableCell();

                    //Set PreferedWidth:
                    double cellWidth;
                    // Widths in centimetres converted to device-independent pixels, about 37.8 per
                    // cm: sign 0.75 cm is about 28, description 10 cm about 378, value 3 cm about
                    // 113.
                    switch (cnr)
                    {
                        case 0:
                            cellWidth = UnitHelper.CmToDip(0.75);
                            break;
                        case 1:
                            cellWidth = UnitHelper.CmToDip(10);
                            break;
                        case 2:
                            cellWidth = UnitHelper.CmToDip(3);
                            break;
                        default:
                            // A fourth column has no defined width, so such a row aborts table
                            // creation.
                            throw new NotImplementedException(string.Format("not implemented for column index {0}", cnr));
                    }

                    aCell.PreferredWidth = cellWidth;



                    // Erstelle Style/Inhalt-Block
                    Block aCellProperties = new Block()
                    {
                        SpacingBefore = 3,
                        SpacingAfter = 3,
                        RightIndent = 18
                    };
                    // Every cell uses the configured size; the title row differs only by the bold
                    // weight chosen below.
                    aCellProperties.TextProperties.FontSize = configuration.FontSizeOutsideOfTimeBalanceList;




                    // The last entry of a row is the value and is right-aligned so numbers line
                    // up; sign and description are left-aligned.
                    if (cnr == rows[rnr].Length - 1)        // Descriptor und Value separiert durch jeweils einen vorstring (cnr 0,1)
                    {
                        aCellProperties.HorizontalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.HorizontalAlignment.Right;
                    }
                    else
                    {
                        aCellProperties.HorizontalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.HorizontalAlignment.Left;
                    }

                    //Set Font
                    if (rnr == 0)               // Spaltentitelzeile ist fett
                    {
                        // Row 0 is the column title row and is written in bold Arial.
                        aCellProperties.InsertText(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Bold, rows[rnr][cnr]);
                    }
                    else
                    {
                        aCellProperties.InsertText(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal, rows[rnr][cnr]);
                    }

                    //Trage die Bloc# Zeile x Spalte y in Tabellenzelle
                    aCell.Blocks.Add(aCellProperties);



                    //Extra-Line für Matheoerartionschars und Summationen:
                    if(rows.Count != rnr + 1 && (rows[rnr + 1][cnr].Equals(Resources.CharEquals) || isSumLine))
                    {
                        // Reached when the next row has an equals sign in this column, normally
                        // the sign column 0, or when an earlier cell of this row already matched.
                        // The cell then gets only a bottom border, e.g. all three cells of the
                        // absence hours row are underlined because the total row follows. The last
                        // row is never checked, so no index past the list is read.
                        isSumLine = true;             //untered Spalte = x und nun nächste Zeile = + oder sonstwas
                        aCell.Borders = new Telerik.Windows.Documents.Fixed.Model.Editing.Tables.TableCellBorders(
                            null,
                            null,
                            null,
                            new Telerik.Windows.Documents.Fixed.Model.Editing.Border(Telerik.Windows.Documents.Fixed.Model.Editing.BorderStyle.Single));
                    }
                }
                // Resets the flag so the underline decision is made afresh for the next row.
                isSumLine = false;
            }

            return table;
        }

        /// <summary>
        /// Without arguments the fragment gets the configured font size and normal weight.
        /// </summary>
        private TextFragment CreateTextFragment(string text, double? fontSize = null, FontWeight? weight = null)
        {
            TextFragment textFragment = new TextFragment(text)
            {
                FontSize = fontSize ?? configuration.FontSizeOutsideOfTimeBalanceList
            };

            // If Arial with the requested weight cannot be created, the fragment keeps its default
            // font and the weight argument has no visible effect.
            if (Telerik.Windows.Documents.Fixed.Model.Fonts.FontsRepository.TryCreateFont(new FontFamily("Arial"), FontStyles.Normal, weight ?? FontWeights.Normal, out var font))
            {
                textFragment.Font = font;
            }

            return textFragment;
        }
    }
}
