namespace IXSALIA.TMWeb.TMWebModel.WorkingTimeStatus
{
    /// <summary>
    /// Defines validity internals of the WorkingTimeStatusOfStaffDto
    /// </summary>
    public enum WorkingTimeStatusOfStaffValidityType
    {
        Available = 1,
        /// <summary>
        /// With NotCalculable the status values should not be shown.
        /// </summary>
        NotCalculable = 2
    }
}
