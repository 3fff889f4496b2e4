/*
 * Registers four shift source types in the Unity container with seven injection methods in all.
 * Whenever the container builds one of these sources, it calls each named subscribe method with an
 * array that holds a resolved recalculation observer. SubscribeObservers names the sources and
 * their methods, and SubscribeMany builds each InjectionMethod from the array type that it reads
 * by reflection.
 */
namespace IXSALIA.TMWeb.TMWebShift.Extension
{
	using System;
	using System.Linq;

	using IXSALIA.TMWeb.TMWebShift.Extension.Core;

	using Unity;
	using Unity.Injection;

	public static partial class StartupExtension
	{
		/// <summary>
		/// Each shift source built by the container gets the recalculation observer of this module through its SubscribeMany
		/// method (Unity's method injection), as the program does for the sources of the core at its start.
		/// </summary>
		private static void SubscribeObservers(IUnityContainer container)
		{
			// ShiftScheduleCore has one subscribe method per change event, and each method gets
			// its own injection method, all resolving the same observer type.
			container.RegisterType<ShiftScheduleCore>(
				SubscribeMany<ShiftScheduleCore>(nameof(ShiftScheduleCore.SubscribeManyShiftScheduleChangedEventObserver), typeof(ObserverForRecalculationForShiftDistributionModule)),
				SubscribeMany<ShiftScheduleCore>(nameof(ShiftScheduleCore.SubscribeManyDailyWorkScheduleChangedEventObserver), typeof(ObserverForRecalculationForShiftDistributionModule)),
				SubscribeMany<ShiftScheduleCore>(nameof(ShiftScheduleCore.SubscribeManyDailyShiftScheduleChangedEventObserver), typeof(ObserverForRecalculationForShiftDistributionModule)));
			container.RegisterType<ShiftGroupCore>(SubscribeMany<ShiftGroupCore>(nameof(ShiftGroupCore.SubscribeMany), typeof(ObserverForRecalculationForShiftDistributionModule)));
			container.RegisterType<ShiftGroupAssignmentCore>(SubscribeMany<ShiftGroupAssignmentCore>(nameof(ShiftGroupAssignmentCore.SubscribeMany), typeof(ObserverForRecalculationForShiftDistributionModule)));
			container.RegisterType<ShiftSequenceDefinitionCore>(
				SubscribeMany<ShiftSequenceDefinitionCore>(nameof(ShiftSequenceDefinitionCore.SubscribeManyShiftSequenceDefinitionChangedEventObserver), typeof(ObserverForRecalculationForShiftDistributionModule)),
				SubscribeMany<ShiftSequenceDefinitionCore>(nameof(ShiftSequenceDefinitionCore.SubscribeManyShiftSequenceDefinitionSettingsChangedEventObserver), typeof(ObserverForRecalculationForShiftDistributionModule)));
		}

		private static InjectionMethod SubscribeMany<TSource>(string methodName, params Type[] observerTypes)
		{
			// GetMethod needs the name to match one public method, and Single needs that method to
			// take exactly one parameter. Its array type gives the element type that the resolved
			// array must have.
			Type observerArrayType = typeof(TSource).GetMethod(methodName).GetParameters().Single().ParameterType;
			return new InjectionMethod(methodName, new ResolvedArrayParameter(observerArrayType.GetElementType(), observerTypes.Select(observerType => (object)new ResolvedParameter(observerType)).ToArray()));
		}
	}
}
