/*
 * Pairs a calendar date with the kind of evaluation date it represents.
 */
using Itenso.TimePeriod;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebModel {
    public class EvaluationDateDto {
        public EvaluationDateDto() { }
        
        public Date Date { get; set; }
        public EvaluationDateType EvaluationDateType { get; set; }
    }
}
