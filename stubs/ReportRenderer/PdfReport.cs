// Stand-in for the report renderer (the report server that turns a report's data into its file), which is not
// rebuilt here: it lays out the rows this program computes from the database as a plain PDF table.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ReportRenderer
{
    public static class PdfReport
    {
        private const int PageWidth = 595, PageHeight = 842, Margin = 50, LineHeight = 16;

        /// <summary>
        /// A PDF of A4 pages: the title, the heading lines, then the table (the columns spread over the width).
        /// </summary>
        public static byte[] Render(string title, IEnumerable<string> headings, IList<string> columns, IEnumerable<IList<string>> rows)
        {
            List<StringBuilder> pages = new List<StringBuilder> { new StringBuilder() };
            int y = PageHeight - Margin;
            Text(pages[0], Margin, y, 16, title);
            y -= 2 * LineHeight;
            foreach (string heading in headings)
            {
                Text(pages[0], Margin, y, 10, heading);
                y -= LineHeight;
            }
            y -= LineHeight;
            int columnWidth = (PageWidth - 2 * Margin) / columns.Count;
            foreach (IList<string> row in new[] { columns }.Concat(rows))
            {
                if (y < Margin)
                {
                    pages.Add(new StringBuilder());
                    y = PageHeight - Margin;
                }
                for (int i = 0; i < columns.Count && i < row.Count; i++)
                    Text(pages[pages.Count - 1], Margin + i * columnWidth, y, 10, row[i]);
                y -= LineHeight;
            }
            return Document(pages);
        }

        private static void Text(StringBuilder page, int x, int y, int size, string text)
        {
            string escaped = new string((text ?? string.Empty).Select(c => c < 32 || c > 126 ? '?' : c).ToArray())
                .Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            page.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 {0} Tf {1} {2} Td ({3}) Tj ET\n", size, x, y, escaped);
        }

        private static byte[] Document(List<StringBuilder> pages)
        {
            List<string> objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            };
            for (int i = 0; i < pages.Count; i++)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + PageWidth + " " + PageHeight + "] /Resources << /Font << /F1 3 0 R >> >> /Contents "
                    + (5 + 2 * i) + " 0 R >>");
                string content = pages[i].ToString();
                objects.Add("<< /Length " + Encoding.ASCII.GetByteCount(content) + " >>\nstream\n" + content + "endstream");
            }
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
