namespace IXSALIA.TMWeb.TMWebCore {

    public static class ContractCoreExtensions {

        /// <summary>
        /// Turns the boolean existence check into an exception, so callers can guard an operation
        /// with one awaited call and carry on only when the contract exists.
        /// </summary>
        public static async System.Threading.Tasks.Task CheckIsContractExistingAsync(this IXSALIA.TMWeb.TMWebCoreInterfaces.IContractCore contractCore, long contractId, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            if (!await contractCore.IsContractExistingAsync(contractId, cancellationToken)) {
                throw new IXSALIA.TMWeb.TMWebException.Contract.ContractNotFoundException(contractId);
            }
        }
    }
}
