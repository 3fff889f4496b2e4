/*
 * Plain settable fields of a contract's identity, with no logic.
 */
namespace IXSALIA.TMWeb.TMWebModel.Contract
{
    /// <summary>
    /// Identifying data of a contract.
    /// </summary>
    public class MinimumContractDto
    {
        public MinimumContractDto()
        {
        }

        public long Id { get; set; }

        public string Name { get; set; }

        public long Number { get; set; }

        public string Description { get; set; }
    }
}
