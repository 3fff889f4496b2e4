/*
 * Builds a spreadsheet export of staff master data with one worksheet: one row per staff report,
 * with columns for common, contact, accounting, miscellaneous and custom master data, the assigned
 * user and the assigned contract. GenerateFile obtains a configured workbook, adds a sheet and
 * hands it to WriteContentToWorksheet. That method asks GenerateColumnDefinitions for the ordered
 * column list, writes the header, pairs each report with its contract from the settings' contract
 * list, and writes one row per pair. Each column is a ColumnDefinition whose Selector turns a
 * StaffDataReportTuple into a cell value, so the row layout comes entirely from the definition
 * list order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebExporter.Interfaces.Evaluation;
using IXSALIA.TMWeb.TMWebExporter.Model.Contract;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport;
using IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.XLSX.GenericTable;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Evaluation
{
    using Resources = IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Properties.Resources;
    /// <summary>
    /// Implements IStaffDataReportExporter. Workbook creation and stream output come from
    /// GenerateConfiguredWorkbook and GenerateExportFile; this class only fills the worksheet and
    /// defines its columns.
    /// </summary>
    public class TelerikStaffDataReportExporter : BaseEvaluationExporter, IStaffDataReportExporter
    {
        #region Constructors

        /// <summary>
        /// Needs no arguments or state; everything the export uses arrives through the settings
        /// passed to GenerateFile.
        /// </summary>
        public TelerikStaffDataReportExporter() { }

        #endregion

        #region IStaffDataReportExporter implementation

        /// <summary>
        /// Entry point: returns the finished export as a stream built from the staff reports,
        /// contracts and custom master data definitions in the settings.
        /// </summary>
        public Stream GenerateFile(StaffDataReportExportParametersDto settings)
        {
            // Null check on settings before any workbook is created, so a missing argument fails
            // before spreadsheet resources are allocated.
            CheckUtils.EnsureNotNull(settings);
            // The workbook is disposed when the using block ends, so the export stream must be
            // produced inside it, as the return statement below does.
            using (var workbook = this.GenerateConfiguredWorkbook())
            {
                // A single worksheet is added and receives all content; the report has no further
                // sheets.
                var workSheet = workbook.Worksheets.Add();
                this.WriteContentToWorksheet(workSheet, settings);

				// Serializing happens only after WriteContentToWorksheet has finished, so the
				// stream holds the complete header, all rows and the sheet settings applied at the
				// end of that method.
				return this.GenerateExportFile(workbook, settings);
			}
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the worksheet: header first, then one data row per entry of
        /// settings.EvaluationData in enumeration order, then sheet-level settings. An empty
        /// EvaluationData still produces the header row.
        /// </summary>
        private void WriteContentToWorksheet(Worksheet worksheet, StaffDataReportExportParametersDto settings)
        {
            CheckUtils.EnsureNotNull(worksheet, settings);
            // The column list is built once and shared by the header and every data row, so header
            // captions and cell values stay aligned by position.
            var columnsDefinitions = this.GenerateColumnDefinitions(settings);
            // The header row wraps its text and uses height 40, so long captions, including
            // user-defined custom column names, break over lines instead of widening the columns.
            var writer = new TableWriter<StaffDataReportTuple>(worksheet, columnsDefinitions)
            {
                HeaderRowSettings = new HeaderRowSettings()
                {
                    IsWrapped = true,
                    Height = 40
                }
            };
            // Must precede the row loop so the header occupies the first row and data rows follow
            // it.
            writer.WriteHeader();
            // Each report becomes exactly one row; the contract lookup below happens per row, so
            // its cost grows with both the number of reports and the number of contracts.
            foreach (var s in settings.EvaluationData)
            {
                // Stays null when the staff member has no current assignment or when no contract
                // in settings.Contracts has the assigned id; the contract number and name columns
                // then receive null.
                var assignedContract = (BasicContractDto)null;
                // Null-conditional access: a missing CurrentContractAssignment yields a null id
                // instead of throwing, which skips the lookup below.
                var idOfAssignedContract = s.CurrentContractAssignment?.ContractId;
                // Only a present id triggers the search; with duplicate contract ids
                // FirstOrDefault takes the first match in list order.
                if (idOfAssignedContract != null)
                    assignedContract = settings.Contracts.FirstOrDefault(contract => contract.Id == idOfAssignedContract.Value);

                // Pairs the report with its looked-up contract so each column selector needs only
                // one argument per row.
                var tuple = new StaffDataReportTuple()
                {
                    StaffDataReport = s, 
                    AssignedContract = assignedContract
                };
                // Runs every column's Selector against the tuple and writes the results as the
                // next row.
                writer.WriteDataTuple(tuple);
            }
            // Applied after all rows are written, with the value 3 passed to the writer's
            // frozen-pane setting.
            writer.UseFrozenPane(3);
            // Also called after all rows exist, with 40 passed to the writer's automatic column
            // width setting.
            writer.SetAutoColumnWidth(40);
        }

        #endregion

        #region Column definitions

        /// <summary>
        /// Assembles the full column list in fixed group order; the position of each group here is
        /// its position in the sheet. The fixed groups give 10 + 10 + 11 + 3 + 3 + 4 = 41 columns,
        /// plus one per custom definition.
        /// </summary>
        private IEnumerable<ColumnDefinition<StaffDataReportTuple>> GenerateColumnDefinitions(StaffDataReportExportParametersDto settings)
        {
            CheckUtils.EnsureNotNull(settings);
            var columnDefinitions = new List<ColumnDefinition<StaffDataReportTuple>>();
            // Groups are appended in this order: common, contact details, accounting,
            // miscellaneous with custom columns, assigned user, assigned contract. Reordering
            // these calls reorders the sheet columns.
            columnDefinitions.AddRange(this.GetColumnDefinitionsForCommonMasterData());
            columnDefinitions.AddRange(this.GetColumnDefinitionsForContactDetailsMasterData());
            columnDefinitions.AddRange(this.GetColumnDefinitionsForAccountingMasterData());
            // The only group that depends on the settings: custom definitions add columns after
            // the three fixed miscellaneous ones. Example: with two custom definitions they become
            // columns 35 and 36 (after 10 + 10 + 11 + 3 fixed columns), and the sheet has 43
            // columns.
            columnDefinitions.AddRange(this.GetColumnDefinitionsForMiscMasterData(settings.CustomStaffMasterDataDefinitions));
            columnDefinitions.AddRange(this.GetColumnDefinitionsForAssignedUser());
            columnDefinitions.AddRange(this.GetColumnDefinitionsForAssignedContract());
            // Returned as a List, so the caller enumerates a materialized sequence and the
            // per-group arrays are not rebuilt.
            return columnDefinitions;
        }

        /// <summary>
        /// Ten identity and date columns read from MasterData.Common; the selectors dereference
        /// MasterData and Common without null checks, so each report must carry both.
        /// </summary>
        private IEnumerable<ColumnDefinition<StaffDataReportTuple>> GetColumnDefinitionsForCommonMasterData()
        {
            var commonMasterDataColumnDefinitions = new ColumnDefinition<StaffDataReportTuple>[]
            {
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    // Integer columns set IntCellFormat and date columns DateCellFormat; text
                    // columns leave Format unset. IdentificationToken uses CreateLongCellValue but
                    // the same integer format.
                    ColumnType = ColumnType.StaffDataReport_StaffNumber,
                    Selector = dataTuple => Eq3CellValueFactory.CreateIntegerCellValue(dataTuple.StaffDataReport.MasterData.Common.StaffNumber),
                    Header = Resources.StaffDataReportHeader_StaffNumber,
                    Format = ColumnDefinitionUtils.IntCellFormat,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Forename,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Common.Forename),
                    Header = Resources.StaffDataReportHeader_Forename,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Surname,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Common.Surname),
                    Header = Resources.StaffDataReportHeader_Surname,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Salutation,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(TranslationUtils.TranslateGenderTypeAsSalutation(dataTuple.StaffDataReport.MasterData.Common.Salutation)),
                    Header = Resources.StaffDataReportHeader_Salutation,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Title,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Common.Title),
                    Header = Resources.StaffDataReportHeader_Title,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_IdentificationToken,
                    Selector = dataTuple => Eq3CellValueFactory.CreateLongCellValue(dataTuple.StaffDataReport.MasterData.Common.IdentificationToken),
                    Header = Resources.StaffDataReportHeader_IdentificationToken,
                    Format = ColumnDefinitionUtils.IntCellFormat
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_NfcIdentificationToken,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Common.NfcIdentificationToken),
                    Header = Resources.StaffDataReportHeader_NfcIdentificationToken,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_BirthDate,
                    Selector = dataTuple => Eq3CellValueFactory.CreateDateCellValue(dataTuple.StaffDataReport.MasterData.Common.BirthDate),
                    Header = Resources.StaffDataReportHeader_BirthDate,
                    Format = ColumnDefinitionUtils.DateCellFormat
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_CommencementOfWorkDate,
                    Selector = dataTuple => Eq3CellValueFactory.CreateDateCellValue(dataTuple.StaffDataReport.MasterData.Common.CommencementOfWorkDate),
                    Header = Resources.StaffDataReportHeader_CommencementOfWorkDate,
                    Format = ColumnDefinitionUtils.DateCellFormat
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_LeavingDate,
                    Selector = dataTuple => Eq3CellValueFactory.CreateDateCellValue(dataTuple.StaffDataReport.MasterData.Common.LeavingDate),
                    Header = Resources.StaffDataReportHeader_LeavingDate,
                    Format = ColumnDefinitionUtils.DateCellFormat
                }
            };
            // Returned as an array; the order of the initializer is the order of these columns in
            // the sheet.
            return commonMasterDataColumnDefinitions;
        }

        /// <summary>
        /// Ten address and contact columns read from MasterData.ContactDetails, all as text except
        /// the final boolean flag.
        /// </summary>
        private IEnumerable<ColumnDefinition<StaffDataReportTuple>> GetColumnDefinitionsForContactDetailsMasterData()
        {
            var contactDetailsMasterDataColumnDefinitions = new ColumnDefinition<StaffDataReportTuple>[]
            {
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    // Street, house number and postal code are written as text cells, so values
                    // keep their exact characters as stored in the report.
                    ColumnType = ColumnType.StaffDataReport_Street,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.Street),
                    Header = Resources.StaffDataReportHeader_Street,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_HouseNumber,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.HouseNumber),
                    Header = Resources.StaffDataReportHeader_HouseNumber,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_PostalCode,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.PostalCode),
                    Header = Resources.StaffDataReportHeader_PostalCode,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Town,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.Town),
                    Header = Resources.StaffDataReportHeader_Town,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_State,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.State),
                    Header = Resources.StaffDataReportHeader_State,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Country,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.Country),
                    Header = Resources.StaffDataReportHeader_Country,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_TelephoneNumber,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.TelephoneNumber),
                    Header = Resources.StaffDataReportHeader_TelephoneNumber,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_MobilePhoneNumber,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.MobilePhoneNumber),
                    Header = Resources.StaffDataReportHeader_MobilePhoneNumber,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Email,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.Email),
                    Header = Resources.StaffDataReportHeader_Email,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_IsEmailOnlyInformative,
                    Selector = dataTuple => Eq3CellValueFactory.CreateBoolCellValue(dataTuple.StaffDataReport.MasterData.ContactDetails.IsEmailOnlyInformative),
                    Header = Resources.StaffDataReportHeader_IsEmailOnlyInformative,
                }
            };
            return contactDetailsMasterDataColumnDefinitions;
        }

        /// <summary>
        /// Eleven personal and banking columns read from MasterData.Accounting; only
        /// AmountOfChildren is numeric, the rest are text.
        /// </summary>
        private IEnumerable<ColumnDefinition<StaffDataReportTuple>> GetColumnDefinitionsForAccountingMasterData()
        {
            var accountingMasterDataColumnDefinitions = new ColumnDefinition<StaffDataReportTuple>[]
            {
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    // Marital status is written as stored, unlike Salutation and ContractType,
                    // which pass through TranslationUtils before becoming text.
                    ColumnType = ColumnType.StaffDataReport_MaritalStatus,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.MaritalStatus),
                    Header = Resources.StaffDataReportHeader_MaritalStatus,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_AmountOfChildren,
                    Selector = dataTuple => Eq3CellValueFactory.CreateIntegerCellValue(dataTuple.StaffDataReport.MasterData.Accounting.AmountOfChildren),
                    Header = Resources.StaffDataReportHeader_AmountOfChildren,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Citizenship,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.Citizenship),
                    Header = Resources.StaffDataReportHeader_Citizenship,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_ReligiousDenomination,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.ReligiousDenomination),
                    Header = Resources.StaffDataReportHeader_ReligiousDenomination,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_IBAN,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.IBAN),
                    Header = Resources.StaffDataReportHeader_IBAN,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_BIC,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.BIC),
                    Header = Resources.StaffDataReportHeader_BIC,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Bank,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.Bank),
                    Header = Resources.StaffDataReportHeader_Bank,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Depositor,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.Depositor),
                    Header = Resources.StaffDataReportHeader_Depositor,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_HealthInsuranceCompany,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.HealthInsuranceCompany),
                    Header = Resources.StaffDataReportHeader_HealthInsuranceCompany,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_HealthInsuranceNumber,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.HealthInsuranceNumber),
                    Header = Resources.StaffDataReportHeader_HealthInsuranceNumber,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_NationalInsuranceNumber,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Accounting.NationalInsuranceNumber),
                    Header = Resources.StaffDataReportHeader_NationalInsuranceNumber,
                }
            };

            return accountingMasterDataColumnDefinitions;
        }

        /// <summary>
        /// Three fixed miscellaneous columns followed by one column per custom master data
        /// definition, in the order the definitions are enumerated. A List is used here, unlike the
        /// other groups, because the column count depends on the input.
        /// </summary>
        private IEnumerable<ColumnDefinition<StaffDataReportTuple>> GetColumnDefinitionsForMiscMasterData(IEnumerable<CustomStaffMasterDataDefinitionDto> customStaffMasterDataDefinitions)
        {
            // Null check on the custom definitions before they are enumerated; an empty sequence
            // simply leaves the three fixed columns.
            CheckUtils.EnsureNotNull(customStaffMasterDataDefinitions);
            // The fixed Occupation, Qualification and ContractType columns always come before any
            // custom column.
            var miscMasterDataColumnDefinitions = new List<ColumnDefinition<StaffDataReportTuple>>
            {
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Occupation,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Misc.Occupation),
                    Header = Resources.StaffDataReportHeader_Occupation,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_Qualification,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Misc.Qualification),
                    Header = Resources.StaffDataReportHeader_Qualification,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_ContractType,
                    Selector = dataTuple =>
                    {
                        // ContractType is nullable: null becomes an empty string, and any present
                        // value is translated into display text by
                        // TranslationUtils.TranslateContractType.
                        var contractType = dataTuple.StaffDataReport.MasterData.Misc.ContractType;
                        return (Eq3CellValueFactory.CreateTextCellValue(contractType == null ? string.Empty : TranslationUtils.TranslateContractType(contractType.Value)));
                    },
                    Header = Resources.StaffDataReportHeader_ContractType,
                }
            };
            // Each definition yields one column whose caption is the definition's Name rather than
            // a resource string.
            foreach (var customStaffMasterDataDefinition in customStaffMasterDataDefinitions)
            {
                // All custom columns share one ColumnType and differ by SubKey, set to the
                // definition id. The lambda captures the foreach variable; since each iteration
                // has its own variable in C#, every column's selector looks up its own definition
                // id. A report with no value for that id passes null to CreateTextCellValue; with
                // several values for one id the first wins.
                var column = new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_CustomStaffMasterDataDefinition,
                    SubKey = customStaffMasterDataDefinition.Id,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.MasterData.Misc.CustomStaffMasterDataValues.FirstOrDefault(x => x.DefinitionId == customStaffMasterDataDefinition.Id)?.Value),
                    Header = customStaffMasterDataDefinition.Name
                };
                // Appended after the fixed columns, so custom columns keep the enumeration order
                // of the definitions.
                miscMasterDataColumnDefinitions.Add(column);
            }
            // Fixed columns plus one per definition: with no definitions, three columns.
            return miscMasterDataColumnDefinitions;
        }

        /// <summary>
        /// Three columns about application access: the assigned user's name followed by two boolean
        /// permission flags read directly from the report.
        /// </summary>
        private IEnumerable<ColumnDefinition<StaffDataReportTuple>> GetColumnDefinitionsForAssignedUser()
        {
            var assignedUserColumnDefinitions = new ColumnDefinition<StaffDataReportTuple>[]
            {
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    // AssignedUser may be null; the null-conditional passes null to the cell
                    // factory instead of throwing for staff without a user.
                    ColumnType = ColumnType.StaffDataReport_UserName,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.StaffDataReport.AssignedUser?.UserName),
                    Header = Resources.StaffDataReportHeader_UserName,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_IsAlloedToUseApps,
                    Selector = dataTuple => Eq3CellValueFactory.CreateBoolCellValue(dataTuple.StaffDataReport.IsAllowedToUseApp),
                    Header = Resources.StaffDataReportHeader_IsAllowedToUseApps,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_IsAlloedToUseApps,
                    Selector = dataTuple => Eq3CellValueFactory.CreateBoolCellValue(dataTuple.StaffDataReport.IsAllowedToUseWorkflow),
                    Header = Resources.StaffDataReportHeader_IsAllowedToUseWorkflow,
                }
            };
            return assignedUserColumnDefinitions;
        }

        /// <summary>
        /// Four contract columns. Number and name come from the contract looked up per row in
        /// WriteContentToWorksheet, while the start and end dates come from the report's own
        /// CurrentContractAssignment.
        /// </summary>
        private IEnumerable<ColumnDefinition<StaffDataReportTuple>> GetColumnDefinitionsForAssignedContract()
        {
            var assignedContractColumnDefinitions = new ColumnDefinition<StaffDataReportTuple>[]
            {
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    // Null when no contract was found for the row, including when an assignment
                    // exists but its id is missing from settings.Contracts; in that case the From
                    // and To columns below still show the assignment's dates.
                    ColumnType = ColumnType.StaffDataReport_ContractNumber,
                    Selector = dataTuple => Eq3CellValueFactory.CreateIntegerCellValue(dataTuple.AssignedContract?.Number),
                    Header = Resources.StaffDataReportHeader_ContractNumber,
                    Format = ColumnDefinitionUtils.IntCellFormat,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_ContractName,
                    Selector = dataTuple => Eq3CellValueFactory.CreateTextCellValue(dataTuple.AssignedContract?.Name),
                    Header = Resources.StaffDataReportHeader_ContractName
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_ContractFrom,
                    Selector = dataTuple => Eq3CellValueFactory.CreateDateCellValue(dataTuple.StaffDataReport.CurrentContractAssignment?.Start),
                    Header = Resources.StaffDataReportHeader_ContractFrom,
                    Format = ColumnDefinitionUtils.DateCellFormat,
                },
                new ColumnDefinition<StaffDataReportTuple>()
                {
                    ColumnType = ColumnType.StaffDataReport_ContractTo,
                    Selector = dataTuple => Eq3CellValueFactory.CreateDateCellValue(dataTuple.StaffDataReport.CurrentContractAssignment?.End),
                    Header = Resources.StaffDataReportHeader_ContractTo,
                    Format = ColumnDefinitionUtils.DateCellFormat,
                }
            };
            // Returned as the final group, so the contract columns are always the last columns of
            // the sheet.
            return assignedContractColumnDefinitions;
        }

        #endregion

        #region Constants

        /// <summary>
        /// Static, so all instances of the exporter share one logger, created once when the type is
        /// initialized.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<TelerikStaffDataReportExporter>();

        #endregion

        #region Private helper classes

        /// <summary>
        /// Per-row input for every Selector: the report together with its resolved contract, built
        /// fresh for each row in WriteContentToWorksheet.
        /// </summary>
        private class StaffDataReportTuple
        {
            #region Properties

            /// <summary>
            /// Always set from the current element of EvaluationData; almost every selector reads
            /// through it.
            /// </summary>
            public StaffDataReportDto StaffDataReport { get; set; }

            /// <summary>
            /// Null when the report has no current assignment or no contract with that id exists;
            /// only the contract number and name selectors read it, both through null-conditional
            /// access.
            /// </summary>
            public BasicContractDto AssignedContract { get; set; }

            #endregion
        }

        #endregion
    }
}
