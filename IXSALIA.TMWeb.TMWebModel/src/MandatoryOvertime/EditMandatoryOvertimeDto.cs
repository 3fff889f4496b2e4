namespace IXSALIA.TMWeb.TMWebModel.MandatoryOvertime
{
    /// <summary>
    /// Input for changing an existing mandatory overtime, identified by Id; it carries the same
    /// fields as creation.
    /// </summary>
    public class EditMandatoryOvertimeDto : CreateMandatoryOvertimeDto
    {
        public EditMandatoryOvertimeDto()
        {
        }

        public long Id { get; set; }
    }
}
