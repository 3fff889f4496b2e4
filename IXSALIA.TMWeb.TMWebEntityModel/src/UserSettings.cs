using System;
using System.ComponentModel.DataAnnotations;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// Settings of one user; the user's key is the key of the row (see TMWebEntities).
    /// </summary>
    public class UserSettings
    {
        public UserSettings()
        {
        }

        /// <summary>
        /// Starts with today as the last saved evaluation date.
        /// </summary>
        public UserSettings(long userId)
        {
            UserId = userId;
            LastSavedEvaluationDate = DateTime.Today;
        }

        [Key]
        public long UserId { get; set; }

        public virtual User User { get; set; }

        public DateTime LastSavedEvaluationDate { get; set; }

        public EvaluationDateType LastSavedEvaluationDateType { get; set; }
    }
}
