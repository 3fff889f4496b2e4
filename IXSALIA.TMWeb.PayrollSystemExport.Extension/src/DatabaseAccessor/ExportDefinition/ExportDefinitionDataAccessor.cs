using System;
using System.Collections.Generic;
using System.Linq;

using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.ExportDefinition
{
    #region Interface

    /// <summary>
    /// Accessor for export definitions which is not related to a specific payroll system type
    /// </summary>
    public class ExportDefinitionDataAccessor : BaseDataAccessor, IExportDefinitionDataAccessor
    {
        #region Constructors

        /// <summary>
        /// Creates a new ExportDefinitionDataAccessor
        /// </summary>
        /// <param name="entities">the entities used to access database</param>
        public ExportDefinitionDataAccessor(TMWebEntities entities)
            : base(entities)
        {
        }

        #endregion

        #region Methods

        #region Get

        /// <summary>
        /// Gets all export definitions for exporting wages to the given payroll system
        /// </summary>
        /// <param name="payrollSystemType">the payroll system</param>
        /// <returns>all export definitions for the given payroll system</returns>
        /// <exception cref="NotSupportedException">if payroll system handling accessor not supported</exception>
        public IEnumerable<GetCommonExportDefinitionDto> GetExportDefinitionsForPayrollSystem(PayrollSystemType payrollSystemType)
        {
            // Each supported payroll system has its own entity set, and all of them map to the
            // same common DTO.
            switch (payrollSystemType)
            {
                case PayrollSystemType.DatevLohnUndGehalt:
                    // The first ToList loads every row so that the DTO constructor runs in memory
                    // rather than inside the LINQ to Entities query.
                    return this.Entities.DalugExportDefinitionEntities
                        .ToList()
                        .Select(entity => new GetCommonExportDefinitionDto(entity))
                        .ToList();
                case PayrollSystemType.DatevLodas:
                    return this.Entities.LodasExportDefinitionEntities
                        .ToList()
                        .Select(entity => new GetCommonExportDefinitionDto(entity))
                        .ToList();
                case PayrollSystemType.Lexware:
                    return this.Entities.LexwareExportDefinitionEntities
                        .ToList()
                        .Select(entity => new GetCommonExportDefinitionDto(entity))
                        .ToList();
                // Any PayrollSystemType without a case, including values added to the enum later,
                // ends here. Supporting a new system needs a new case here.
                default:
                    throw new NotSupportedException("Payroll sytem type not supported: " + payrollSystemType);
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
