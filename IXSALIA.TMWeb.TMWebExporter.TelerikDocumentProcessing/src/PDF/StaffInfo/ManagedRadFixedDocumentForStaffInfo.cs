/*
 * Builds a fixed-layout staff information document by running section integrators in a set order,
 * then drawing a header and footer onto the pages. IntegrateStaffInfo stores the staff member in
 * latestStaff, which the header's name getters read later. It also switches page orientation
 * between the time balance group and the remaining content, and wraps each integrator's failure in
 * an exception specific to that section. IntegrateHeaderAndFooter visits every page present when
 * it is called. Each header puts the logo on the left and the creation date on the right, then
 * centres the longest form of the staff name that fits between them, and each footer centres a
 * page count.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebExporter.Model.Common;
using IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo.TimeBalanceList;
using IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Resources;
using Telerik.Documents.Core.Fonts;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Resources;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.StaffInfo
{
    class ManagedRadFixedDocumentForStaffInfo : ManagedRadFixedDocument
    {
        /// <summary>
        /// Used only to warn when the header name cannot be built because staff data is missing.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ManagedRadFixedDocumentForStaffInfo>();

        /// <summary>
        /// Logo size in document units, passed unchanged to InsertImage.
        /// </summary>
        private const double logoWidth = 120;
        private const double logoHeight = 30;
        /// <summary>
        /// Added to the name block's x position, so the centred name sits this far right of the
        /// page centre.
        /// </summary>
        private const double headerSpacing = 5;

        /// <summary>
        /// Most characters of the surname kept by the last-resort header name.
        /// </summary>
        private const int maxNameLength = 35;

        /// <summary>
        /// Null until IntegrateStaffInfo runs; the header name getters then log a warning and
        /// return an empty name.
        /// </summary>
        private StaffInformationDto latestStaff;

        #region Constructor

        public ManagedRadFixedDocumentForStaffInfo()
        {
        }

        #endregion

        #region Public Methods

        public void IntegrateStaffInfo(StaffInfoExportSettingsDto staffInfoExportSettings)
        {
            CheckUtils.EnsureNotNull(staffInfoExportSettings);

            latestStaff = staffInfoExportSettings.Staff;

            // Set before the time balance group so its pages take this orientation; it is replaced
            // at the later call for the content that follows.
            SetPageOrientation(staffInfoExportSettings.Configuration.OrientationOfPagesWithTimeBalanceList);

            if (staffInfoExportSettings.TimeBalanceList != null)
            {
                try
                {
                    var timeBalanceListIntegrator = new TimeBalanceListIntegrator(this, staffInfoExportSettings.Configuration);
                    timeBalanceListIntegrator.Integrate(staffInfoExportSettings);
                }
                catch (Exception e)
                {
                    // Wrapped so the caller can tell which section failed.
                    throw new TimeBalanceListGenerationFailedException(e);
                }


                // The legend and the corrections are only added when a time balance list exists,
                // because this check sits inside that branch.
                if (staffInfoExportSettings.Configuration.IsShowingAbbreviationExplanation)
                {
                    // Separates the legend from the preceding time balance content.
                    this.InsertLineBreak();
                    try
                    {
                        var yearOverviewProjectionForAbbreviationExplanationIntegrator = new AbbreviationExplanationLegendIntegrator(this, staffInfoExportSettings.Configuration);
                        yearOverviewProjectionForAbbreviationExplanationIntegrator.Integrate(staffInfoExportSettings);
                    }
                    catch (Exception e)
                    {
                        throw new AbbreviationExplanationLegendGenerationFailedException(e);
                    }
                }

                if (staffInfoExportSettings.Configuration.IsShowingDetailedTimeAccountCorrections)
                {
                    this.InsertLineBreak();
                    try
                    {
                        var detailedTimeAccountCorrectionIntegrator = new DetailedTimeAccountCorrectionIntegrator(this, staffInfoExportSettings.Configuration);
                        detailedTimeAccountCorrectionIntegrator.Integrate(staffInfoExportSettings);
                    }
                    catch (Exception e)
                    {
                        throw new DetailedTimeAccountCorrectionGenerationFailedException(e);
                    }
                }
            }

            SetPageOrientation(staffInfoExportSettings.Configuration.OrientationOfPagesWithoutTimeBalanceList);

            // Either a time account or leave data alone is enough to run this integrator.
            if (staffInfoExportSettings.TimeAccount != null || staffInfoExportSettings.Leave != null)
            {
                try
                {
                    var timeAccountAndLeaveIntegrator = new TimeAccountAndLeaveIntegrator(this, staffInfoExportSettings.Configuration);
                    timeAccountAndLeaveIntegrator.Integrate(staffInfoExportSettings);
                    // Inside the try block, so a failure here is reported with the same section
                    // exception.
                    RefreshContentEditor();
                }
                catch (Exception e)
                {
                    throw new TimeAccountOrLeaveInfoGenerationFailedException(e);
                }
            }
        }

        #endregion

        #region Protected Methods

        protected override void IntegrateHeaderAndFooter()
        {
            // The count is read once, so it serves both as the loop bound and as the total shown
            // in every footer.
            var numberOfPages = Document.Pages.Count;
            for (int currentPageIndex = 0; currentPageIndex < numberOfPages; currentPageIndex++)
            {
                // Footers are one-based, so index 0 prints as page 1.
                var currentPageNumber = currentPageIndex + 1;

                var page = Document.Pages[currentPageIndex];
                // Each page gets its own editor; header and footer share it, and each draw
                // translates its position first.
                var pageEditor = new FixedContentEditor(page);

                DrawHeader(page, pageEditor);
                DrawFooter(page, pageEditor, numberOfPages, currentPageNumber);
            }
        }

        #endregion

        #region Private Methods

        private void DrawHeader(RadFixedPage page, FixedContentEditor pageEditor)
        {
            CheckUtils.EnsureNotNull(page, pageEditor);
            // Width left for the name is the inner page width minus the logo, the date and a
            // 10-unit gap. For example, width 595 with margins of 50 each gives 495; a 120-wide
            // logo leaves 375, a 60-wide date leaves 315, and the gap leaves 305.
            var remainingWidth = page.Size.Width - LeftMargin - RightMargin;
            remainingWidth = DrawCalvemexLogo(pageEditor, remainingWidth);
            remainingWidth = DrawDate(page.Size.Width, pageEditor, remainingWidth);
            remainingWidth -= 10;
            DrawNameSection(page.Size.Width, pageEditor, remainingWidth);
        }

        /// <returns> the remaining available width for the name block </returns>
        private double DrawCalvemexLogo(FixedContentEditor pageEditor, double remainingWidth)
        {
            CheckUtils.EnsureNotNull(pageEditor);
            var logoBlock = new Block();
            var imageSource = new ImageSource(EmbeddedResourcesUtils.GetAsStream("Logo_calvemex_RGB.jpg"));
            var imageWidth = logoWidth;
            var imageHeight = logoHeight;
            logoBlock.InsertImage(imageSource, imageWidth, imageHeight);
            remainingWidth -= logoBlock.Measure().Width;

            // Centres the logo vertically inside the top margin; a TopMargin of 60 and a height of
            // 30 give y = 15.
            pageEditor.Position.Translate(LeftMargin, TopMargin / 2 - logoBlock.DesiredSize.Height / 2);
            pageEditor.DrawBlock(logoBlock);
            return remainingWidth;
        }

        /// <returns> the remaining available width for the name block </returns>
        private double DrawDate(double pageWidth, FixedContentEditor pageEditor, double remainingWidth)
        {
            CheckUtils.EnsureNotNull(pageEditor);
            var logoBlock = new Block();
            // The null fallback lets the block still be built when the resource string is missing.
            logoBlock.InsertText(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal, Properties.Resources.HeaderCreatedOn ?? "");
            logoBlock.InsertLineBreak();
            logoBlock.InsertText(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal, FormatUtils.FormatDateTimeOffsetToDateString(DateTime.Now) ?? "");
            remainingWidth -= logoBlock.Measure().Width;

            // Right-aligns the date block against the right margin, vertically centred in the top
            // margin like the logo.
            pageEditor.Position.Translate(pageWidth - RightMargin - logoBlock.DesiredSize.Width, TopMargin / 2 - logoBlock.DesiredSize.Height / 2);
            pageEditor.DrawBlock(logoBlock);
            return remainingWidth;
        }

        private void DrawNameSection(double pageWidth, FixedContentEditor pageEditor, double remainingWidth)
        {
            CheckUtils.EnsureNotNull(pageEditor);
            // Tries the full name first, then the surname with the forename's initial, then a
            // truncated surname with the initial; the first block that fits the width is used.
            var block = GetBlockWithName(remainingWidth, GetStaffNameForHeader());
            if (block == null)
            {
                block = GetBlockWithName(remainingWidth, GetStaffNameWithCuttedForenameForHeader());
                if (block == null)
                {
                    block = GetBlockWithName(remainingWidth, GetCuttedNameForHeader());
                    if (block == null)
                    {
                        throw new InvalidOperationException("was machst du hier für ein Schmu");
                    }
                }
            }
            // Centred on the whole page rather than on the gap between logo and date, then shifted
            // by headerSpacing.
            var xCoordinate = pageWidth / 2 - block.DesiredSize.Width / 2 + headerSpacing;
            var yCoordinate = TopMargin / 2 - block.DesiredSize.Height / 2;
            pageEditor.Position.Translate(xCoordinate, yCoordinate);
            pageEditor.DrawBlock(block);
        }

        private Block GetBlockWithName(double remainingWidth, string nameToInsert)
        {
            var nameBlock = new Block();
            nameBlock.InsertText(Properties.Resources.staffInformation);
            nameBlock.InsertLineBreak();
            nameBlock.InsertText(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal, nameToInsert);
            // Null means the text is wider than the space, and tells DrawNameSection to try a
            // shorter name.
            return remainingWidth >= nameBlock.Measure().Width ? nameBlock : null;
        }

        private void DrawFooter(RadFixedPage page, FixedContentEditor pageEditor, int numberOfPages, int currentPageNumber)
        {
            CheckUtils.EnsureNotNull(page, pageEditor);
            var logoBlock = new Block();
            // For the third of seven pages the text carries the numbers 3 and 7 between the
            // localized words.
            logoBlock.InsertText(string.Format($"{Properties.Resources.Page} {currentPageNumber} {Properties.Resources.Of} {numberOfPages}"));
            // Measured first, because DesiredSize is only meaningful after Measure and is used for
            // centring below.
            logoBlock.Measure();

            var xCoordinate = page.Size.Width / 2 - logoBlock.DesiredSize.Width / 2;
            // The extra 20 moves the page text down into the bottom margin area.
            var yCoordinate = page.Size.Height - BottomMargin - logoBlock.DesiredSize.Height + 20;
            pageEditor.Position.Translate(xCoordinate, yCoordinate);
            pageEditor.DrawBlock(logoBlock);
        }

        private string GetStaffNameForHeader()
        {
            if (latestStaff != null)
                return latestStaff.Surname + ", " + latestStaff.Forename;
            logger.Warn("cannot get staff name for header");
            return string.Empty;
        }

        private string GetStaffNameWithCuttedForenameForHeader()
        {
            if (latestStaff != null && latestStaff.Surname != null && latestStaff.Forename != null)
                return latestStaff.Forename.Length > 0 ? $"{latestStaff.Surname}, {latestStaff.Forename[0]}." : latestStaff.Surname;
            logger.Warn("cannot get staff name for header");
            return string.Empty;
        }

        private string GetCuttedNameForHeader()
        {
            if (latestStaff != null && latestStaff.Surname != null && latestStaff.Forename != null)
            {
                // Math.Min keeps Substring within range for short surnames; a 50-character surname
                // becomes its first 35 characters, while a 10-character one stays whole.
                var cuttedSurname = latestStaff.Surname.Substring(0, Math.Min(maxNameLength, latestStaff.Surname.Length));
                var forename = latestStaff.Forename;
                // The initial is only appended when both the cut surname and the forename are
                // non-empty; otherwise the cut surname is returned alone.
                return forename.Length > 0 && cuttedSurname.Length > 0 ? $"{cuttedSurname}, {forename[0]}." : cuttedSurname;
            }
            logger.Warn("cannot get staff name for header");
            return string.Empty;
        }

        #endregion
    }
}
