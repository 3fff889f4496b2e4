using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.Visualization
{
    /// <summary>
    /// The dates to visualize a shift schedule for.
    /// </summary>
    [DataContract]
    public class GetDataForVisualizationParametersBindingModel
    {
        [Required]
        [DataMember(Name = nameof(Dates))]
        public PostDateFrameBindingModel Dates { get; set; }
    }
}
