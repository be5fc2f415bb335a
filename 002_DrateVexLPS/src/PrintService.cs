/*
 * Answers WCF print calls. Each call gets a new PrintService, which re-reads the templates through
 * ProgramSettings and narrows them by type, Id and group. Print2 answers with a PrintLabelResult
 * prefix: ERROR when no template fits or something throws, SELECT_TEMPLATE with the candidates
 * when several fit, and SUCCESS after printing on the single match. GetTemplates runs the same
 * search and returns the matches without their report file or data tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using ABM_RTP_Common.Service;
using DrateVex.Common;
using DrateVex.Interface.LabelPrinting;
using DrateVex.LPS.Common;
using DrateVex.LPS.Common.Config;
using FastReport;
using RenveTo;

namespace DrateVex.LPS
{
    /// <summary>
    /// Prints a request on the one template of its type that fits it, or names the candidates.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class PrintService : IPrint
    {
        public string Print(string templateName, string order, string extra, string user, byte[] xmlData)
        {
            // Packs the four fields into the key/value form that Print2 takes, so both entry
            // points share one path.
            var p = new PrintLabelParameters { Template = templateName, Order = order, Extra = extra, User = user };
            return Print2(p.KeyValues, xmlData);
        }

        public string Print2(Dictionary<string, string> keyValues, byte[] xmlData)
        {
            // A thrown exception is logged and reaches the caller as ERROR text rather than as a
            // fault.
            try
            {
                var p = new PrintLabelParameters(keyValues);
                var candidates = FindTemplates(p);
                // If two candidates share an Id, the ToDictionary below throws, and the request
                // ends as ERROR.
                if (candidates.Count == 0)
                    return PrintLabelResult.ERROR + "No template of type '" + p.Template + "' fits the request.";
                // The caller picks one of these and sends its Id back as TemplateId.
                if (candidates.Count > 1)
                    return PrintLabelResult.SELECT_TEMPLATE + candidates.ToDictionary(t => t.Id, t => t.Description).DictionaryToString();

                var pt = candidates[0];
                using (var data = new DataSet())
                using (var report = new Report())
                {
                    // With no XML the DataSet stays empty, and the report still prints without
                    // data rows.
                    if (xmlData != null && xmlData.Length > 0)
                        data.ReadXml(new MemoryStream(xmlData));
                    report.Load(pt.FileName);
                    report.RegisterData(data, "DRATEVEX");
                    // Every request key also becomes a report parameter of the same name.
                    foreach (var kv in p.KeyValues)
                        report.SetParameterValue(kv.Key, kv.Value);
                    // No dialog is shown, because this runs inside the service host with no one to
                    // answer it.
                    report.PrintSettings.ShowDialog = false;
                    var copies = p.GetCopies();
                    report.PrintSettings.Copies = copies;
                    // An empty Device leaves the printer as the loaded report has it.
                    if (p.Device != "")
                        report.PrintSettings.Printer = p.Device;
                    report.Print();

                    // The designer of PrintTemplatesControl opens this as the template's sample data.
                    Directory.CreateDirectory(AppSettings.SettingsFolder);
                    // Each print on this template overwrites the file, schema included.
                    data.WriteXml(AppSettings.SettingsFolder + pt.Id + ".xml", XmlWriteMode.WriteSchema);
                    return PrintLabelResult.SUCCESS + "Printed " + copies + " copies of " + pt.Description;
                }
            }
            catch (Exception ex)
            {
                Logger.GetLogger(typeof(PrintService)).Error(ex);
                return PrintLabelResult.ERROR + ex.Message;
            }
        }

        public List<PrintLabelTemplate> GetTemplates(Dictionary<string, string> fields)
        {
            return FindTemplates(new PrintLabelParameters(fields))
                .Select(t => new PrintLabelTemplate { Id = t.Id, Name = t.Name, Description = t.Description, Grouping = t.Grouping })
                .ToList();
        }

        /// <summary>
        /// The templates of the request's type, narrowed to its TemplateId and Group where given.
        /// </summary>
        private static List<PrintTemplate> FindTemplates(PrintLabelParameters p)
        {
            // Template type and Id comparisons here are exact, case-sensitive string matches. An
            // empty TemplateId or Group drops that filter. For example, type "X" with Group "A"
            // and no TemplateId keeps every "X" template grouped "A".
            return new ProgramSettings().PrintTemplates
                .Where(t => t.Name == p.Template && (p.TemplateId == "" || t.Id == p.TemplateId) && (p.Group == "" || t.Grouping == p.Group))
                .ToList();
        }
    }
}
