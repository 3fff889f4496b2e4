namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.TestData;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents an interface for <see cref="ITestDataGenerationCore"/> functions.
    ///</summary>
    public interface ITestDataGenerationCore
    {
        /// <summary>
        /// Generates test data based on the specifed <see cref="TestDataGenerationSettingsDto"/> asynchronously.
        ///</summary>
        /// <param name="settings"><see cref="TestDataGenerationSettingsDto"/> to generate test data with.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task GenerateTestDataAsync(
            TestDataGenerationSettingsDto settings,
            CancellationToken cancellationToken = default);
    }
}
