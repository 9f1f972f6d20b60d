/*
 * Flows the visible children into rows, starting a new row when the next child would overflow the
 * width. A single Arrange pass does the work: OnMeasure calls it without placing anything to get
 * the size, and LayoutChildren calls it again with placing at the given origin. Both passes
 * therefore break rows at the same children.
 */
using System;
using Xamarin.Forms;

namespace DraviRia.Extensions.Views
{
    /// <summary>Lays its children out left to right, starting a new row when the next one does not fit.</summary>
    public class WrapLayoutLatest : Layout<View>
    {
        public double RowSpacing { get; set; }
        public double ColumnSpacing { get; set; }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var size = Arrange(widthConstraint, false);
            return new SizeRequest(size);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Arrange(width, true, x, y);
        }

        Size Arrange(double width, bool place, double left = 0, double top = 0)
        {
            double x = 0, y = 0, rowHeight = 0, widest = 0;
            foreach (var child in Children)
            {
                if (!child.IsVisible)
                {
                    continue;
                }
                var request = child.Measure(width, double.PositiveInfinity).Request;
                // The x > 0 test keeps a child wider than the whole width on a row of its own,
                // instead of leaving an empty row before it. For example, with width 100 and
                // children 60 and 50 wide, the second child wraps to y = first height +
                // RowSpacing.
                if (x > 0 && x + request.Width > width)
                {
                    x = 0;
                    y += rowHeight + RowSpacing;
                    rowHeight = 0;
                }
                if (place)
                {
                    LayoutChildIntoBoundingRegion(child, new Rectangle(left + x, top + y, request.Width, request.Height));
                }
                x += request.Width + ColumnSpacing;
                // Subtracting the spacing leaves the gap after a row's last child out of the
                // reported width.
                widest = Math.Max(widest, x - ColumnSpacing);
                rowHeight = Math.Max(rowHeight, request.Height);
            }
            return new Size(widest, y + rowHeight);
        }
    }
}
