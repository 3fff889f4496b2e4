namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Workflow
{
	/// <summary>
	/// The kinds of workflow; the numbers are those of <see cref="TMWebModel.Workflow.WorkflowType"/>, which callers cast to.
	/// </summary>
	public enum WorkflowTypeWebApi
	{
		SupplementTimeBookings = 1,
		DeleteTimeBookings = 2,
		CreateLeaveAbsence = 100,
		CreateOvertimeCompensationAbsence = 101,
		CreateCustomAbsenceWorkflow = 1000
	}
}
