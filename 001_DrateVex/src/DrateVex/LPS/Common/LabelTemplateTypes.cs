using System;
using System.Linq;
using ABM_RTP_Common.Common.Extension;
using DrateVex.Interface.LabelPrinting;

namespace DrateVex.LPS.Common
{
    public static class LabelTemplateTypes
    {
        /// <summary>
        /// The description of the PrintLabelTypes member of that name, or the name itself.
        /// </summary>
        public static string GetName(string name)
        {
            if (Enum.GetNames(typeof(PrintLabelTypes)).Contains(name))
                return ((PrintLabelTypes)Enum.Parse(typeof(PrintLabelTypes), name)).GetDescription();
            return name;
        }
    }
}
