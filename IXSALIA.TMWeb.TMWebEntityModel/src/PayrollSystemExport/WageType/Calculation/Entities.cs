/*
 * Shared shapes for wage type calculation templates: a template holds a list of components typed
 * to one payroll system, and each component selects what it draws on. A component may reference an
 * absence cause and a premium definition, each through a nullable id, and carries time-span and
 * day result selections stored as complex types in the component's own row.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebEntityModel.Premium.Definition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.DayCalculationResult;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.PremiumDefinition;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.TimeSpanCalculationResult;

namespace IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.WageType.Calculation
{
    /// <summary>
    /// The type parameter ties each system's template to its own component type, so Dalug, Lexware
    /// and Lodas components cannot be mixed in one list.
    /// </summary>
    public abstract class CalculationEntity<CalculationComponentEntityT>
        where CalculationComponentEntityT : CalculationComponentEntity
    {
        public abstract long Id { get; set; }
        public abstract IList<CalculationComponentEntityT> CalculationComponents { get; set; }
    }

    public abstract class CalculationComponentEntity
    {
        /// <summary>
        /// Both result holders are created up front, because a complex-type value may not be null
        /// when saved; only their inner result type may be null.
        /// </summary>
        public TimeSpanCalculationResultWageTypeComponentEntity TimeSpanCalculationResult { get; set; } =
            new TimeSpanCalculationResultWageTypeComponentEntity();

        public DayCalculationResultWageTypeComponentEntity DayCalculationResult { get; set; } =
            new DayCalculationResultWageTypeComponentEntity();

        public abstract long Id { get; set; }

        /// <summary>
        /// Null when no connector is set.
        /// </summary>
        public ConnectorType? ConnectorType { get; set; }

        public AbsenceCause AbsenceCause { get; set; }
        /// <summary>
        /// Nullable, so a component need not name an absence cause.
        /// </summary>
        public long? AbsenceCauseId { get; set; }

        public PremiumDefinition PremiumDefinition { get; set; }
        public long? PremiumDefinitionId { get; set; }
        /// <summary>
        /// Null when no premium evaluation type is chosen.
        /// </summary>
        public PremiumDefinitionComponentEvaluationType? PremiumDefinitionEvaluationType { get; set; }
    }

    /// <summary>
    /// Stored as columns of the owning component rather than as a separate table.
    /// </summary>
    [ComplexType]
    public class TimeSpanCalculationResultWageTypeComponentEntity
    {
        public TimeSpanCalculationResultType? CalculationResultType { get; set; }
    }

    [ComplexType]
    public class DayCalculationResultWageTypeComponentEntity
    {
        public DayCalculationResultType? CalculationResultType { get; set; }
    }
}
