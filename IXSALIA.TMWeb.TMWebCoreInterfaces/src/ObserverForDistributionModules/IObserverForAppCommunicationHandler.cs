using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeBalance;
using IXSALIA.TMWeb.TMWebModel.User;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ObserverForDistributionModules
{
  /// <summary>
  /// The change notifications the app communication handler subscribes to.
  /// </summary>
  public interface IObserverForAppCommunicationHandler :
    IObserver<IEnumerable<StaffLeaveInformationChangedEvent>>,
    IObserver<StaffChangedEvent>,
    IObserver<UserChangedEvent>,
    IObserver<IEnumerable<TimeBalanceEntryChangedEvent>>,
    IObserver<IEnumerable<ChangedWorkingDayOfStaffEvent>>,
    IObserver<IEnumerable<CalculatedEvaluatedWorkingDayEvent>>
  {
  }
}
