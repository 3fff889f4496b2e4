/*
 * Registers three core types of the staff grouping module with Unity. When the container builds
 * one of them, it calls the core's SubscribeMany with an array of resolved observer instances. The
 * helper finds that method's single parameter by reflection and uses the element type of that
 * array parameter as the type of the injected array.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension
{
	using System;
	using System.Linq;

	using global::Unity;
	using global::Unity.Injection;

	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core.GroupMandatoryOvertime;
	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Hubs;

	public static partial class StartupExtension
	{
		/// <summary>
		/// Each of the module's cores built by the container gets its observers through SubscribeMany (Unity's method
		/// injection), as the web application's start does for the cores of the base program.
		/// </summary>
		internal static void SubscribeObservers(IUnityContainer container)
		{
			// Group absences get four observers, including the change history observer. Staff
			// groups get three, without change history, and mandatory overtime only triggers
			// recalculation. The order of the types is the order of the array elements.
			container.RegisterType<GroupAbsenceCore>(SubscribeMany<GroupAbsenceCore>(nameof(GroupAbsenceCore.SubscribeMany),
				typeof(InitiateRecalculationCoreForStaffGroups), typeof(ObserverForChangeHistoryForStaffGroups), typeof(ObserverForILeaveCoreForStaffGroups), typeof(ObserverForPlus6SyncHubForStaffGroups)));
			container.RegisterType<StaffGroupCore>(SubscribeMany<StaffGroupCore>(nameof(StaffGroupCore.SubscribeMany),
				typeof(InitiateRecalculationCoreForStaffGroups), typeof(ObserverForILeaveCoreForStaffGroups), typeof(ObserverForPlus6SyncHubForStaffGroups)));
			container.RegisterType<GroupMandatoryOvertimeCore>(SubscribeMany<GroupMandatoryOvertimeCore>(nameof(GroupMandatoryOvertimeCore.SubscribeMany),
				typeof(InitiateRecalculationCoreForStaffGroups)));
		}

		/// <summary>
		/// Preconditions: TSource must have exactly one public method with this name, taking
		/// exactly one parameter of an array type. Otherwise GetMethod, Single or GetElementType
		/// fails during registration.
		/// </summary>
		private static InjectionMethod SubscribeMany<TSource>(string methodName, params Type[] observerTypes)
		{
			Type observerArrayType = typeof(TSource).GetMethod(methodName).GetParameters().Single().ParameterType;
			// Each ResolvedParameter is resolved from the container at the time the core itself is
			// built, not at registration.
			return new InjectionMethod(methodName, new ResolvedArrayParameter(observerArrayType.GetElementType(), observerTypes.Select(observerType => (object)new ResolvedParameter(observerType)).ToArray()));
		}
	}
}
