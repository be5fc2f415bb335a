using System;

namespace DrateVex.LPS.Common
{
    public class PrintTemplate
    {
        /// <summary>
        /// New and unique for each template; it also names the sample data file Id + ".xml".
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// The template's type: a PrintLabelTypes member name.
        /// </summary>
        public string Name { get; set; }

        public string Description { get; set; }

        public string Grouping { get; set; }

        public string DataQueryTag { get; set; }

        /// <summary>
        /// The report file.
        /// </summary>
        public string FileName { get; set; }
    }
}
