/*
 * Writes export PDFs, evaluation files and a CSV result file into a fresh temporary directory, can
 * merge the PDFs there into one, and packs the directory's files into a zip at a separate
 * temporary path. The constructor fixes the zip path, the creation date and the directory. The Add
 * and Save methods copy caller streams into files through SaveFileAsync. Staff files are recorded
 * by staff id and evaluation files in a list. CreateMergedFileAsync and SaveZipFileAsync read
 * whatever files are in the directory when they run, so they should follow the adds, and Dispose
 * removes the directory and the zip.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebExporter.Interfaces;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Merging;
using IXSALIA.TMWeb.TMWebModel.Staff;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Core.Export
{
    /// <summary>
    /// represents a currently unpacked zip file
    /// </summary>
    public class ExportZipFileCreator : IDisposable
    {
        /// <summary>
        /// Stored without a dot, because it is used both to build file names and in "*.pdf" search
        /// patterns.
        /// </summary>
        private const string exportFileExtension = "pdf";
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ExportZipFileCreator>();

        /// <summary>
        /// one export file is created per staff
        /// </summary>
        private readonly IDictionary<long, FileInfo> filesForStaff = new Dictionary<long, FileInfo>();

        /// <summary>
        /// evaluation exports aren't divided up in export files
        /// </summary>
        private readonly IList<FileInfo> evaluationExportFiles = new List<FileInfo>();

        /// <summary>
        /// the base directory contains all export files before the merging
        /// </summary>
        private readonly DirectoryInfo baseDirectory;

        /// <summary>
        /// when the files are merged, the base directory contains only the merged file (the files are merged in place)
        /// </summary>
        private FileInfo mergedFile;

        private bool disposedValue;

        /// <summary>
        /// creates a new object and creates a new directory where all the files are generated into
        /// </summary>
        public ExportZipFileCreator()
        {
            // Path.GetTempFileName creates an empty file right away, so the zip lives outside
            // baseDirectory, is never packed into itself and stays on disk until Dispose.
            ZipFile = GenerateZipFilePath();
            // Taken once, so every file name built from GetCreationDateAsString carries the same
            // date.
            CreationDate = DateTimeOffset.Now;
            baseDirectory = GenerateBaseDirectory();
        }

        public FileInfo ZipFile { get; }

        public DateTimeOffset CreationDate { get; }

        public async Task<FileInfo> SaveZipFileAsync(CancellationToken cancellationToken = default)
        {
            using (var fileStream = new FileStream(ZipFile.FullName, FileMode.Create))
            using (var zipArchive = new ZipFile())
            {
                // GetFiles is not recursive, so only top-level files are packed, among them the
                // CSV, the merged file and any PDFs not removed by DeleteFiles; the empty path
                // puts each entry at the archive root.
                IList<string> allDocumentFilePaths = baseDirectory.GetFiles().Select(fileInfo => fileInfo.FullName).ToList();
                zipArchive.AddFiles(allDocumentFilePaths, string.Empty);
                // Save runs synchronously on the thread pool, so the token only stops it before it
                // starts.
                await Task.Run(() => zipArchive.Save(fileStream), cancellationToken);
            }

            return ZipFile;
        }

        public async Task<FileInfo> AddExportFileForStaffAsync(Stream fileContentAsStream, StaffDto correspondingStaff, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(fileContentAsStream, correspondingStaff);

            string staffFileNameRepresentation = GetStaffFileNameRepresentation(correspondingStaff);
            string exportFileName = $"{Properties.Resources.StaffInfoFor} {staffFileNameRepresentation} - {GetCreationDateAsString()}.{exportFileExtension}";
            string exportFilePath = GetFullPathOfFile(FileUtils.ReplaceInvalidFileNameCharsOfFileName(exportFileName, replaceChar: ' '));
            // Two staff with the same name clash on the path, compared case-insensitively: if
            // staff 5 "Anna Berg" is stored first, staff 9 "Anna Berg" gets " (9)" after the name,
            // while staff 5 keeps the plain name. Re-adding the same id is not a clash.
            if (filesForStaff.Any(entry => entry.Key != correspondingStaff.Id && string.Equals(entry.Value.FullName, exportFilePath, StringComparison.OrdinalIgnoreCase)))
                exportFileName = $"{Properties.Resources.StaffInfoFor} {staffFileNameRepresentation} ({correspondingStaff.Id}) - {GetCreationDateAsString()}.{exportFileExtension}";
            FileInfo exportedFileInfo = await SaveFileAsync(fileContentAsStream, exportFileName, cancellationToken);

            // The indexer replaces any earlier entry for the same staff id.
            filesForStaff[correspondingStaff.Id] = exportedFileInfo;
            return exportedFileInfo;
        }

        public async Task<FileInfo> AddEvaluationExportFileAsync(Stream fileContentAsStream, string fileName, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(fileContentAsStream, fileName);

            // Unlike staff files, the name is not checked against files already written.
            FileInfo exportFile = await SaveFileAsync(fileContentAsStream, fileName, cancellationToken);

            evaluationExportFiles.Add(exportFile);

            return exportFile;
        }

        public string GetCreationDateAsString()
        {
            // The "d" pattern of de-DE gives a day.month.year short date whatever the current
            // culture is.
            return CreationDate.ToString("d", CultureInfo.GetCultureInfo("de-DE"));
        }

        public async Task SaveResultFileAsync(Stream resultFileAsStream, CancellationToken cancellationToken = default)
        {
            string resultFileName = $"{Properties.Resources.ResultFileNameWithoutExtension}.csv";
            string resultFilePath = GetFullPathOfFile(resultFileName);

            // The caller's stream is disposed here, and Seek needs it to be seekable; rewinding
            // makes the copy start at the beginning even if the caller left the position at the
            // end after writing.
            using (resultFileAsStream)
            {
                using (var fileStream = File.Create(resultFilePath))
                {
                    resultFileAsStream.Seek(0, SeekOrigin.Begin);
                    await resultFileAsStream.CopyToAsync(fileStream, 81920, cancellationToken);
                }
            }
        }

        /// <summary>
        /// create the merged file out of all export files in the base directory
        /// </summary>
        public async Task CreateMergedFileAsync(string fileNameWithoutExtension, CancellationToken cancellationToken = default)
        {
            IPdfMerger pdfMerger = new TelerikPdfMerger();

            string mergedFileName = $"{fileNameWithoutExtension}.{exportFileExtension}";
            string mergedFilePath = GetFullPathOfFile(mergedFileName);

            // GetFiles returns an array, so Count and Sum below don't search the directory again;
            // the pattern also matches evaluation PDFs and a merged file left by an earlier call.
            IEnumerable<FileInfo> documentFiles = baseDirectory.GetFiles($"*.{exportFileExtension}");
            int documentFilesCount = documentFiles.Count();

            // With no PDFs mergedFile keeps its earlier value, so GetMergedFile throws if none was
            // ever set; with one PDF that file itself becomes the merged file and no copy is made.
            if (documentFilesCount > 1)
            {
                // The total input size becomes the copy buffer size, e.g. files of 100, 200 and
                // 300 bytes give a 600-byte buffer.
                long documentFilesLength = documentFiles.Sum(documentFile => documentFile.Length);
                IEnumerable<Stream> fileStreams = null;
                try
                {
                    fileStreams = OpenFileStreams(documentFiles);
                    // All input streams stay open during the merge, and the merged PDF is written
                    // into the same directory, so it counts among the PDFs afterwards.
                    using (Stream mergedFileStream = pdfMerger.Merge(fileStreams.ToArray()))
                    using (var fileStream = File.Create(mergedFilePath))
                    {
                        mergedFileStream.Seek(0, SeekOrigin.Begin);
                        await mergedFileStream.CopyToAsync(fileStream, (int)documentFilesLength, cancellationToken);
                    }

                    mergedFile = new FileInfo(mergedFilePath);
                }
                finally
                {
                    // Runs even when the merge or the copy throws, so the inputs are always
                    // closed; fileStreams is still null if opening failed.
                    DisposeFileStreams(fileStreams);
                }
            }
            else if (documentFilesCount == 1)
            {
                mergedFile = documentFiles.Single();
            }
        }

        /// <summary>
        /// Deletes all files of the current instance. Does NOT delete the base directory or the zip file.
        /// </summary>
        public void DeleteFiles(bool isDeletingStaffInfoFiles = true, bool isDeletingMergedFile = true, bool isDeletingEvaluationFiles = true)
        {
            if (isDeletingStaffInfoFiles)
            {
                foreach (FileInfo fileInfo in baseDirectory.GetFiles($"*.{exportFileExtension}"))
                {
                    // Keeps the merged file when it is one of the PDFs, so only
                    // isDeletingMergedFile decides its fate; evaluation files ending in .pdf are
                    // deleted here too.
                    if (fileInfo.FullName != mergedFile?.FullName)
                        fileInfo.Delete();
                }
            }

            if (isDeletingMergedFile)
                mergedFile?.Delete();


            if (isDeletingEvaluationFiles)
            {
                foreach (FileInfo evaluationExportFile in evaluationExportFiles)
                    evaluationExportFile?.Delete();
            }
        }

        public FileInfo GetExportFileForStaff(long staffId)
        {
            // A missing entry is logged and yields null, whereas GetMergedFile throws.
            if (!filesForStaff.TryGetValue(staffId, out FileInfo exportFile))
            {
                logger.Warn($"there is no available export file for the staff with id {staffId}");
                return null;
            }

            return exportFile;
        }

        public FileInfo GetMergedFile()
        {
            return mergedFile ?? throw new InvalidOperationException("no merged file is available");
        }

        /// <summary>
        /// Streams are collected into a list at once rather than lazily, so the merger and
        /// DisposeFileStreams see the same open instances.
        /// </summary>
        private static IEnumerable<Stream> OpenFileStreams(IEnumerable<FileInfo> documentFiles)
        {
            CheckUtils.EnsureNotNull(documentFiles);

            IList<Stream> fileStreams = new List<Stream>();
            foreach (FileInfo documentFile in documentFiles)
            {
                FileStream fileStream = documentFile.OpenRead();
                fileStreams.Add(fileStream);
            }

            return fileStreams;
        }

        private static void DisposeFileStreams(IEnumerable<Stream> fileStreams)
        {
            if (fileStreams == null)
                return;

            foreach (Stream fileStream in fileStreams)
            {
                try
                {
                    // Each dispose is guarded on its own, so one failure doesn't leave the
                    // remaining streams open.
                    fileStream.Dispose();
                }
                catch (Exception e)
                {
                    logger.Error("cannot dispose file stream", e);
                }
            }
        }

        private static DirectoryInfo GenerateBaseDirectory()
        {
            // The "N" format gives 32 hex digits without hyphens, so each instance gets its own
            // directory name.
            DirectoryInfo baseDirectory = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            baseDirectory.Create();

            return baseDirectory;
        }

        private static FileInfo GenerateZipFilePath()
        {
            return new FileInfo(Path.GetTempFileName());
        }

        private string GetFullPathOfFile(string fileName)
        {
            CheckUtils.EnsureNotNull(fileName);
            return Path.Combine(baseDirectory.FullName, fileName);
        }

        private string GetStaffFileNameRepresentation(StaffDto staff)
        {
            CheckUtils.EnsureNotNull(staff);
            // Characters invalid in file names are not removed here; SaveFileAsync replaces them.
            return $"{staff.Forename} {staff.Surname}";
        }

        private async Task<FileInfo> SaveFileAsync(Stream fileContentAsStream, string fileName, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(fileContentAsStream, fileName);

            // Invalid characters become spaces, so the file on disk can differ from the name the
            // caller passed.
            string validExportFileName = FileUtils.ReplaceInvalidFileNameCharsOfFileName(fileName, replaceChar: ' ');
            string exportFileLocation = GetFullPathOfFile(validExportFileName);

            using (fileContentAsStream)
            {
                using (var fileStream = File.Create(exportFileLocation))
                {
                    fileContentAsStream.Seek(0, SeekOrigin.Begin);
                    await fileContentAsStream.CopyToAsync(fileStream, 81920, cancellationToken);
                }
            }

            return new FileInfo(exportFileLocation);
        }

        private void DeleteGeneratedFiles()
        {
            // The recursive delete removes every file written by this instance; the zip lies
            // outside the directory and is removed separately.
            baseDirectory.Delete(true);
            ZipFile?.Delete();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    DeleteGeneratedFiles();
                }

                // Set even when disposing is false, so later calls do nothing and the files are
                // deleted at most once.
                disposedValue = true;
            }
        }
    }
}
