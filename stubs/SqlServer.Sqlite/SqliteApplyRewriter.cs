// Stands in for SQL Server's OUTER APPLY / CROSS APPLY, which EF6 generates for nested collection Includes, for
// GroupBy(...).Select(g => g.FirstOrDefault(...)) (or g.OrderBy(...).FirstOrDefault()) and for
// GroupBy(...).SelectMany(g => g.Where(...).Concat(new[] { g.FirstOrDefault(...) })), and which SQLite lacks. The query
// tree's APPLY of a correlated filter (or a UNION ALL of such) becomes a join on the correlation, the APPLY of its first
// row (in its sort order, if any) a join on the key of that row, found by a correlated subquery, and a single row per
// outer row (the first row or nulls) is computed for each distinct outer value it uses and joined on those values.
// Columns the join needs are appended to the right side's rows as ApplyKey (the key of the first row) and ApplyKey0,
// ApplyKey1, ... (the values of the correlation).
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Common.CommandTrees.ExpressionBuilder;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace SqlServer.Sqlite
{
	internal sealed class SqliteApplyRewriter : DefaultExpressionVisitor
	{
		private const string Key = "ApplyKey";

		public static DbQueryCommandTree Rewrite(DbQueryCommandTree tree) =>
			new DbQueryCommandTree(tree.MetadataWorkspace, tree.DataSpace, tree.Query.Accept(new SqliteApplyRewriter()), true, tree.UseDatabaseNullSemantics);

		public override DbExpression Visit(DbApplyExpression expression)
		{
			var apply = (DbApplyExpression)base.Visit(expression);
			var right = apply.Apply;
			var first = FirstRow(right.Expression, right.VariableName + "Key");
			if (first.Rows != null)
			{
				return Join(apply, first.Rows, row => row.Property(Key).Equal(first.Key));
			}

			// null matches null only where a single row per outer row needs it
			foreach (var nullSafe in new[] { false, true })
			{
				var decorrelated = Decorrelate(right.Expression, apply.Input, nullSafe);
				if (decorrelated.Expression != null && decorrelated.Correlations.Count > 0)
				{
					return Join(apply, decorrelated.Expression, row => decorrelated.Correlations.Select(c => Matches(c.Outer, row.Property(c.Column), nullSafe)).Aggregate((a, b) => a.And(b)));
				}
			}

			return apply;
		}

		private static DbExpression Join(DbApplyExpression apply, DbExpression joined, Func<DbVariableReferenceExpression, DbExpression> condition)
		{
			var binding = joined.BindAs(apply.Apply.VariableName);
			return apply.ExpressionKind == DbExpressionKind.OuterApply
				? (DbExpression)apply.Input.LeftOuterJoin(binding, condition(binding.Variable))
				: apply.Input.InnerJoin(binding, condition(binding.Variable));
		}

		/// <summary>For the first row of a filtered scan ([Project of] Limit 1 of [Sort of] Project of Filter of Scan): the
		/// scan's rows projected the same way with their key as the column ApplyKey, and the subquery for that row's key.</summary>
		private static (DbExpression Rows, DbExpression Key) FirstRow(DbExpression expression, string name)
		{
			if (expression is DbProjectExpression outer && IsRow(outer) && outer.Input.Expression is DbLimitExpression)
			{
				var inner = FirstRow(outer.Input.Expression, name);
				return inner.Rows == null ? default : (Reproject(outer, inner.Rows, new[] { (Key, (Func<DbVariableReferenceExpression, DbExpression>)(v => v.Property(Key))) }), inner.Key);
			}

			if (!(expression is DbLimitExpression limit && limit.Limit is DbConstantExpression one && Convert.ToInt64(one.Value) == 1
				&& (limit.Argument is DbSortExpression sort ? sort.Input.Expression : limit.Argument) is DbProjectExpression project && IsRow(project)
				&& project.Input.Expression is DbFilterExpression filter
				&& filter.Input.Expression is DbScanExpression scan && scan.Target.ElementType.KeyMembers.Count == 1))
			{
				return default;
			}

			var key = new[] { (Key, (Func<DbVariableReferenceExpression, DbExpression>)(v => v.Property(scan.Target.ElementType.KeyMembers[0].Name))) };
			var candidates = Reproject(project, filter, key);
			if (limit.Argument is DbSortExpression sorted)
			{
				var input = candidates.BindAs(sorted.Input.VariableName);
				candidates = input.Sort(sorted.SortOrder.Select(k => SortClause(Substitute(k.Expression, Variable(sorted.Input.VariableName, input.Variable)), k)));
			}

			var found = candidates.Limit(limit.Limit).BindAs(name);
			return (Reproject(project, scan, key), found.Project(found.Variable.Property(Key)).Element());
		}

		/// <summary>An uncorrelated form of <paramref name="expression"/> (a projected filter, a single row per outer row,
		/// or a UNION ALL or projection of such), with the correlations it dropped: the outer value and the name of the
		/// column it must equal (<paramref name="nullSafe"/>: null equals null, which a single row per outer row needs).</summary>
		private static (DbExpression Expression, List<(DbExpression Outer, string Column)> Correlations) Decorrelate(DbExpression expression, DbExpressionBinding outer, bool nullSafe)
		{
			var name = outer.VariableName;
			if (expression is DbUnionAllExpression union)
			{
				var left = Decorrelate(union.Left, outer, nullSafe);
				var right = Decorrelate(union.Right, outer, nullSafe);
				var same = left.Expression != null && right.Expression != null && left.Correlations.Count == right.Correlations.Count
					&& left.Correlations.Zip(right.Correlations, (l, r) => l.Column == r.Column && Path(l.Outer, name) == Path(r.Outer, name)).All(x => x);
				return same ? (left.Expression.UnionAll(right.Expression), left.Correlations) : default;
			}

			if (!References(expression, name))
			{
				return (expression, new List<(DbExpression, string)>());
			}

			if (!(expression is DbProjectExpression project && IsRow(project)))
			{
				return default;
			}

			if (project.Input.Expression is DbJoinExpression join && join.ExpressionKind == DbExpressionKind.LeftOuterJoin && !References(project.Projection, name)
				&& join.Left.Expression is DbNewInstanceExpression single && single.Arguments.Count == 1 && IsTrue(join.JoinCondition))
			{
				// A single row per outer row (that of a single-row table left joined to the correlated rows): the apply of the
				// correlated rows to each distinct outer value they use.
				var paths = new List<DbExpression>();
				Substitute(join.Right.Expression, e => Path(e, name) == null ? null : paths.Any(p => Path(p, name) == Path(e, name)) ? e : Add(paths, e));
				if (paths.Any(p => !(p.ResultType.EdmType is PrimitiveType) || !nullSafe && Nullable(p)))
				{
					return default;
				}

				paths = paths.OrderBy(p => Path(p, name), StringComparer.Ordinal).ToList();
				var values = outer.Project(DbExpressionBuilder.NewRow(paths.Select((p, i) => new KeyValuePair<string, DbExpression>(Key + i, p)))).Distinct().BindAs(join.Left.VariableName);
				var rows = Substitute(join.Right.Expression, e => Path(e, name) is string path ? values.Variable.Property(Key + paths.FindIndex(p => Path(p, name) == path)) : null);
				var joined = new SqliteApplyRewriter().Visit(values.OuterApply(rows.BindAs(join.Right.VariableName)));
				return joined is DbJoinExpression
					? (Reproject(project, joined, paths.Select((p, i) => (Key + i, (Func<DbVariableReferenceExpression, DbExpression>)(v => v.Property(join.Left.VariableName).Property(Key + i))))),
						paths.Select((p, i) => (p, Key + i)).ToList())
					: default;
			}

			if (!(project.Input.Expression is DbFilterExpression filter && !References(filter.Input.Expression, name)))
			{
				// a projection of a decorrelated input: its correlated columns are projected too
				var decorrelated = Decorrelate(project.Input.Expression, outer, nullSafe);
				return decorrelated.Expression == null ? default
					: (Reproject(project, decorrelated.Expression, decorrelated.Correlations.Select(c => (c.Column, (Func<DbVariableReferenceExpression, DbExpression>)(v => v.Property(c.Column))))), decorrelated.Correlations);
			}

			var kept = new List<DbExpression>();
			var correlations = new List<(DbExpression Outer, DbExpression Inner)>();
			foreach (var conjunct in Conjuncts(filter.Predicate))
			{
				if (!References(conjunct, name))
				{
					kept.Add(conjunct);
					continue;
				}

				// outer value = inner value
				if (!(conjunct is DbComparisonExpression equal && equal.ExpressionKind == DbExpressionKind.Equals))
				{
					return default;
				}

				var (outerSide, innerSide) = References(equal.Left, name) ? (equal.Left, equal.Right) : (equal.Right, equal.Left);
				if (References(innerSide, name) || Path(outerSide, name) == null)
				{
					return default;
				}

				correlations.Add((outerSide, innerSide));
				if (nullSafe && Nullable(outerSide))
				{
					// the join matches null to null, which the equality never did
					kept.Add(innerSide.IsNull().Not());
				}
			}

			correlations = correlations.OrderBy(c => Path(c.Outer, name), StringComparer.Ordinal).ToList();
			var input = kept.Count == 0 ? filter.Input.Expression : filter.Input.Filter(kept.Aggregate((a, b) => a.And(b)));
			return (Reproject(project, input, correlations.Select((c, i) => (Key + i, (Func<DbVariableReferenceExpression, DbExpression>)(v => Substitute(c.Inner, Variable(filter.Input.VariableName, v)))))),
				correlations.Select((c, i) => (c.Outer, Key + i)).ToList());
		}

		/// <summary>The projection <paramref name="project"/> of the rows <paramref name="input"/> (of its own input's row
		/// type, or one with more columns), with the columns <paramref name="columns"/> appended.</summary>
		private static DbExpression Reproject(DbProjectExpression project, DbExpression input, IEnumerable<(string Name, Func<DbVariableReferenceExpression, DbExpression> Value)> columns)
		{
			var binding = input.BindAs(project.Input.VariableName);
			var projection = (DbNewInstanceExpression)Substitute(project.Projection, Variable(binding.VariableName, binding.Variable));
			return binding.Project(DbExpressionBuilder.NewRow(((RowType)projection.ResultType.EdmType).Properties
				.Select((p, i) => new KeyValuePair<string, DbExpression>(p.Name, projection.Arguments[i]))
				.Concat(columns.Select(c => new KeyValuePair<string, DbExpression>(c.Name, c.Value(binding.Variable))))));
		}

		private static bool IsRow(DbProjectExpression project) => project.Projection is DbNewInstanceExpression && project.Projection.ResultType.EdmType is RowType;

		private static DbExpression Matches(DbExpression outer, DbExpression inner, bool nullSafe) =>
			nullSafe && Nullable(outer) ? outer.Equal(inner).Or(outer.IsNull().And(inner.IsNull())) : outer.Equal(inner);

		private static bool Nullable(DbExpression expression) =>
			!(expression.ResultType.Facets.TryGetValue("Nullable", false, out var facet) && facet.Value is bool nullable && !nullable);

		private static bool IsTrue(DbExpression expression) =>
			expression is DbConstantExpression constant ? true.Equals(constant.Value)
			: expression is DbComparisonExpression equal && equal.ExpressionKind == DbExpressionKind.Equals
				&& equal.Left is DbConstantExpression left && equal.Right is DbConstantExpression right && Equals(left.Value, right.Value);

		private static DbSortClause SortClause(DbExpression expression, DbSortClause like) =>
			string.IsNullOrEmpty(like.Collation)
				? (like.Ascending ? expression.ToSortClause() : expression.ToSortClauseDescending())
				: (like.Ascending ? expression.ToSortClause(like.Collation) : expression.ToSortClauseDescending(like.Collation));

		private static DbExpression Add(List<DbExpression> list, DbExpression expression)
		{
			list.Add(expression);
			return expression;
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

		/// <summary>Replaces the references to the variable <paramref name="name"/> by <paramref name="by"/>.</summary>
		private static Func<DbExpression, DbExpression> Variable(string name, DbVariableReferenceExpression by) =>
			e => e is DbVariableReferenceExpression reference && reference.VariableName == name ? by : null;

		/// <summary><paramref name="expression"/> with each outermost subexpression for which <paramref name="replace"/>
		/// gives an expression replaced by that.</summary>
		private static DbExpression Substitute(DbExpression expression, Func<DbExpression, DbExpression> replace) =>
			replace(expression) ?? expression.Accept(new Substitution(replace));

		private sealed class Substitution : DefaultExpressionVisitor
		{
			private readonly Func<DbExpression, DbExpression> replace;

			public Substitution(Func<DbExpression, DbExpression> replace) => this.replace = replace;

			protected override DbExpression VisitExpression(DbExpression expression) => replace(expression) ?? base.VisitExpression(expression);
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
