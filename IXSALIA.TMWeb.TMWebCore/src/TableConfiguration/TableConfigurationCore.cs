/*
 * Loads and saves table view and print configurations, both per user and as customer-wide
 * defaults, through the data accessor, and validates each configuration before it is written.
 * Reading a user's view configuration falls back to the customer default when nothing is stored
 * for that user. The customer default in turn falls back to a predefined configuration when no
 * default is stored. Stored view configurations go through AdjustTableViewConfigurationAsync on
 * read, and if that reports a change, the adjusted configuration is saved back before it is
 * returned. The module-specific cores and the premium definition core are held behind Lazy
 * wrappers, so none of them is created while this class is being built.
 */
namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration
{
	using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
	using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
	using IXSALIA.TMWeb.TMWebException.TableConfiguration;
	using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

	using System;
	using System.Threading;
	using System.Threading.Tasks;

	using IXSALIA.TMWeb.TMWebCoreInterfaces.Premium;

	public partial class TableConfigurationCore : ITableConfigurationCore
	{
		/// <summary>
		/// This is the only dependency taken directly, and every read and write in this part of the
		/// class goes through it.
		/// </summary>
		private readonly ITableConfigurationDataAccessor tableConfigurationDataAccessor;

		/// <summary>
		/// Held as Lazy so that building this core does not create the module core; it is resolved
		/// the first time the matching property below reads Value.
		/// </summary>
		private readonly Lazy<ITableConfigurationCoreForEvaluationDistributionModuleBase> lazyTableConfigurationCoreForEvaluationDistributionModuleBase;

		private readonly Lazy<ITableConfigurationCoreForBossDistributionModuleBase> lazyTableConfigurationCoreForBossDistributionModuleBase;

		private readonly Lazy<ITableConfigurationCoreForStaffGroupingDistributionModuleBase> lazyTableConfigurationCoreForStaffGroupingDistributionModule;

		private readonly Lazy<ITableConfigurationCoreForAppRestrictionDistributionModuleBase> lazyTableConfigurationCoreForAppRestrictionDistributionModuleBase;

		private readonly Lazy<ITableConfigurationCoreForPayrollSystemExportDistributionModuleBase> lazyTableConfigurationCoreForPayrollSystemExportDistributionModuleBase;

		private readonly Lazy<ITableConfigurationCoreForWorkflowDistributionModuleBase> lazyTableConfigurationCoreForWorkflowDistributionModuleBase;

		private readonly Lazy<ITableConfigurationCoreForShiftDistributionModuleBase> lazyTableConfigurationCoreForShiftDistributionModuleBase;

		private readonly Lazy<IPremiumDefinitionCore> lazyPremiumDefinitionCore;

		/// <summary>
		/// Each read of these properties goes through Lazy.Value, so the first access creates the
		/// instance and later accesses return that same cached instance.
		/// </summary>
		private ITableConfigurationCoreForEvaluationDistributionModuleBase TableConfigurationCoreForEvaluationDistributionModuleBase => this.lazyTableConfigurationCoreForEvaluationDistributionModuleBase.Value;

		private ITableConfigurationCoreForBossDistributionModuleBase TableConfigurationCoreForBossDistributionModuleBase => this.lazyTableConfigurationCoreForBossDistributionModuleBase.Value;

		private ITableConfigurationCoreForStaffGroupingDistributionModuleBase TableConfigurationCoreForStaffGroupingDistributionModuleBase => this.lazyTableConfigurationCoreForStaffGroupingDistributionModule.Value;

		private ITableConfigurationCoreForAppRestrictionDistributionModuleBase TableConfigurationCoreForAppRestrictionDistributionModuleBase => this.lazyTableConfigurationCoreForAppRestrictionDistributionModuleBase.Value;

		private ITableConfigurationCoreForPayrollSystemExportDistributionModuleBase TableConfigurationCoreForPayrollSystemExportDistributionModuleBase => this.lazyTableConfigurationCoreForPayrollSystemExportDistributionModuleBase.Value;

		private ITableConfigurationCoreForWorkflowDistributionModuleBase TableConfigurationCoreForWorkflowDistributionModuleBase => this.lazyTableConfigurationCoreForWorkflowDistributionModuleBase.Value;

		private ITableConfigurationCoreForShiftDistributionModuleBase TableConfigurationCoreForShiftDistributionModuleBase => this.lazyTableConfigurationCoreForShiftDistributionModuleBase.Value;

		private IPremiumDefinitionCore PremiumDefinitionCore => this.lazyPremiumDefinitionCore.Value;

		public TableConfigurationCore(
			ITableConfigurationDataAccessor tableConfigurationDataAccessor, 
			Lazy<ITableConfigurationCoreForEvaluationDistributionModuleBase> lazyTableConfigurationCoreForEvaluationDistributionModuleBase, 
			Lazy<ITableConfigurationCoreForBossDistributionModuleBase> lazyTableConfigurationCoreForBossDistributionModuleBase, 
			Lazy<ITableConfigurationCoreForStaffGroupingDistributionModuleBase> lazyTableConfigurationCoreForStaffGroupingDistributionModule, 
			Lazy<ITableConfigurationCoreForAppRestrictionDistributionModuleBase> lazyTableConfigurationCoreForAppRestrictionDistributionModuleBase, 
			Lazy<ITableConfigurationCoreForPayrollSystemExportDistributionModuleBase> lazyTableConfigurationCoreForPayrollSystemExportDistributionModuleBase, 
			Lazy<ITableConfigurationCoreForWorkflowDistributionModuleBase> lazyTableConfigurationCoreForWorkflowDistributionModuleBase, 
			Lazy<ITableConfigurationCoreForShiftDistributionModuleBase> lazyTableConfigurationCoreForShiftDistributionModuleBase, 
			Lazy<IPremiumDefinitionCore> lazyPremiumDefinitionCore)
		{
			// No argument is null-checked here, so a null dependency only shows up when its field
			// or Lazy is first used.
			this.tableConfigurationDataAccessor = tableConfigurationDataAccessor;
			this.lazyTableConfigurationCoreForEvaluationDistributionModuleBase = lazyTableConfigurationCoreForEvaluationDistributionModuleBase;
			this.lazyTableConfigurationCoreForBossDistributionModuleBase = lazyTableConfigurationCoreForBossDistributionModuleBase;
			this.lazyTableConfigurationCoreForStaffGroupingDistributionModule = lazyTableConfigurationCoreForStaffGroupingDistributionModule;
			this.lazyTableConfigurationCoreForAppRestrictionDistributionModuleBase = lazyTableConfigurationCoreForAppRestrictionDistributionModuleBase;
			this.lazyTableConfigurationCoreForPayrollSystemExportDistributionModuleBase = lazyTableConfigurationCoreForPayrollSystemExportDistributionModuleBase;
			this.lazyTableConfigurationCoreForWorkflowDistributionModuleBase = lazyTableConfigurationCoreForWorkflowDistributionModuleBase;
			this.lazyTableConfigurationCoreForShiftDistributionModuleBase = lazyTableConfigurationCoreForShiftDistributionModuleBase;
			this.lazyPremiumDefinitionCore = lazyPremiumDefinitionCore;
		}

		/// <summary>
		/// Returns the user's stored configuration, adjusted if needed. If nothing is stored, it
		/// returns a new DTO that wraps the customer default and carries the given userId.
		/// </summary>
		public async Task<UserTableViewConfigurationDto> GetTableViewConfigurationAsync(long userId, TableType tableType, CancellationToken cancellationToken = default)
		{
			var currentConfiguration = await this.tableConfigurationDataAccessor.GetTableViewConfigurationAsync(userId, tableType, cancellationToken);

			if (currentConfiguration != null)
			{
				// When adjustment reports a change, the configuration is saved again, so the next
				// read starts from the adjusted state. The save re-validates it and can throw
				// TableConfigurationNotValidException, which aborts this read.
				if (await this.AdjustTableViewConfigurationAsync(currentConfiguration.TableViewConfiguration, cancellationToken))
				{
					// The DTO returned by the save is discarded, and the caller gets the in-memory
					// currentConfiguration instead.
					await this.SaveTableViewConfigurationOfUserAsync(currentConfiguration, cancellationToken);
				}
			}
			else
			{
				// This fallback DTO is not saved, so no user row exists until the user saves
				// explicitly. Only the customer default may be written back, inside
				// GetDefaultCustomerTableViewConfigurationAsync.
				return new UserTableViewConfigurationDto
				{
					TableViewConfiguration = await this.GetDefaultCustomerTableViewConfigurationAsync(tableType, cancellationToken),
					UserId = userId
				};
			}

			return currentConfiguration;
		}

		/// <summary>
		/// The method is not async, so validation runs before any task is created. An invalid
		/// configuration therefore throws straight from the call instead of producing a faulted
		/// task.
		/// </summary>
		public Task<UserTableViewConfigurationDto> SaveTableViewConfigurationOfUserAsync(UserTableViewConfigurationDto tableConfiguration, CancellationToken cancellationToken = default)
		{
			// A null tableConfiguration throws NullReferenceException here, because its
			// TableViewConfiguration is read before validation.
			if (!this.IsTableConfigurationValid(tableConfiguration.TableViewConfiguration))
			{
				throw new TableConfigurationNotValidException();
			}

			return this.tableConfigurationDataAccessor.SaveTableViewConfigurationOfUserAsync(tableConfiguration, cancellationToken);
		}

		/// <summary>
		/// Uses the same synchronous validate-then-delegate pattern as the user save, but writes
		/// the customer-wide view default, which has no user id.
		/// </summary>
		public Task<TableViewConfigurationDto> SaveDefaultTableViewConfigurationAsync(TableViewConfigurationDto tableConfiguration, CancellationToken cancellationToken = default)
		{
			if (!this.IsTableConfigurationValid(tableConfiguration))
			{
				throw new TableConfigurationNotValidException();
			}

			return this.tableConfigurationDataAccessor.SaveDefaultTableViewConfigurationAsync(tableConfiguration, cancellationToken);
		}

		/// <summary>
		/// Print configurations follow the same validation rule, but nothing in this part of the
		/// class adjusts them on read.
		/// </summary>
		public Task<UserTablePrintConfigurationDto> SaveTablePrintConfigurationOfUserAsync(UserTablePrintConfigurationDto tableConfiguration, CancellationToken cancellationToken = default)
		{
			if (!this.IsTableConfigurationValid(tableConfiguration.TablePrintConfiguration))
			{
				throw new TableConfigurationNotValidException();
			}

			return this.tableConfigurationDataAccessor.SaveTablePrintConfigurationOfUserAsync(tableConfiguration, cancellationToken);
		}

		/// <summary>
		/// An invalid customer-wide print default throws before the accessor is called, so nothing
		/// is written.
		/// </summary>
		public Task<TablePrintConfigurationDto> SaveDefaultTablePrintConfigurationAsync(TablePrintConfigurationDto tableConfiguration, CancellationToken cancellationToken = default)
		{
			if (!this.IsTableConfigurationValid(tableConfiguration))
			{
				throw new TableConfigurationNotValidException();
			}

			return this.tableConfigurationDataAccessor.SaveDefaultTablePrintConfigurationAsync(tableConfiguration, cancellationToken);
		}

		/// <summary>
		/// Passes the call straight through to the accessor, with no validation or adjustment.
		/// </summary>
		public Task<TableInformationDescriptionDto> GetTableInformationDescriptionAsync(TableInformationDefinitionDto tableInformationDefinition, CancellationToken cancellationToken = default)
		{
			return this.tableConfigurationDataAccessor.GetTableInformationDescriptionAsync(tableInformationDefinition, cancellationToken);
		}

		/// <summary>
		/// Resolves the customer default in this order: the stored default, adjusted and saved back
		/// if it changed, then the predefined configuration for the table type when nothing is
		/// stored.
		/// </summary>
		public async Task<TableViewConfigurationDto> GetDefaultCustomerTableViewConfigurationAsync(TableType tableType, CancellationToken cancellationToken = default)
		{
			var defaultCustomerTableConfiguration = await this.tableConfigurationDataAccessor.GetDefaultTableViewConfigurationAsync(tableType, cancellationToken);

			if (defaultCustomerTableConfiguration == null)
			{
				// The predefined configuration is neither adjusted nor stored here, so every call
				// made while no default is stored builds it again.
				defaultCustomerTableConfiguration = await this.GetPredefinedTableViewConfigurationAsync(tableType, cancellationToken);
			}
			else
			{
				if (await this.AdjustTableViewConfigurationAsync(defaultCustomerTableConfiguration, cancellationToken))
				{
					// The save goes through the validating public method, so an adjusted default
					// that fails validation throws and the read fails with it.
					await this.SaveDefaultTableViewConfigurationAsync(defaultCustomerTableConfiguration, cancellationToken);
				}
			}

			return defaultCustomerTableConfiguration;
		}
	}
}
