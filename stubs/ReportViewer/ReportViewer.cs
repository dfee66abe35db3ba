// Stand-in for the ReportViewer control (Microsoft.Reporting.WebForms), which can't be had here.
// A report server and a report renderer are not rebuilt: ServerReport.Refresh() makes the control
// show the server address, the report path and the parameters it was given, and
// LocalReport.Render("PDF", ...) reads the RDLC file, refuses a parameter the RDLC doesn't declare
// and writes a plain PDF of the report's name, its parameters and the rows of its data source.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace Microsoft.Reporting.WebForms
{
    public interface IReportServerCredentials
    {
        WindowsIdentity ImpersonationUser { get; }
        ICredentials NetworkCredentials { get; }
        bool GetFormsCredentials(out Cookie authCookie, out string userName, out string password, out string authority);
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; set; }
        public List<string> Values { get; private set; }

        /// <summary>
        /// Sets each parameter in the list, in place of one of the same name.
        /// </summary>
        internal static void Set(List<ReportParameter> list, IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter p in parameters)
            {
                list.RemoveAll(old => old.Name == p.Name);
                list.Add(p);
            }
        }
    }

    public class ReportDataSource
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// The library's Warning carries a code, a message and a severity; this one is empty, and
    /// Render only ever returns an empty array of them.
    /// </summary>
    public class Warning
    {
    }

    public class ServerReport
    {
        internal bool Refreshed;
        internal readonly List<ReportParameter> Parameters = new List<ReportParameter>();

        public Uri ReportServerUrl { get; set; }
        /// <summary>
        /// Stored but never read here, whereas the library uses these credentials to sign in to the
        /// report server.
        /// </summary>
        public IReportServerCredentials ReportServerCredentials { get; set; }
        public string ReportPath { get; set; }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            ReportParameter.Set(Parameters, parameters);
        }

        public void Refresh()
        {
            Refreshed = true;
        }
    }

    public class LocalReport
    {
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public LocalReport()
        {
            DataSources = new Collection<ReportDataSource>();
        }

        public string ReportPath { get; set; }
        public Collection<ReportDataSource> DataSources { get; private set; }

        public void SetParameters(IEnumerable<ReportParameter> values)
        {
            ReportParameter.Set(parameters, values);
        }

        /// <summary>
        /// deviceInfo is ignored, where the library reads page size, margins and other settings
        /// from it; every page here has the same fixed size.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            // The library also renders formats such as Excel, Word and Image; here anything but
            // the exact string PDF throws NotSupportedException.
            if (format != "PDF")
            {
                throw new NotSupportedException("The rendering extension '" + format + "' is not supported.");
            }
            if (string.IsNullOrEmpty(ReportPath))
            {
                throw new InvalidOperationException("The report definition for the local report has not been specified.");
            }
            string file = Path.Combine(HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory, ReportPath);
            if (!File.Exists(file))
            {
                throw new FileNotFoundException("The report definition '" + ReportPath + "' could not be found.", file);
            }
            XElement rdl = XElement.Load(file);
            HashSet<string> declared = new HashSet<string>(rdl.Descendants().Where(x => x.Name.LocalName == "ReportParameter").Select(x => (string)x.Attribute("Name")));
            foreach (ReportParameter p in parameters)
            {
                if (!declared.Contains(p.Name))
                {
                    throw new ArgumentException("The report parameter '" + p.Name + "' is not defined in the report '" + ReportPath + "'.");
                }
            }

            List<string> lines = new List<string> { Path.GetFileNameWithoutExtension(ReportPath), "" };
            lines.AddRange(parameters.Select(p => p.Name + ": " + string.Join(", ", p.Values)));
            foreach (XElement dataSet in rdl.Descendants().Where(x => x.Name.LocalName == "DataSet"))
            {
                string name = (string)dataSet.Attribute("Name");
                ReportDataSource source = DataSources.FirstOrDefault(d => d.Name == name);
                if (source == null)
                {
                    throw new InvalidOperationException("No data source was given for the data set '" + name + "'.");
                }
                List<KeyValuePair<string, string>> fields = dataSet.Descendants().Where(x => x.Name.LocalName == "Field")
                    .Select(x => new KeyValuePair<string, string>((string)x.Attribute("Name"), x.Elements().First(d => d.Name.LocalName == "DataField").Value)).ToList();
                lines.Add("");
                lines.Add(string.Join(" | ", fields.Select(f => f.Key)));
                // The library also takes a DataView, an IEnumerable of objects or an IDataSource
                // as Value; here anything but a DataTable fails the cast.
                foreach (DataRow row in ((DataTable)source.Value).Rows)
                {
                    lines.Add(string.Join(" | ", fields.Select(f => Convert.ToString(row[f.Value], CultureInfo.InvariantCulture))));
                }
            }

            mimeType = "application/pdf";
            encoding = null;
            fileNameExtension = "pdf";
            streams = new string[0];
            warnings = new Warning[0];
            return Pdf(lines);
        }

        /// <summary>
        /// A PDF of the lines, fifty to a page, in the standard Helvetica font.
        /// </summary>
        private static byte[] Pdf(List<string> lines)
        {
            const int perPage = 50;
            int pages = Math.Max(1, (lines.Count + perPage - 1) / perPage);
            List<string> objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, pages).Select(i => (4 + 2 * i) + " 0 R")) + "] /Count " + pages + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            for (int i = 0; i < pages; i++)
            {
                StringBuilder text = new StringBuilder("BT /F1 10 Tf 14 TL 40 800 Td\n");
                foreach (string line in lines.Skip(i * perPage).Take(perPage))
                {
                    text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                }
                text.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + Latin1(text.ToString()).Length + " >>\nstream\n" + text + "\nendstream");
            }

            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Latin1(pdf.ToString()).Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Latin1(pdf.ToString()).Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Latin1(pdf.ToString());
        }

        private static byte[] Latin1(string text)
        {
            return Encoding.GetEncoding(1252).GetBytes(text);
        }
    }

    public class ReportViewer : WebControl
    {
        public ReportViewer()
            : base(HtmlTextWriterTag.Div)
        {
            Reset();
        }

        public ServerReport ServerReport { get; private set; }
        public LocalReport LocalReport { get; private set; }

        public void Reset()
        {
            ServerReport = new ServerReport();
            LocalReport = new LocalReport();
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!ServerReport.Refreshed || string.IsNullOrEmpty(ServerReport.ReportPath))
            {
                return;
            }
            writer.Write("<p>Report server: " + HttpUtility.HtmlEncode(ServerReport.ReportServerUrl) + "</p>");
            writer.Write("<p>Report: <span class=\"report-path\">" + HttpUtility.HtmlEncode(ServerReport.ReportPath) + "</span></p>");
            writer.Write("<table class=\"report-parameters\"><tr><th>Parameter</th><th>Value</th></tr>");
            foreach (ReportParameter p in ServerReport.Parameters)
            {
                writer.Write("<tr><td>" + HttpUtility.HtmlEncode(p.Name) + "</td><td>" + HttpUtility.HtmlEncode(string.Join(",", p.Values)) + "</td></tr>");
            }
            writer.Write("</table>");
        }
    }
}
