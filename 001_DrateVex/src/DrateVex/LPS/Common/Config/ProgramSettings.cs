/*
 * Loads the print template list from Settings.ini each time an instance is created, and Save
 * writes it back. Section [TemplateK] becomes list element K-1, and Save renumbers the sections
 * from the list's positions.
 */
using System.Collections.Generic;
using DrateVex.Common;

namespace DrateVex.LPS.Common.Config
{
    /// <summary>
    /// The print templates, kept in Settings.ini in AppSettings.SettingsFolder: section
    /// [Templates] holds Count, and [Template1] to [TemplateN] one template each.
    /// </summary>
    public class ProgramSettings
    {
        private readonly IKeyValueStoreProvider store;

        public ProgramSettings()
        {
            store = new IniFileKeyValueStoreProvider(AppSettings.SettingsFolder + "Settings.ini");
            PrintTemplates = new List<PrintTemplate>();
            // A missing or non-numeric Count gives 0, and so an empty list. Each field of a
            // missing section reads as "", which also replaces the new Guid Id that a
            // PrintTemplate starts with.
            int count = store.Read("Templates", "Count").ParseNumber(0);
            for (int i = 1; i <= count; i++)
            {
                var section = "Template" + i;
                PrintTemplates.Add(new PrintTemplate
                {
                    Id = store.Read(section, "Id"),
                    Name = store.Read(section, "Name"),
                    Description = store.Read(section, "Description"),
                    Grouping = store.Read(section, "Grouping"),
                    DataQueryTag = store.Read(section, "DataQueryTag"),
                    FileName = store.Read(section, "FileName")
                });
            }
        }

        public List<PrintTemplate> PrintTemplates { get; private set; }

        public void Save()
        {
            // Sections above the new Count stay in the file, because the store keeps what it
            // loaded. For example, with Count 2 after three templates, [Template3] remains, but
            // the constructor's loop never reads it.
            store.Write("Templates", "Count", PrintTemplates.Count.ToString());
            for (int i = 1; i <= PrintTemplates.Count; i++)
            {
                var section = "Template" + i;
                var pt = PrintTemplates[i - 1];
                store.Write(section, "Id", pt.Id);
                store.Write(section, "Name", pt.Name);
                store.Write(section, "Description", pt.Description);
                store.Write(section, "Grouping", pt.Grouping);
                store.Write(section, "DataQueryTag", pt.DataQueryTag);
                store.Write(section, "FileName", pt.FileName);
            }
            store.Save();
        }
    }
}
