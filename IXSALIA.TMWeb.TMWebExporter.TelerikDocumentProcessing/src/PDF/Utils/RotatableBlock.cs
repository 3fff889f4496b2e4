/*
 * Wraps a Block so that it can be laid out and drawn turned by 90, 180 or 270 degrees wherever an
 * IBlockElement is accepted. Text goes straight into the inner block. Measure sizes that block
 * with no limits, and DesiredSize reports the rotated footprint. Draw then rotates the block
 * around its own centre and centres it in the given rectangle. Measure must run before Draw,
 * because Draw relies on the inner block's measured size.
 */
using System;
using Telerik.Documents.Core.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Data;
using Telerik.Documents.Primitives;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.PDF.Utils
{
    public class RotatableBlock : IBlockElement
    {
        /// <summary>
        /// Holds all the text and properties, with small fixed spacing and indents, and is never
        /// rotated itself.
        /// </summary>
        readonly Block block;

        public RotatableBlock(RotationType rotationAngleType)
        {
            this.block = new Block()
            {
                SpacingBefore = 1.5,
                SpacingAfter = 1.5,
                RightIndent = 3,
                LeftIndent = 3
            };
            RotationAngle = rotationAngleType;
        }

        public bool HasPendingContent
        {
            get { return this.block.HasPendingContent; }
        }

        public Size DesiredSize
        {
            get
            {
                Size desiredSize = this.block.DesiredSize;
                // For a quarter turn, width and height trade places, so a 100x20 block reports
                // 20x100. Half a turn and the unset value 0 keep the size unchanged.
                switch (RotationAngle)
                {
                    case RotationType.Left:
                    case RotationType.Right:
                        {
                            return new Size(desiredSize.Height, desiredSize.Width);
                        }

                    case RotationType.UpsideDown:
                    default:
                        return desiredSize;
                }
            }
        }

        public RotationType RotationAngle { get; set; }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return this.block.HorizontalAlignment; }
            set { this.block.HorizontalAlignment = value; }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return this.block.VerticalAlignment; }
            set { this.block.VerticalAlignment = value; }
        }

        public GraphicProperties GraphicProperties
        {
            get { return this.block.GraphicProperties; }
        }

        public TextProperties TextProperties
        {
            get { return this.block.TextProperties; }
        }

        public void Draw(FixedContentEditor editor, Rect boundingRect)
        {
            using (editor.SavePosition())
            {
                using (editor.SaveProperties())
                {
                    // This is the unrotated size, because the rotation is applied only through the
                    // position matrix.
                    Size desiredSize = this.block.DesiredSize;
                    double angle = GetAngleFromRotationAngleType();

                    Matrix m = new Matrix();
                    // Rotation is about the block's centre, then a shift centres it in the
                    // rectangle. For a 100x20 block in a 20x100 rectangle, turned by 90, the
                    // centre (50,10) moves by (-40,40) to (10,50), the rectangle's centre.
                    m = m.Rotate(angle, desiredSize.Width / 2, desiredSize.Height / 2);
                    m = m.Translate((boundingRect.Width - desiredSize.Width) / 2, (boundingRect.Height - desiredSize.Height) / 2);

                    // Offsetting by the rectangle's corner and multiplying by the editor's current
                    // matrix keep any transform already in place; the using blocks restore
                    // position and properties afterwards.
                    Matrix translatedMatrix = m.Translate(boundingRect.Left, boundingRect.Top);
                    translatedMatrix *= editor.Position.Matrix;
                    editor.Position = new MatrixPosition(translatedMatrix);

                    editor.DrawBlock(this.block, this.block.DesiredSize);
                }
            }
        }

        public Size Measure(Size availableSize)
        {
            // The available size is ignored so that the text lays out at its natural size, which
            // is then reported rotated.
            this.block.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return this.DesiredSize;
        }

        public IBlockElement Split()
        {
            // Splitting goes directly to the inner block.
            return this.block.Split();
        }

        public void InsertText(string text)
        {
            this.block.InsertText(text);
        }

        public void InsertText(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, string text)
        {
            this.block.InsertText(fontFamily, fontStyle, fontWeight, text);
        }

        public void InsertLineBreak()
        {
            this.block.InsertLineBreak();
        }

        /// <summary>
        /// Gives the angle that Draw passes to the rotation matrix for each defined value.
        /// </summary>
        private double GetAngleFromRotationAngleType()
        {
            switch (RotationAngle)
            {
                case RotationType.Left:
                    {
                        return 90;
                    }

                case RotationType.UpsideDown:
                    {
                        return 180;
                    }

                case RotationType.Right:
                    {
                        return 270;
                    }

                default:
                    {
                        // Reached for 0 or any undefined value, so Draw fails, while DesiredSize
                        // treats the same value as unrotated.
                        throw new NotImplementedException(string.Format("not implemented for {0}", RotationAngle));
                    }
            }

        }

        /// <summary>
        /// Values start at 1, so default(RotationType) matches no member.
        /// </summary>
        public enum RotationType : int
        {
            Left = 1,
            UpsideDown = 2,
            Right = 3
        }
    }
}
