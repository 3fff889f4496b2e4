/*
 * Reads and assigns, per contract, which export definition of a payroll system
 * (DatevLohnUndGehalt, DatevLodas or Lexware) the contract uses, together with the contract's
 * IsRelevantForExport flag. Both public methods go through GetContract, which loads the contract
 * with its ContractExportDefinitions row and eagerly includes only the definition for the
 * requested system. It throws ContractNotFoundException or NotSupportedException before anything
 * else happens. Writes change the per-system foreign key ids on that row, not the navigation
 * properties. A null id clears the link via RemoveExportDefinition; a non-null id is first checked
 * with CheckExportDefinitionExists. Each write path ends in a single SaveChanges.
 */
using System;
using System.Data.Entity;
using System.Linq;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Contract;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.ExportDefinition;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Contract;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Contract;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Dalug;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lexware;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.ExportDefinition.Lodas;
using IXSALIA.TMWeb.TMWebException.Contract;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using ContractEntity = IXSALIA.TMWeb.TMWebEntityModel.Contract.Contract;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Contract
{
    public class ExportDefinitionsOfContractDataAccessor : BaseDataAccessor, IExportDefinitionsOfContractDataAccessor
    {
        public ExportDefinitionsOfContractDataAccessor(TMWebEntities entities) : base(entities)
        {
        }

        public CommonExportSettingsOfContractDto GetExportDefinitionOfContract(long contractId, PayrollSystemType payrollSystemType)
        {
            // Loaded untracked because this path only reads. GetContract rejects the same
            // unsupported types, so the default branch below is not reached for any value
            // GetContract accepts.
            ContractEntity contractEntity = this.GetContract(contractId, payrollSystemType, isTracking: false);

            // A contract with no ContractExportDefinitions row still reports its
            // IsRelevantForExport flag, just without a definition.
            if (contractEntity.ContractExportDefinitions == null)
            {
                return new CommonExportSettingsOfContractDto()
                {
                    ExportDefinition = null,
                    ShouldExport = contractEntity.IsRelevantForExport
                };
            }

            ExportDefinitionEntity exportDefinitionEntity;

            // Only the navigation property that GetContract included for this system is read; the
            // other systems' definitions are not loaded by that query.
            switch (payrollSystemType)
            {
                case PayrollSystemType.DatevLohnUndGehalt:
                    exportDefinitionEntity = contractEntity.ContractExportDefinitions.DalugExportDefinition;
                    break;
                case PayrollSystemType.DatevLodas:
                    exportDefinitionEntity = contractEntity.ContractExportDefinitions.LodasExportDefinition;
                    break;
                case PayrollSystemType.Lexware:
                    exportDefinitionEntity = contractEntity.ContractExportDefinitions.LexwareExportDefinition;
                    break;
                default:
                    throw new NotSupportedException("PayrollSystemType: " + payrollSystemType.ToString());
            }

            // The ContractExportDefinitions row can exist without a definition for this system,
            // for example when only a Lexware definition is linked and DatevLodas is asked for.
            if (exportDefinitionEntity != null)
            {
                return new CommonExportSettingsOfContractDto()
                {
                    ExportDefinition = new GetCommonExportDefinitionDto(exportDefinitionEntity),
                    ShouldExport = contractEntity.IsRelevantForExport
                };
            }

            return new CommonExportSettingsOfContractDto()
            {
                ExportDefinition = null,
                ShouldExport = contractEntity.IsRelevantForExport
            };
        }

        /// <summary>
        /// isTracking is false for reads and true for SetExportDefinitionOfContract, which changes
        /// this entity and saves it through the same context.
        /// </summary>
        private ContractEntity GetContract(long contractId, PayrollSystemType payrollSystemType, bool isTracking)
        {
            IQueryable<ContractEntity> contracts = Entities.Contracts;

            if (!isTracking)
            {
                contracts = contracts.AsNoTracking();
            }

            // ContractExportDefinitions is included for every system so that the per-system
            // include below can reach through it.
            contracts = contracts.Include(contractEntity => contractEntity.ContractExportDefinitions);

            switch (payrollSystemType)
            {
                case PayrollSystemType.DatevLohnUndGehalt:
                    contracts = contracts.Include(contractEntity =>
                        contractEntity.ContractExportDefinitions.DalugExportDefinition);
                    break;
                case PayrollSystemType.DatevLodas:
                    contracts = contracts.Include(contractEntity =>
                        contractEntity.ContractExportDefinitions.LodasExportDefinition);
                    break;
                case PayrollSystemType.Lexware:
                    contracts = contracts.Include(contractEntity =>
                        contractEntity.ContractExportDefinitions.LexwareExportDefinition);
                    break;

                default:
                    throw new NotSupportedException("PayrollSystemType: " + payrollSystemType.ToString());
            }

            // The includes and the id filter run as one query; a missing id becomes
            // ContractNotFoundException rather than a null return.
            var contract = contracts.FirstOrDefault(contractEntity => contractEntity.Id == contractId);

            if (contract == null)
            {
                throw new ContractNotFoundException(contractId);
            }

            return contract;
        }

        public void SetExportDefinitionOfContract(long contractId, PayrollSystemType payrollSystemType, SetExportDefinitionOfContractDto setExportDefinitionOfContractDto)
        {
            // Tracked so that the flag change and the foreign key ids set below are picked up by
            // SaveChanges.
            ContractEntity contractEntity = this.GetContract(contractId, payrollSystemType, isTracking: true);

            // Set before branching, so both the clear path and the assign path save it. If
            // CheckExportDefinitionExists throws, this call saves nothing.
            contractEntity.IsRelevantForExport = setExportDefinitionOfContractDto.IsRelevantForExport;

            if (setExportDefinitionOfContractDto.ExportDefintionId == null)
            {
                // Clears only this system's link; links for other systems and the
                // ContractExportDefinitions row itself remain.
                this.RemoveExportDefinition(contractId, payrollSystemType);

                this.Entities.SaveChanges();
                return;
            }

            // Throws ExportDefinitionNotFoundException before any save when the id is missing from
            // this system's table. For example, an id that exists only among Lexware definitions
            // fails when the type is DatevLodas.
            this.CheckExportDefinitionExists(setExportDefinitionOfContractDto.ExportDefintionId.Value, payrollSystemType);

            // This is the contract's first link for any system, so the row is created and tied to
            // the tracked contract through its Contract navigation property. It is then saved
            // together with the contract update.
            if (contractEntity.ContractExportDefinitions == null)
            {
                contractEntity.ContractExportDefinitions = new ContractExportDefinitionsEntity()
                {
                    Contract = contractEntity
                };
            }

            // Only the id is set, so the definition entity need not be loaded; ids for the other
            // systems are left as they are.
            switch (payrollSystemType)
            {
                case PayrollSystemType.DatevLohnUndGehalt:
                    contractEntity.ContractExportDefinitions.DalugExportDefinitionId =
                        setExportDefinitionOfContractDto.ExportDefintionId.Value;
                    break;
                case PayrollSystemType.DatevLodas:
                    contractEntity.ContractExportDefinitions.LodasExportDefinitionId =
                        setExportDefinitionOfContractDto.ExportDefintionId.Value;
                    break;
                case PayrollSystemType.Lexware:
                    contractEntity.ContractExportDefinitions.LexwareExportDefinitionId =
                        setExportDefinitionOfContractDto.ExportDefintionId.Value;
                    break;

                default:
                    throw new NotSupportedException("PayrollSystemType: " + payrollSystemType.ToString());
            }

            this.Entities.SaveChanges();
        }

        /// <summary>
        /// Each payroll system keeps its definitions in its own table, so the check must query the
        /// table that matches the type.
        /// </summary>
        private void CheckExportDefinitionExists(long exportDefintionId, PayrollSystemType payrollSystemType)
        {
            bool exists;

            switch (payrollSystemType)
            {
                case PayrollSystemType.DatevLohnUndGehalt:
                    exists = Entities.DalugExportDefinitionEntities.Any(exportDefinition => exportDefinition.Id == exportDefintionId);
                    break;
                case PayrollSystemType.DatevLodas:
                    exists = Entities.LodasExportDefinitionEntities.Any(exportDefinition => exportDefinition.Id == exportDefintionId);
                    break;
                case PayrollSystemType.Lexware:
                    exists = Entities.LexwareExportDefinitionEntities.Any(exportDefinition => exportDefinition.Id == exportDefintionId);
                    break;

                default:
                    throw new NotSupportedException("PayrollSystemType: " + payrollSystemType.ToString());
            }

            if (!exists)
            {
                throw new ExportDefinitionNotFoundException();
            }
        }

        /// <summary>
        /// Queries the same context without AsNoTracking, so changes apply to the contract already
        /// tracked by the caller. This method does not save; the caller's SaveChanges persists the
        /// cleared id.
        /// </summary>
        private void RemoveExportDefinition(long contractId, PayrollSystemType payrollSystemType)
        {
            var contract = this.Entities.Contracts.Include(contractEntity => contractEntity.ContractExportDefinitions)
                .FirstOrDefault(contractEntity => contractEntity.Id == contractId);

            if (contract == null)
            {
                throw new ContractNotFoundException(contractId);
            }

            // Without a ContractExportDefinitions row there is no link to clear.
            if (contract.ContractExportDefinitions == null)
            {
                return;
            }

            switch (payrollSystemType)
            {
                case PayrollSystemType.DatevLohnUndGehalt:
                    contract.ContractExportDefinitions.DalugExportDefinitionId = null;
                    break;
                case PayrollSystemType.DatevLodas:
                    contract.ContractExportDefinitions.LodasExportDefinitionId = null;
                    break;
                case PayrollSystemType.Lexware:
                    contract.ContractExportDefinitions.LexwareExportDefinitionId = null;
                    break;

                // The only caller has already passed the type through GetContract, which throws
                // for unsupported values.
                default:
                    break;
            }
        }
    }
}
