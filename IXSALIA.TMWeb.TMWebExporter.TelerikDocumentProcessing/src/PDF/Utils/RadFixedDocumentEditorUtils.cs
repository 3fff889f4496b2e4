/*
 * Estimates how much room is left on the editor's current page. With no page it returns null. An
 * empty last page yields its size minus the section margins, for example 600x800 with 50 on each
 * side giving 500x700. A page with content has the remaining size read through reflection from the
 * editor's private section state.
 */
using System;
using System.Linq;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using System.Reflection;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Documents.Primitives;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.Utils
{
    public static class RadFixedDocumentEditorUtils
    {
        public static Size? GetRemainingSizeOfCurrentPage(this RadFixedDocumentEditor editor)
        {
            CheckUtils.EnsureNotNull(editor);

            RadFixedPage radFixedPage = editor.Document.Pages.LastOrDefault();
            if (radFixedPage == null) return null;
            // An empty page has nothing laid out yet, so the whole area inside the margins is
            // still free.
            if (radFixedPage.Content.Empty())
            {
                return new Size(radFixedPage.Size.Width - editor.SectionProperties.PageMargins.Left - editor.SectionProperties.PageMargins.Right,
                    radFixedPage.Size.Height - editor.SectionProperties.PageMargins.Top - editor.SectionProperties.PageMargins.Bottom);
            }

            // The section's type is looked up in the same assembly as the editor's runtime type,
            // and its private "section" field is read to get the live RemainingSize.
            Type typeOfEditor = editor.GetType();
            Type typeSectionInfo = Type.GetType("Telerik.Windows.Documents.Fixed.Model.Editing.Flow.SectionInfo, " + typeOfEditor.Assembly.GetName().Name);
            FieldInfo fieldSectionInfo = typeOfEditor.GetField("section", BindingFlags.Instance | BindingFlags.NonPublic);
            object section = fieldSectionInfo.GetValue(editor);
            PropertyInfo propertyRemainingSize = typeSectionInfo.GetProperty("RemainingSize");
            return (Size)propertyRemainingSize.GetValue(section);
        }


    }
}
