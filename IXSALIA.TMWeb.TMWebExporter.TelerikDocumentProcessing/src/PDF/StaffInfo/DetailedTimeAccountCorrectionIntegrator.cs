/*
 * Builds a PDF table of time account corrections for a staff info export and inserts it into the
 * managed fixed document. Integrate checks whether any corrections exist, GetTableContent turns
 * them into rows of strings, and GetTimeAccountCorrectionTable converts those rows into table
 * cells styled by the block helpers. Corrections are first filtered to working days whose
 * chronological state in the month's time balance list is Home. They are then grouped into
 * sections, each opening with a one-element header row followed by three-element rows of day,
 * formatted time and note. Fonts are Arial at the configured time balance list size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Documents.Core.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Editing.Tables;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Text;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebExporter.Model.Holiday;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo.Configuration;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebExporter.Model.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo
{
using Resources = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties.Resources;
/// <summary>
/// Keeps only the two constructor arguments, so each call to Integrate appends a separate table to
/// the same document.
/// </summary>
internal class DetailedTimeAccountCorrectionIntegrator
{
	/// <summary>
	/// Target document supplied by the caller; this class only writes to it through InsertTable.
	/// </summary>
	private readonly ManagedRadFixedDocumentForStaffInfo document;

	/// <summary>
	/// Supplies FontSizeOfTimeBalanceList, the base size for body cells and, raised by two points,
	/// for section headers.
	/// </summary>
	private readonly StaffInfoExportConfigurationDto configuration;

	public DetailedTimeAccountCorrectionIntegrator(ManagedRadFixedDocumentForStaffInfo document, StaffInfoExportConfigurationDto configuration)
	{
		this.document = document;
		this.configuration = configuration;
	}

	/// <summary>
	/// Entry point: builds and inserts the correction table when the settings carry at least one
	/// correction, and otherwise leaves the document unchanged.
	/// </summary>
	public void Integrate(StaffInfoExportSettingsDto staffInfoExportSettings)
	{
		CheckUtils.EnsureNotNull(staffInfoExportSettings, staffInfoExportSettings.TimeBalanceList);
		// A null corrections object means there is nothing to show. The check runs on the
		// unfiltered lists, so a table is inserted whenever any category has entries, even if the
		// Home filter later removes every one and the table has no rows.
		if (staffInfoExportSettings.TimeAccountCorrections != null && IsCorrectionInTimeBalanceList(staffInfoExportSettings.TimeAccountCorrections))
		{
			document.InsertTable(GetTimeAccountCorrectionTable(staffInfoExportSettings), false);
		}
	}

	/// <summary>
	/// True when at least one of the seven correction categories holds an entry; Any is called
	/// directly on each list, so all seven must be non-null here.
	/// </summary>
	private static bool IsCorrectionInTimeBalanceList(TimeAccountCorrectionsDto corrections)
	{
		CheckUtils.EnsureNotNull(corrections);
		return corrections.AutoFixedTimeAccountCorrections.Any() || corrections.AutoIncludedOvertimeTimeAccountCorrections.Any() || corrections.HolidayTimeAccountCorrections.Any() || corrections.PremiumTimeAccountCorrections.Any() || corrections.AutoVariableTimeAccountCorrections.Any() || corrections.FixedTimeAccountCorrections.Any() || corrections.VariableTimeAccountCorrections.Any();
	}

	private TextFragment CreateTextFragment(string headerText, double fontSize, bool isBold)
	{
		TextFragment textFragment = new TextFragment(headerText)
		{
			FontSize = fontSize
		};
		// If Arial cannot be created in the requested weight, the fragment keeps its default font
		// instead of failing.
		if (FontsRepository.TryCreateFont(new FontFamily("Arial"), FontStyles.Normal, isBold ? FontWeights.Bold : FontWeights.Normal, out FontBase fontBase))
		{
			textFragment.Font = fontBase;
		}
		return textFragment;
	}

	/// <summary>
	/// Each string array becomes one table row: one-element arrays are section headers, longer
	/// arrays are correction rows. Empty strings produce no cell.
	/// </summary>
	private Telerik.Windows.Documents.Fixed.Model.Editing.Tables.Table GetTimeAccountCorrectionTable(StaffInfoExportSettingsDto staffInfoExportSettings)
	{
		CheckUtils.EnsureNotNull(staffInfoExportSettings);
		List<string[]> list = GetTableContent(staffInfoExportSettings).ToList();
		Telerik.Windows.Documents.Fixed.Model.Editing.Tables.Table table = new Telerik.Windows.Documents.Fixed.Model.Editing.Tables.Table();
		for (int i = 0; i < list.Count; i++)
		{
			TableRow tableRow = table.Rows.AddTableRow();
			foreach (string text in list[i])
			{
				// A missing note reaches this point as an empty string, so such a correction row
				// ends up with only two cells, day and time.
				if (string.IsNullOrEmpty(text))
				{
					continue;
				}
				TableCell tableCell = tableRow.Cells.AddTableCell();
				tableCell.ColumnSpan = ((list[i].Length == 1) ? 3 : 1);
				// One-element rows are section headers, rendered bold and larger and spanning the
				// columns of the rows below.
				if (list[i].Length == 1)
				{
					Block tableHeaderBlock = GetTableHeaderBlock(text);
					tableCell.ColumnSpan = 4;
					// The preferred width is the measured block width, which includes the block's
					// indents, so each column sizes to its widest content.
					tableCell.PreferredWidth = tableHeaderBlock.Measure().Width;
					tableCell.Blocks.Add(tableHeaderBlock);
				}
				else
				{
					Block tableBlock = GetTableBlock(text);
					// Count is read after the new cell is added, so 2 means this is the second
					// non-empty value of the row, the formatted time. Example: {"day", "+01:30",
					// "note"} gives a left day, a right-aligned time and a left note.
					if (tableRow.Cells.Count == 2)
					{
						tableBlock.HorizontalAlignment = HorizontalAlignment.Right;
					}
					else
					{
						tableBlock.HorizontalAlignment = HorizontalAlignment.Left;
					}
					tableCell.PreferredWidth = tableBlock.Measure().Width;
					tableCell.Blocks.Add(tableBlock);
				}
			}
		}
		return table;
	}

	/// <summary>
	/// Emits sections in a fixed order: variable, fixed, holiday, premium, auto variable, auto
	/// fixed, auto included overtime. A category with no entries after filtering adds neither
	/// header nor rows.
	/// </summary>
	private IEnumerable<string[]> GetTableContent(StaffInfoExportSettingsDto staffInfoExportSettings)
	{
		CheckUtils.EnsureNotNull(staffInfoExportSettings, staffInfoExportSettings.TimeAccountCorrections);
		TimeAccountCorrectionsDto relevantTimeAccountCorrections = GetRelevantTimeAccountCorrections(staffInfoExportSettings);
		List<string[]> list = new List<string[]>();
		if (relevantTimeAccountCorrections.VariableTimeAccountCorrections.Any())
		{
			list.AddRange(GetVariableTimeAccountCorrectionContent(relevantTimeAccountCorrections.VariableTimeAccountCorrections));
		}
		if (relevantTimeAccountCorrections.FixedTimeAccountCorrections.Any())
		{
			list.AddRange(GetFixedTimeAccountCorrectionContent(relevantTimeAccountCorrections.FixedTimeAccountCorrections));
		}
		if (relevantTimeAccountCorrections.HolidayTimeAccountCorrections.Any())
		{
			// Holiday and premium builders take the whole settings object; the holiday builder
			// also needs the holiday definitions to resolve names.
			list.AddRange(GetHolidayTimeAccountCorrectionContent(staffInfoExportSettings));
		}
		if (relevantTimeAccountCorrections.PremiumTimeAccountCorrections.Any())
		{
			list.AddRange(GetPremiumTimeAccountCorrectionContent(staffInfoExportSettings));
		}
		if (relevantTimeAccountCorrections.AutoVariableTimeAccountCorrections.Any())
		{
			list.AddRange(GetAutoVariableTimeAccountCorrectionContent(relevantTimeAccountCorrections.AutoVariableTimeAccountCorrections));
		}
		if (relevantTimeAccountCorrections.AutoFixedTimeAccountCorrections.Any())
		{
			list.AddRange(GetAutoFixedTimeAccountCorrectionContent(relevantTimeAccountCorrections.AutoFixedTimeAccountCorrections));
		}
		if (relevantTimeAccountCorrections.AutoIncludedOvertimeTimeAccountCorrections.Any())
		{
			list.AddRange(GetAutoIncludedOvertimeTimeAccountCorrectionContent(relevantTimeAccountCorrections.AutoIncludedOvertimeTimeAccountCorrections));
		}
		return list;
	}

	/// <summary>
	/// Returns a new corrections object holding only corrections whose working day is marked Home
	/// in the month of the time balance list; the settings object is not modified.
	/// </summary>
	private TimeAccountCorrectionsDto GetRelevantTimeAccountCorrections(StaffInfoExportSettingsDto staffInfoExportSettings)
	{
		CheckUtils.EnsureNotNull(staffInfoExportSettings);
		MonthOfTimeBalanceListDto month = staffInfoExportSettings.TimeBalanceList.Month;
		// Maps each day of the month to its chronological state. ToDictionary throws on a repeated
		// date. If Month or Weeks is null the map is null, and looking up any correction then
		// throws. A correction whose day is absent from the month throws KeyNotFoundException.
		IDictionary<Itenso.TimePeriod.Date, WorkingDayChronologicalStateType> dictionary = month?.Weeks?.SelectMany((WeekOfTimeBalanceListDto week) => week.Days).ToDictionary((DayOfTimeBalanceListDto day) => day.Date, (DayOfTimeBalanceListDto day) => day.ChronologicalState);
		TimeAccountCorrectionsDto timeAccountCorrections = staffInfoExportSettings.TimeAccountCorrections;
		// Where the null-conditional operator is applied, a null category list becomes an empty
		// sequence through the null-coalescing fallback.
		return new TimeAccountCorrectionsDto
		{
			AutoFixedTimeAccountCorrections = timeAccountCorrections.AutoFixedTimeAccountCorrections?.Where((AutoFixedTimeAccountCorrectionDto correction) => dictionary[correction.WorkingDay] == WorkingDayChronologicalStateType.Home).ToList() ?? Enumerable.Empty<AutoFixedTimeAccountCorrectionDto>(),
			AutoIncludedOvertimeTimeAccountCorrections = timeAccountCorrections.AutoIncludedOvertimeTimeAccountCorrections.Where((AutoIncludedOvertimeTimeAccountCorrectionDto correction) => dictionary[correction.WorkingDay] == WorkingDayChronologicalStateType.Home).ToList() ?? Enumerable.Empty<AutoIncludedOvertimeTimeAccountCorrectionDto>(),
			AutoVariableTimeAccountCorrections = timeAccountCorrections.AutoVariableTimeAccountCorrections?.Where((AutoVariableTimeAccountCorrectionDto correction) => dictionary[correction.WorkingDay] == WorkingDayChronologicalStateType.Home).ToList() ?? Enumerable.Empty<AutoVariableTimeAccountCorrectionDto>(),
			FixedTimeAccountCorrections = timeAccountCorrections.FixedTimeAccountCorrections?.Where((FixedTimeAccountCorrectionDto correction) => dictionary[correction.WorkingDay] == WorkingDayChronologicalStateType.Home).ToList() ?? Enumerable.Empty<FixedTimeAccountCorrectionDto>(),
			HolidayTimeAccountCorrections = timeAccountCorrections.HolidayTimeAccountCorrections?.Where((HolidayTimeAccountCorrectionDto correction) => dictionary[correction.WorkingDay] == WorkingDayChronologicalStateType.Home).ToList() ?? Enumerable.Empty<HolidayTimeAccountCorrectionDto>(),
			PremiumTimeAccountCorrections = timeAccountCorrections.PremiumTimeAccountCorrections?.Where((PremiumTimeAccountCorrectionDto correction) => dictionary[correction.WorkingDay] == WorkingDayChronologicalStateType.Home).ToList() ?? Enumerable.Empty<PremiumTimeAccountCorrectionDto>(),
			VariableTimeAccountCorrections = timeAccountCorrections.VariableTimeAccountCorrections?.Where((VariableTimeAccountCorrectionDto correction) => dictionary[correction.WorkingDay] == WorkingDayChronologicalStateType.Home).ToList() ?? Enumerable.Empty<VariableTimeAccountCorrectionDto>()
		};
	}

	/// <summary>
	/// Builds the variable correction section: a resource header row, then one row per correction
	/// in ascending WorkingDay order with credited hours and comment. A null comment becomes an
	/// empty string, which the table builder skips.
	/// </summary>
	private IEnumerable<string[]> GetVariableTimeAccountCorrectionContent(IEnumerable<VariableTimeAccountCorrectionDto> corrections)
	{
		CheckUtils.EnsureNotNull(corrections);
		List<string[]> list = new List<string[]>
		{
			new string[1] { Resources.DetailedTimeAccountCorrection_VariableTimeAccountCorrection }
		};
		foreach (VariableTimeAccountCorrectionDto item in corrections.OrderBy((VariableTimeAccountCorrectionDto cor) => cor.WorkingDay))
		{
			list.Add(new string[3]
			{
				item.WorkingDay.ToString(),
				FormatUtils.FormatTimeSpanToHourMinuteString(item.CreditedHours, true),
				item.Comment ?? string.Empty
			});
		}
		return list;
	}

	/// <summary>
	/// Same layout as the variable section, but the time column shows FixedBalance.
	/// </summary>
	private IEnumerable<string[]> GetFixedTimeAccountCorrectionContent(IEnumerable<FixedTimeAccountCorrectionDto> corrections)
	{
		CheckUtils.EnsureNotNull(corrections);
		List<string[]> list = new List<string[]>
		{
			new string[1] { Resources.DetailedTimeAccountCorrection_FixedTimeAccountCorrection }
		};
		foreach (FixedTimeAccountCorrectionDto item in corrections.OrderBy((FixedTimeAccountCorrectionDto cor) => cor.WorkingDay))
		{
			list.Add(new string[3]
			{
				item.WorkingDay.ToString(),
				FormatUtils.FormatTimeSpanToHourMinuteString(item.FixedBalance, true),
				item.Comment ?? string.Empty
			});
		}
		return list;
	}

	/// <summary>
	/// Builds the holiday section in the order the corrections arrive, without sorting. Each
	/// correction's holiday definition ids are resolved to names from the settings'
	/// HolidayDefinitions and joined with ", ", so two matching ids give "NameA, NameB".
	/// </summary>
	private IEnumerable<string[]> GetHolidayTimeAccountCorrectionContent(StaffInfoExportSettingsDto staffInfoExportSettings)
	{
		IEnumerable<HolidayTimeAccountCorrectionDto> holidayTimeAccountCorrections = staffInfoExportSettings.TimeAccountCorrections.HolidayTimeAccountCorrections;
		IEnumerable<HolidayDefinitionDto> holidayDefinitionsInMonth = staffInfoExportSettings.HolidayDefinitions;
		List<string[]> list = new List<string[]>
		{
			new string[1] { Resources.DetailedTimeAccountCorrection_HolidayTimeAccountCorrection }
		};
		foreach (HolidayTimeAccountCorrectionDto item in holidayTimeAccountCorrections)
		{
			// First throws InvalidOperationException when an id has no matching definition, which
			// aborts the whole export.
			IEnumerable<string> source = from id in item.HolidayDefinitions
				select holidayDefinitionsInMonth.First((HolidayDefinitionDto holidayDefinition) => holidayDefinition.Id == id) into holidayDefinitions
				select holidayDefinitions.Name;
			list.Add(new string[3]
			{
				item.WorkingDay.ToString(),
				FormatUtils.FormatTimeSpanToHourMinuteString(item.Value, true),
				string.Join(", ", source)
			});
		}
		return list;
	}

	/// <summary>
	/// Builds the premium section in input order; the third column comes from the premium
	/// definition's short name rather than a comment.
	/// </summary>
	private IEnumerable<string[]> GetPremiumTimeAccountCorrectionContent(StaffInfoExportSettingsDto staffInfoExportSettings)
	{
		IEnumerable<PremiumTimeAccountCorrectionDto> allPremiumTimeAccountCorrections = staffInfoExportSettings.TimeAccountCorrections.PremiumTimeAccountCorrections;
		List<string[]> list = new List<string[]>
		{
			new string[1] { Resources.DetailedTimeAccountCorrection_PremiumTimeAccountCorrection }
		};
		foreach (PremiumTimeAccountCorrectionDto item in allPremiumTimeAccountCorrections)
		{
			list.Add(new string[3]
			{
				item.WorkingDay.ToString(),
				FormatUtils.FormatTimeSpanToHourMinuteString(item.Value, true),
				string.Join(", ", item.PremiumDefinition.ShortName)
			});
		}
		return list;
	}

	/// <summary>
	/// Automatic corrections may lack credited time; a null CreditedTimes is shown as zero instead
	/// of leaving the cell blank.
	/// </summary>
	private IEnumerable<string[]> GetAutoVariableTimeAccountCorrectionContent(IEnumerable<AutoVariableTimeAccountCorrectionDto> corrections)
	{
		CheckUtils.EnsureNotNull(corrections);
		List<string[]> list = new List<string[]>
		{
			new string[1] { Resources.DetailedTimeAccountCorrection_AutoVariableTimeAccountCorrection }
		};
		foreach (AutoVariableTimeAccountCorrectionDto item in corrections.OrderBy((AutoVariableTimeAccountCorrectionDto cor) => cor.WorkingDay))
		{
			list.Add(new string[3]
			{
				item.WorkingDay.ToString(),
				FormatUtils.FormatTimeSpanToHourMinuteString(item.CreditedTimes ?? TimeSpan.Zero, true),
				item.Comment ?? string.Empty
			});
		}
		return list;
	}

	/// <summary>
	/// Same layout and null handling as the auto variable section, under the auto fixed header.
	/// </summary>
	private IEnumerable<string[]> GetAutoFixedTimeAccountCorrectionContent(IEnumerable<AutoFixedTimeAccountCorrectionDto> corrections)
	{
		CheckUtils.EnsureNotNull(corrections);
		List<string[]> list = new List<string[]>
		{
			new string[1] { Resources.DetailedTimeAccountCorrection_AutoFixedTimeAccountCorrection }
		};
		foreach (AutoFixedTimeAccountCorrectionDto item in corrections.OrderBy((AutoFixedTimeAccountCorrectionDto cor) => cor.WorkingDay))
		{
			list.Add(new string[3]
			{
				item.WorkingDay.ToString(),
				FormatUtils.FormatTimeSpanToHourMinuteString(item.CreditedTimes ?? TimeSpan.Zero, true),
				item.Comment ?? string.Empty
			});
		}
		return list;
	}

	/// <summary>
	/// Same layout and null handling as the auto variable section, under the included overtime
	/// header.
	/// </summary>
	private IEnumerable<string[]> GetAutoIncludedOvertimeTimeAccountCorrectionContent(IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto> corrections)
	{
		CheckUtils.EnsureNotNull(corrections);
		List<string[]> list = new List<string[]>
		{
			new string[1] { Resources.DetailedTimeAccountCorrection_AutoIncludedOvertimeTimeAccountCorrection }
		};
		foreach (AutoIncludedOvertimeTimeAccountCorrectionDto item in corrections.OrderBy((AutoIncludedOvertimeTimeAccountCorrectionDto cor) => cor.WorkingDay))
		{
			list.Add(new string[3]
			{
				item.WorkingDay.ToString(),
				FormatUtils.FormatTimeSpanToHourMinuteString(item.CreditedTimes ?? TimeSpan.Zero, true),
				item.Comment ?? string.Empty
			});
		}
		return list;
	}

	/// <summary>
	/// Regular cells use the configured size in normal weight, for example 8 points.
	/// </summary>
	private Block GetTableBlock(string cellText)
	{
		return CreateBlock(cellText, isBold: false, configuration.FontSizeOfTimeBalanceList);
	}

	/// <summary>
	/// Headers are bold and two points larger than body cells, so a configured 8 gives 10.
	/// </summary>
	private Block GetTableHeaderBlock(string cellText)
	{
		return CreateBlock(cellText, isBold: true, configuration.FontSizeOfTimeBalanceList + 2.0);
	}

	/// <summary>
	/// Every cell block gets 3 points of spacing above and below and 5 points of indent on each
	/// side; these margins are part of the width measured for the cell's preferred width.
	/// </summary>
	private Block CreateBlock(string text, bool isBold, double fontSize)
	{
		Block block = new Block
		{
			SpacingBefore = 3.0,
			SpacingAfter = 3.0,
			RightIndent = 5.0,
			LeftIndent = 5.0
		};
		TextFragment element = CreateTextFragment(text, fontSize, isBold);
		block.Insert(element);
		return block;
	}
}
}
