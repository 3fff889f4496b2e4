using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.StaffDataExport;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration
{
    /// <summary>
    /// This Dto shows what information is essential for the customer to show in a time balance 
    /// list. If all information is set to FALSE, then the whole time balance list will not show
    /// the specific column with the information per booked working time.
    /// </summary>
    public class InformationPerBookedWorkingTimeDto
    {
        public bool BookedWorkingTime
        {
            get;
            set;
        }

        public bool AdjustedBookedWorkingTime
        {
            get;
            set;
        }

        public bool RawDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Returns null instead of an all-false DTO, so that null alone signals the column is
        /// hidden. Throws if the entity is null.
        /// </summary>
        public static InformationPerBookedWorkingTimeDto FromEntity(InformationPerBookedWorkingTimeEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);

            if (!entity.AdjustedBookedWorkingTime && !entity.BookedWorkingTime && !entity.RawDuration)
                return null;

            return new InformationPerBookedWorkingTimeDto
            {
                AdjustedBookedWorkingTime = entity.AdjustedBookedWorkingTime,
                BookedWorkingTime = entity.BookedWorkingTime,
                RawDuration = entity.RawDuration
            };
        }

        /// <summary>
        /// Always writes all three flags, even when every one is false.
        /// </summary>
        public InformationPerBookedWorkingTimeEntity ToEntity()
        {
            return new InformationPerBookedWorkingTimeEntity
            {
                AdjustedBookedWorkingTime = this.AdjustedBookedWorkingTime,
                BookedWorkingTime = this.BookedWorkingTime,
                RawDuration = this.RawDuration,
            };
        }
    }
}
