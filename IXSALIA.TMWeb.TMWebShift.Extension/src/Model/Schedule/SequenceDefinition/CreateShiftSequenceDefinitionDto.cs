/*
 * Marks a create request for a sequence definition; all of its fields and entity mapping come from
 * the base class.
 */
namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition
{
    public class CreateShiftSequenceDefinitionDto : ShiftSequenceDefinitionBaseDto
    {
        public CreateShiftSequenceDefinitionDto()
        {
        }
    }
}
