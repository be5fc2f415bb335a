// A plain stand-in for the FastReport report engine (a designer and renderer is not rebuilt here).
// It keeps the report file, the registered data and the parameters; Design shows them in a small
// window, and Print writes one text file into the spool folder SpoolFolder instead of printing.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace FastReport
{
    public class PrintSettings
    {
        public bool SavePrinterWithReport { get; set; }
        public bool ShowDialog { get; set; } = true;
        public string Printer { get; set; } = "";
        public int Copies { get; set; } = 1;
    }

    public class Report : System.ComponentModel.Component
    {
        /// <summary>
        /// Where Print writes its files: the folder "FastReport.Spool" in the system's temp folder.
        /// </summary>
        public static readonly string SpoolFolder = Path.Combine(Path.GetTempPath(), "FastReport.Spool");

        private readonly Dictionary<string, DataSet> data = new Dictionary<string, DataSet>();
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string fileName;

        public PrintSettings PrintSettings { get; } = new PrintSettings();

        public void Load(string fileName)
        {
            File.ReadAllText(fileName);
            this.fileName = fileName;
        }

        public void RegisterData(DataSet dataSet, string name)
        {
            data[name] = dataSet;
        }

        public void SetParameterValue(string complexName, object value)
        {
            parameters[complexName] = value;
        }

        public void Design(bool modal)
        {
            var form = new Form { Text = "Report designer (stand-in) - " + fileName, Width = 640, Height = 400 };
            form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = Describe() });
            if (modal)
                form.ShowDialog();
            else
                form.Show();
        }

        public void Print()
        {
            var text = new StringBuilder();
            text.AppendLine("Printer: " + PrintSettings.Printer);
            text.AppendLine("Copies: " + PrintSettings.Copies);
            foreach (var p in parameters)
                text.AppendLine("Parameter " + p.Key + ": " + p.Value);
            text.Append(Describe());
            Directory.CreateDirectory(SpoolFolder);
            File.WriteAllText(Path.Combine(SpoolFolder, DateTime.Now.ToString("yyyyMMdd-HHmmss-") + Guid.NewGuid().ToString("N") + ".txt"), text.ToString());
        }

        private string Describe()
        {
            var text = new StringBuilder("Report: " + fileName + Environment.NewLine);
            foreach (var ds in data)
                foreach (DataTable table in ds.Value.Tables)
                {
                    text.AppendLine("Table " + ds.Key + "." + table.TableName + ": " + string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                    foreach (DataRow row in table.Rows)
                        text.AppendLine("  " + string.Join(" | ", row.ItemArray));
                }
            return text.ToString();
        }
    }
}
