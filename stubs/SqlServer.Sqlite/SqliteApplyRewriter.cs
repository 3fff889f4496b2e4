// Stands in for SQL Server's OUTER APPLY / CROSS APPLY, which EF6 generates for nested collection Includes and for
// GroupBy(...).Select(g => g.FirstOrDefault(...)) (or g.OrderBy(...).FirstOrDefault()) and which SQLite lacks: the query
// tree's APPLY of a correlated filter (or a UNION ALL of such) becomes a join on the correlation, and the APPLY of its
// first row (in its sort order, if any) a join on the key of that row, found by a correlated subquery.
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace SqlServer.Sqlite
{
	internal sealed class SqliteApplyRewriter : DefaultExpressionVisitor
	{
		public static DbQueryCommandTree Rewrite(DbQueryCommandTree tree) =>
			new DbQueryCommandTree(tree.MetadataWorkspace, tree.DataSpace, tree.Query.Accept(new SqliteApplyRewriter()), true, tree.UseDatabaseNullSemantics);

		public override DbExpression Visit(DbApplyExpression expression)
		{
			var apply = (DbApplyExpression)base.Visit(expression);
			var outer = apply.Input.VariableName;
			var right = apply.Apply;
			DbExpression joined;
			DbExpression condition;

			if (right.Expression is DbLimitExpression limit && limit.Limit is DbConstantExpression one && System.Convert.ToInt64(one.Value) == 1
				&& (limit.Argument is DbSortExpression sort ? sort.Input.Expression : limit.Argument) is DbProjectExpression project
				&& project.Input.Expression is DbFilterExpression first
				&& first.Input.Expression is DbScanExpression scan && scan.Target.ElementType.KeyMembers.Count == 1
				&& project.Projection is DbNewInstanceExpression columns
				&& columns.Arguments.Select(a => Path(a, project.Input.VariableName)).ToList().IndexOf(project.Input.VariableName + "." + scan.Target.ElementType.KeyMembers[0].Name) is var keyColumn && keyColumn >= 0)
			{
				// The first row (in the sort order, if any) is the one whose key the correlated subquery finds.
				joined = scan.BindAs(project.Input.VariableName).Project(columns);
				var row = DbExpressionBuilder.Variable(ElementType(joined), right.VariableName);
				var key = ((RowType)row.ResultType.EdmType).Properties[keyColumn].Name;
				var found = limit.BindAs(right.VariableName + "Key");
				condition = row.Property(key).Equal(found.Project(found.Variable.Property(key)).Element());
			}
			else if (Decorrelate(right.Expression, outer) is var decorrelated && decorrelated.Expression != null && decorrelated.Correlations.Count > 0)
			{
				var row = DbExpressionBuilder.Variable(ElementType(decorrelated.Expression), right.VariableName);
				joined = decorrelated.Expression;
				condition = decorrelated.Correlations
					.Select(c => (DbExpression)c.Outer.Equal(row.Property(((RowType)row.ResultType.EdmType).Properties[c.Column].Name)))
					.Aggregate((a, b) => a.And(b));
			}
			else
			{
				return apply;
			}

			var binding = joined.BindAs(right.VariableName);
			return apply.ExpressionKind == DbExpressionKind.OuterApply
				? (DbExpression)apply.Input.LeftOuterJoin(binding, condition)
				: apply.Input.InnerJoin(binding, condition);
		}

		private static TypeUsage ElementType(DbExpression collection) => ((CollectionType)collection.ResultType.EdmType).TypeUsage;

		/// <summary>An uncorrelated form of <paramref name="expression"/> (a projected filter, or a UNION ALL of such),
		/// with the correlations it dropped: the outer value and the result column it must equal.</summary>
		private static (DbExpression Expression, List<(DbExpression Outer, int Column)> Correlations) Decorrelate(DbExpression expression, string outer)
		{
			if (expression is DbUnionAllExpression union)
			{
				var left = Decorrelate(union.Left, outer);
				var right = Decorrelate(union.Right, outer);
				var same = left.Expression != null && right.Expression != null && left.Correlations.Count == right.Correlations.Count
					&& left.Correlations.Zip(right.Correlations, (l, r) => l.Column == r.Column && Path(l.Outer, outer) == Path(r.Outer, outer)).All(x => x);
				return same ? (left.Expression.UnionAll(right.Expression), left.Correlations) : default;
			}

			if (!(expression is DbProjectExpression project && project.Projection is DbNewInstanceExpression columns))
			{
				return References(expression, outer) ? default : (expression, new List<(DbExpression, int)>());
			}

			var paths = columns.Arguments.Select(a => Path(a, project.Input.VariableName)).ToList();
			if (!(project.Input.Expression is DbFilterExpression filter && !References(filter.Input.Expression, outer)))
			{
				// a projection of a decorrelated input: its correlated columns must be projected
				var decorrelated = Decorrelate(project.Input.Expression, outer);
				if (decorrelated.Expression == null)
				{
					return default;
				}

				var inputColumns = ((RowType)ElementType(decorrelated.Expression).EdmType).Properties;
				var mapped = decorrelated.Correlations.Select(c => (c.Outer, Column: paths.IndexOf(project.Input.VariableName + "." + inputColumns[c.Column].Name))).ToList();
				return mapped.Any(c => c.Column < 0) ? default : (decorrelated.Expression.BindAs(project.Input.VariableName).Project(columns), mapped);
			}

			var kept = new List<DbExpression>();
			var correlations = new List<(DbExpression Outer, int Column)>();
			foreach (var conjunct in Conjuncts(filter.Predicate))
			{
				if (!References(conjunct, outer))
				{
					kept.Add(conjunct);
					continue;
				}

				// outer value = inner value, where the inner value is one of the projected columns
				if (!(conjunct is DbComparisonExpression equal && equal.ExpressionKind == DbExpressionKind.Equals))
				{
					return default;
				}

				var (outerSide, innerSide) = References(equal.Left, outer) ? (equal.Left, equal.Right) : (equal.Right, equal.Left);
				var inner = Path(innerSide, filter.Input.VariableName);
				var column = inner == null ? -1 : paths.IndexOf(project.Input.VariableName + inner.Substring(filter.Input.VariableName.Length));
				if (inner == null || column < 0 || References(innerSide, outer) || Path(outerSide, outer) == null)
				{
					return default;
				}

				correlations.Add((outerSide, column));
			}

			var input = kept.Count == 0 ? filter.Input.Expression : filter.Input.Filter(kept.Aggregate((a, b) => a.And(b)));
			return (input.BindAs(project.Input.VariableName).Project(columns), correlations);
		}

		private static IEnumerable<DbExpression> Conjuncts(DbExpression predicate) =>
			predicate is DbAndExpression and ? Conjuncts(and.Left).Concat(Conjuncts(and.Right)) : new[] { predicate };

		/// <summary>"a.B.C" for a property path from the variable <paramref name="variable"/>, else null.</summary>
		private static string Path(DbExpression expression, string variable)
		{
			switch (expression)
			{
				case DbPropertyExpression property:
					var instance = Path(property.Instance, variable);
					return instance == null ? null : instance + "." + property.Property.Name;
				case DbVariableReferenceExpression reference:
					return reference.VariableName == variable ? variable : null;
				default:
					return null;
			}
		}

		private static bool References(DbExpression expression, string variable)
		{
			var finder = new Finder(variable);
			expression.Accept(finder);
			return finder.Found;
		}

		private sealed class Finder : BasicExpressionVisitor
		{
			private readonly string variable;

			public Finder(string variable) => this.variable = variable;

			public bool Found { get; private set; }

			public override void Visit(DbVariableReferenceExpression expression) => Found |= expression.VariableName == variable;
		}
	}
}
