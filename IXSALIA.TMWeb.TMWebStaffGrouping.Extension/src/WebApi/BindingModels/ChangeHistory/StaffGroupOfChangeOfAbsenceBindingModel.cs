/*
 * Web API view of the staff group in a group absence change: its name, type name and number, each
 * tied to a change-history table key through ModelMapping. ImportDto fills it from a StaffGroupDto
 * plus a separately supplied type name.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.ChangeHistory
{
    using System.Runtime.Serialization;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebApi.BindingModels;
    using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    [DataContract]
    public class StaffGroupOfChangeOfAbsenceBindingModel
    {
        public StaffGroupOfChangeOfAbsenceBindingModel()
        {
        }

        [ModelMapping(TableInformationKey.ChangeHistoryAbsencesStaffGroupName)]
        [DataMember(Name = "Name")]
        public string Name { get; set; }

        [ModelMapping(TableInformationKey.ChangeHistoryAbsencesStaffGroupTypeName)]
        [DataMember(Name = "TypeName")]
        public string TypeName { get; set; }

        /// <summary>
        /// Has no DataMember name, so it is serialized as Number.
        /// </summary>
        [ModelMapping(TableInformationKey.ChangeHistoryAbsencesStaffGroupNumber)]
        [DataMember]
        public long Number { get; set; }

        /// <summary>
        /// Both arguments go through CheckUtils.EnsureNotNull before any field is written. The type
        /// name comes from the caller, not from dto.
        /// </summary>
        public void ImportDto(StaffGroupDto dto, string staffGroupTypeName)
        {
            CheckUtils.EnsureNotNull(new object[] { dto, staffGroupTypeName });

            Name = dto.Name;
            TypeName = staffGroupTypeName;
            Number = dto.Number;
        }
    }
}
