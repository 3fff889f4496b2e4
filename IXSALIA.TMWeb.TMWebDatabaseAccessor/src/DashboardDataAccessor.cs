/*
 * Maps dashboards from the Entity Framework context to DTOs and writes DTO graphs back as
 * dashboards, widgets and nested widget configurations. Reads load entities and convert them
 * through the static Parse helpers, which recurse into configuration trees. Writes go the other
 * way: CreateDashboardAsync and EditDashboardAsync save the dashboard first, then hand each widget
 * to CreateWidgetAsync or EditWidgetAsync, which build configurations through the recursive
 * CreateWidgetConfigurationAsync. All methods use the Entities context passed to the base
 * constructor. The write helpers call SaveChangesAsync after each step, so a failure partway
 * leaves the earlier steps stored.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebException.Premium;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.Dashboard;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{

	public class DashboardDataAccessor : BaseDataAccessor, IDashboardDataAccessor
	{

		public DashboardDataAccessor(TMWebEntities Entities) : base(Entities)
		{

		}

		/// <summary>
		/// Returns null when no dashboard has the id; SingleOrDefault throws if more than one row
		/// matches. Structure is loaded eagerly in the same query.
		/// </summary>
		public DashboardDto GetDashboard(long id)
		{
			var dashboard = Entities.Dashboard
				.Include(d => d.Structure)
				.SingleOrDefault(d => d.Id == id);

			if (null != dashboard) 
				return ParseToDashboardDto(dashboard);

			return null;
		}

		public IList<DashboardDto> GetAllDashboards()
		{
			// ToList runs the query first, so the mapping to DTOs runs in memory rather than being
			// translated to SQL.
			return Entities.Dashboard.ToList().Select(dashboard => ParseToDashboardDto(dashboard)).ToList();
		}


		public async Task<DashboardDto> CreateDashboardAsync(DashboardDto dashboard, CancellationToken cancellationToken = default)
		{
			// Owner is looked up by OwnerId and is null if no user matches; the structure is
			// resolved by its Id only.
			var dashboardEntity = new Dashboard
			{
				OwnerId = dashboard.OwnerId,
				Owner = await Entities.User.SingleOrDefaultAsync(u => u.Id == dashboard.OwnerId, cancellationToken),
				Structure = GetDashboardStructure(dashboard.Structure)
			};
			Entities.Dashboard.Add(dashboardEntity);
			// The dashboard is saved before any widget so that it exists in the store when the
			// widgets that reference it are created and saved. If this save fails, the owner check
			// is awaited and, if it returns without throwing, the original exception is rethrown.
			try
			{
				await Entities.SaveChangesAsync(cancellationToken);
			}
			catch
			{
				await Entities.CheckIsUserExistingAsync(dashboard.OwnerId, cancellationToken);
				throw;
			}

			// Each CreateWidgetAsync call saves on its own, so the final SaveChangesAsync stores
			// only what remains, such as the Widgets collection additions.
			foreach (var widgetDto in dashboard.Widgets)
			{
				var widgetEntity = await CreateWidgetAsync(widgetDto, dashboardEntity, cancellationToken);
				dashboardEntity.Widgets.Add(widgetEntity);
			}
			await Entities.SaveChangesAsync(cancellationToken);
			return ParseToDashboardDto(dashboardEntity);
		}

		/// <summary>
		/// Returns null when no dashboard has the id. Stored widgets whose ids are absent from the
		/// DTO are deleted, DTO widgets that match a stored widget id are updated, and the rest are
		/// created.
		/// </summary>
		public async Task<DashboardDto> EditDashboardAsync(long id, DashboardDto dashboard,
			CancellationToken cancellationToken = default)
		{
			var dashboardEntity = await Entities.Dashboard.SingleOrDefaultAsync(d => d.Id == id, cancellationToken);
			if (dashboardEntity is null)
			{
				return null;
			}

			dashboardEntity.OwnerId = dashboard.OwnerId;
			dashboardEntity.Structure = GetDashboardStructure(dashboard.Structure);
			// Delete Widgets
			// Take Ids of current widgets
			var replacedWidgetIds = dashboardEntity.Widgets.Select(w => w.Id).ToList();
			// Take Ids of new widgets
			var newWidgetIds = dashboard.Widgets.Select(w => w.Id).ToList();
			// Remove all widget ids not contained in new list
			replacedWidgetIds.RemoveAll(widgetId => newWidgetIds.Contains(widgetId));
			// Everything still in replaced widgets needs to be deleted
			foreach (var widgetId in replacedWidgetIds)
			{
				// Example: stored ids {1, 2, 3} and DTO ids {2, 3, 0} leave {1} after RemoveAll,
				// so only widget 1 is removed. Single finds it because each id was taken from this
				// same collection.
				var widgetToDelete = dashboardEntity.Widgets.Single(w => w.Id == widgetId);
				Entities.Widget.Remove(widgetToDelete);
			}
			// Deletions are stored before the DTO widgets are processed, so the lookups below no
			// longer find removed widgets. Failure handling matches CreateDashboardAsync.
			try
			{
				await Entities.SaveChangesAsync(cancellationToken);
			}
			catch
			{
				await Entities.CheckIsUserExistingAsync(dashboard.OwnerId, cancellationToken);
				throw;
			}

			foreach (var widgetDto in dashboard.Widgets)
			{
				// The lookup spans every widget, not only this dashboard's. Continuing the
				// example, ids 2 and 3 are found and edited, while 0, assuming no widget has that
				// id, leads to a new widget. EditWidgetAsync sets the widget's Dashboard, so a
				// match from another dashboard is moved to this one.
				var widgetEntity = await Entities.Widget.FirstOrDefaultAsync(w => w.Id == widgetDto.Id, cancellationToken);
				if (widgetEntity is not null)
					// Widget already exists
					await EditWidgetAsync(widgetDto, dashboardEntity, cancellationToken);
				else
				{
					// Create new Widget
					widgetEntity = await CreateWidgetAsync(widgetDto, dashboardEntity, cancellationToken);
					dashboardEntity.Widgets.Add(widgetEntity);
					await Entities.SaveChangesAsync(cancellationToken);
				}
			}


			// All widget changes are saved by this point, so the DTO reflects the stored state.
			return ParseToDashboardDto(dashboardEntity);
		}

		/// <summary>
		/// Widgets and their full configuration trees are mapped, and Owner is mapped through
		/// ToUserDto.
		/// </summary>
		private static DashboardDto ParseToDashboardDto(Dashboard dashboard)
		{
			var dashboardDto = new DashboardDto(dashboard.OwnerId)
			{
				Id = dashboard.Id,
				Owner = dashboard.Owner.ToUserDto(),
				Structure = ParseToDashboardStructureDto(dashboard.Structure),
			};

			foreach (var widgetDto in dashboard.Widgets.Select(ParseToWidgetDto))
			{
				dashboardDto.Widgets.Add(widgetDto);
			}

			return dashboardDto;
		}

		private static DashboardStructureDto ParseToDashboardStructureDto(DashboardStructure dashboardStructure)
		{
			if (dashboardStructure is null)
			{
				return null;
			}

			return new DashboardStructureDto
			{
				Id = dashboardStructure.Id,
				StructureRepresentation = dashboardStructure.StructureRepresentation,
			};
		}

		private static WidgetDto ParseToWidgetDto(Widget widget)
		{
			var widgetDto = new WidgetDto
			{
				Id = widget.Id,
				Column = widget.Column,
				Row = widget.Row,
				WidgetType = widget.Type,
				Position = widget.Position,
			};
			foreach (var widgetConfigurationDto in widget.Configuration.Select(ParseToWidgetConfigurationDto))
			{
				widgetDto.Configuration.Add(widgetConfigurationDto);
			}

			return widgetDto;
		}

		/// <summary>
		/// Recursive. A configuration with children gets a List of child DTOs as its Value;
		/// otherwise it gets its own stored Value. Example: a node with two leaf children yields a
		/// Value list of two DTOs, each holding its leaf string.
		/// </summary>
		private static WidgetConfigurationDto ParseToWidgetConfigurationDto(WidgetConfiguration widgetConfiguration)
		{
			var widgetConfigurationDto = new WidgetConfigurationDto()
			{
				Id = widgetConfiguration.Id,
			};
			if (widgetConfiguration.Configurations is not null && widgetConfiguration.Configurations.Count > 0)
			{
				widgetConfigurationDto.Value = new List<WidgetConfigurationDto>();
				foreach (var childWidgetConfiguration in widgetConfiguration.Configurations)
				{
					((List<WidgetConfigurationDto>)widgetConfigurationDto.Value).Add(
						ParseToWidgetConfigurationDto(childWidgetConfiguration));
				}
			}
			else
			{
				widgetConfigurationDto.Value = widgetConfiguration.Value;
			}

			return widgetConfigurationDto;
		}

		/// <summary>
		/// Does nothing when no widget has the id. Otherwise it updates the scalar fields and
		/// saves, removes every directly attached configuration and saves, then builds the DTO
		/// configurations again. The configuration set is therefore replaced, not merged.
		/// </summary>
		private async Task EditWidgetAsync(WidgetDto widgetDto, Dashboard dashboardEntity,
			CancellationToken cancellationToken = default)
		{
			Widget widgetEntity = Entities.Widget.SingleOrDefault(w => w.Id == widgetDto.Id);
			if (widgetEntity is not null)
			{
				// update widget
				widgetEntity.Column = widgetDto.Column;
				widgetEntity.Row = widgetDto.Row;
				widgetEntity.Position = widgetDto.Position;
				widgetEntity.Type = widgetDto.WidgetType;
				widgetEntity.Dashboard = dashboardEntity;
				await Entities.SaveChangesAsync(cancellationToken);
				// Replace widget configuration
				// Delete existing widgetConfiguration
				foreach (var widgetConfiguration in widgetEntity.Configuration.ToList())
				{
					Entities.WidgetConfiguration.Remove(widgetConfiguration);
				}

				await Entities.SaveChangesAsync(cancellationToken);
				// Create new widgetConfiguration
				foreach (var widgetConfigurationDto in widgetDto.Configuration)
				{
					var widgetConfigurationEntity = await CreateWidgetConfigurationAsync(widgetConfigurationDto, cancellationToken);
					widgetEntity.Configuration.Add(widgetConfigurationEntity);
				}

				await Entities.SaveChangesAsync(cancellationToken);
			}
		}

		/// <summary>
		/// Resolves the DTO to a stored structure by Id alone and ignores the DTO's
		/// StructureRepresentation. An unknown Id yields null, just as a null DTO does.
		/// </summary>
		private DashboardStructure GetDashboardStructure(DashboardStructureDto dashboardStructure)
		{
			if (dashboardStructure is null)
			{
				return null;
			}

			return Entities.DashboardStructure.SingleOrDefault(d => d.Id == dashboardStructure.Id);
		}

		/// <summary>
		/// Builds the widget with its configuration tree, adds it and saves, so the returned entity
		/// carries its stored Id. Configurations are created and saved before the widget itself.
		/// </summary>
		private async Task<Widget> CreateWidgetAsync(WidgetDto widgetDto, Dashboard dashboardEntity, CancellationToken cancellationToken = default)
		{
			Widget widget = new()
			{
				Column = widgetDto.Column,
				Row = widgetDto.Row,
				Type = widgetDto.WidgetType,
				Position = widgetDto.Position,
				Dashboard = dashboardEntity,
			};
			foreach (var widgetConfigurationDto in widgetDto.Configuration)
			{
				var configurationEntity =
					await CreateWidgetConfigurationAsync(widgetConfigurationDto, cancellationToken);
				widget.Configuration.Add(configurationEntity);
			}

			Entities.Widget.Add(widget);
			await Entities.SaveChangesAsync(cancellationToken);
			return widget;
		}

		/// <summary>
		/// Builds one configuration node and recurses into its children. A string Value becomes a
		/// leaf, a List of child DTOs becomes child nodes, and any other Value leaves both unset.
		/// The Id is copied from the DTO. Each recursive call saves on its own, so children are
		/// stored before their parent.
		/// </summary>
		private async Task<WidgetConfiguration> CreateWidgetConfigurationAsync(
			WidgetConfigurationDto widgetConfigurationDto, CancellationToken cancellationToken = default)
		{
			var result = new WidgetConfiguration
			{
				Id = widgetConfigurationDto.Id,
			};
			if (widgetConfigurationDto.Value is string)
			{
				result.Value = widgetConfigurationDto.Value.ToString();
			}
			else if (widgetConfigurationDto.Value is List<WidgetConfigurationDto>)
			{
				result.Configurations = new List<WidgetConfiguration>();
				var childConfigDtos = widgetConfigurationDto.Value as List<WidgetConfigurationDto>;
				foreach (var childConfigDto in childConfigDtos)
				{
					var childConfigurationEntity =
						await CreateWidgetConfigurationAsync(childConfigDto, cancellationToken);
					result.Configurations.Add(childConfigurationEntity);
				}
			}
			
			Entities.WidgetConfiguration.Add(result);
			await Entities.SaveChangesAsync(cancellationToken);
			return result;
		}

		/// <summary>
		/// Unlike ParseToDashboardStructureDto, this has no null check; both of its callers pass a
		/// non-null structure.
		/// </summary>
		private static DashboardStructureDto ParseDashboardStructure(DashboardStructure dashboardStructure)
		{
			var dashboardStructureDto = new DashboardStructureDto()
			{
				Id = dashboardStructure.Id,
				StructureRepresentation = dashboardStructure.StructureRepresentation,
			};

			return dashboardStructureDto;
		}

		public IList<DashboardDto> GetOwnedDashboards(long ownerId)
		{
			// The owner filter and the Structure include run in the database, and the mapping runs
			// after ToList.
			return Entities.Dashboard.Include(d => d.Structure).Where(d => d.OwnerId == ownerId).ToList()
				.Select(ParseToDashboardDto).ToList();
		}

		public IList<DashboardStructureDto> GetPossibleDashboardStructures()
		{
			var result = new List<DashboardStructureDto>();
			foreach (var dashboardStructure in Entities.DashboardStructure)
			{
				result.Add(ParseDashboardStructure(dashboardStructure));
			}

			return result;
		}

		public DashboardStructureDto GetDashboardStructure(long id)
		{
			DashboardStructure dashboardStructure = Entities.DashboardStructure.SingleOrDefault(d => d.Id == id);
			if (dashboardStructure is null)
			{
				return null;
			}
			
			return ParseDashboardStructure(dashboardStructure);
		}
	}
}
