/*
 * Aggregates an import outcome from three parts: imported data, partially convertible data and
 * errors. Validity reads these parts in a fixed priority to give one overall state. ImportResult
 * merges another result's parts into this one, so the results of several steps can be combined
 * before the state is read.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Import.Error;
using IXSALIA.TMWeb.TMWebModel.Import.PartialImport;
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    [Serializable]
    public class ImportResultDto
    {
        /// <summary>
        /// Left out of JSON, so a serialized result carries only the partial-import and error
        /// parts.
        /// </summary>
        [JsonIgnore]
        public ImportedDataDto ImportedData { get; set; } = new ImportedDataDto();

        public PartialImportDto PartialImportable { get; set; } = new PartialImportDto();

        public ImportErrorsDto Errors { get; set; } = new ImportErrorsDto();

        public ImportResultDto()
        {
        }

        /// <summary>
        /// Calculates in which overall state the import was.
        /// </summary>
        /// <value>
        /// The import state.
        /// </value>
        public ImportValidityType Validity
        {
            get
            {
                // Errors take precedence: any error means Failed, even if data was also imported.
                if (this.Errors.AreAnyErrorsAvailable())
                {
                    return ImportValidityType.Failed;
                }

                if (this.PartialImportable.IsAnythingPartiallyConvertibleAvailable())
                {
                    return ImportValidityType.PartiallySuccessful;
                }

                // Reached only when there are no errors and nothing partial; if nothing was
                // imported the state is NotPerformed, otherwise Successful.
                if (false == this.ImportedData.IsAnyDataImported())
                {
                    return ImportValidityType.NotPerformed;
                }

                return ImportValidityType.Successful;
            }
        }
        
        public Boolean IsNotFailed => Validity != ImportValidityType.Failed;

        /// <summary>
        /// Imports another import result.
        /// </summary>
        /// <param name="importResult">The import result.</param>
        public void ImportResult(ImportResultDto importResult)
        {
            Library.Utils.Common.CheckUtils.EnsureNotNull(importResult);

            ImportedData?.Import(importResult.ImportedData);
            
            PartialImportable?.Import(importResult.PartialImportable);
            
            Errors?.Import(importResult.Errors);
        }
    }
}
