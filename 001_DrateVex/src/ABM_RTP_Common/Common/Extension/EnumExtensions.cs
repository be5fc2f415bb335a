using System;
using DrateVex.Interface.LabelPrinting;

namespace ABM_RTP_Common.Common.Extension
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The EnumDescription text of an enumeration member, or the member's name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = field == null ? new object[0] : field.GetCustomAttributes(typeof(EnumDescription), false);
            return attributes.Length > 0 ? ((EnumDescription)attributes[0]).Description : value.ToString();
        }
    }
}
