/*
 * Wraps another DocumentPaginator and hands on each of its pages with a centred "n / N" page
 * number drawn near the foot. Page count, size and source are read from the wrapped paginator, and
 * the page size is written to it.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace zenvetix
{
    /// <summary>
    /// Hands on each page of the paginator it wraps with the page number ("n / N") drawn at its
    /// foot.
    /// </summary>
    public class PaginatorHeaderFooter : DocumentPaginator
    {
        private readonly DocumentPaginator paginator;

        public PaginatorHeaderFooter(DocumentPaginator paginator)
        {
            this.paginator = paginator;
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // The count is checked only after the page is fetched. Computing it when invalid lets
            // the N in the footer show the full total.
            DocumentPage page = paginator.GetPage(pageNumber);
            if (!paginator.IsPageCountValid)
            {
                paginator.ComputePageCount();
            }

            // pageNumber is zero-based, so the third page of five reads "3 / 5".
            FormattedText footer = new FormattedText(
                (pageNumber + 1) + " / " + paginator.PageCount,
                CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("宋体"), 12, Brushes.Black, 1.0);
            DrawingVisual footerVisual = new DrawingVisual();
            using (DrawingContext dc = footerVisual.RenderOpen())
            {
                // The number is centred across the page width and set 10 pixels above the bottom
                // edge.
                dc.DrawText(footer, new Point((page.Size.Width - footer.Width) / 2,
                    page.Size.Height - footer.Height - 10));
            }

            // The page's own visual goes in first, so the footer draws over it. The new page keeps
            // the original size and boxes.
            ContainerVisual visual = new ContainerVisual();
            visual.Children.Add(page.Visual);
            visual.Children.Add(footerVisual);
            return new DocumentPage(visual, page.Size, page.BleedBox, page.ContentBox);
        }

        public override bool IsPageCountValid
        {
            get { return paginator.IsPageCountValid; }
        }

        public override int PageCount
        {
            get { return paginator.PageCount; }
        }

        public override Size PageSize
        {
            get { return paginator.PageSize; }
            set { paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return paginator.Source; }
        }
    }
}
