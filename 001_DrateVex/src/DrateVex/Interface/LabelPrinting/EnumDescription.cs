/*
 * Custom attribute holding one description string, given to its constructor and settable
 * afterwards.
 */
using System;
namespace DrateVex.Interface.LabelPrinting
{
    public class EnumDescription : Attribute
    {
        public string Description { get; set; }
        public EnumDescription(string s)
        {
            Description = s;
        }
    }
}
