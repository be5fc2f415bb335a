using DrateVex.Common;
#region

using System;
using System.Collections.Generic;

#endregion

namespace DrateVex.Interface.LabelPrinting
{
    /// <summary>
    ///   Encapsulates all the information that goes to the label printing components.
    ///   For instance, the user who has requested the label, the event that triggered it
    ///   or the order; all of this is content used inside the template. The client
    ///   creates an instance of this class each time it requests a label print.
    /// </summary>
    public class PrintLabelParameters
    {
        /// <summary>
        /// These are the key names stored in the dictionary. Renaming one breaks parsing of text
        /// encoded with the old name.
        /// </summary>
        private const string FIELD_ORDER = "ORDER";
        private const string FIELD_USER = "USER";
        private const string FIELD_EVENT = "EVENT";
        private const string FIELD_TEMPLATE = "TEMPLATE";
        private const string FIELD_EXTRA = "EXTRA";
        private const string FIELD_COPIES = "COPIES";
        private const string FIELD_GROUP = "GROUPING";
        private const string FIELD_TEMPLATEID = "TEMPLATEID";
        private const string FIELD_DEVICE = "DEVICE";
        private const string FIELD_CARTON = "CARTON"; // Optional
        private const string FIELD_PRINTJOBID = "PRINTJOBID"; // Optional
        private const string FIELD_UNIQUELABELID = "UNIQUELABELID"; // Optional
        private readonly Dictionary<string, string> keyValueBucket;

        /// <summary>
        /// Constructs a Print Label Parameter.
        /// Use this default constructor to create the parameter from scratch.
        /// </summary>
        public PrintLabelParameters()
        {
            // The keys are case-insensitive, so "order" and "ORDER" address the same entry.
            keyValueBucket = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Constructs a Print Label Parameter that so that it can be sent over
        /// the network or can be encoded into a string.
        /// </summary>
        /// <param name="keyValues">Parameters encapsulated in a dictionary.</param>
        public PrintLabelParameters(Dictionary<string, string> keyValues)
        {
            // This keeps the caller's dictionary itself and does not copy it. Setters write into
            // it, and its own key comparer applies, which may be case-sensitive.
            keyValueBucket = keyValues;
        }

        /// <summary>
        /// Constructs a parameter instance from a dictionary like format string.
        /// </summary>
        /// <param name="s"></param>
        public PrintLabelParameters(string s)
        {
            keyValueBucket = s.StringToDictionary();
        }

        /// <summary>
        /// Every property here reads a missing key as "" and stores null as "". A null value can
        /// only come from a dictionary passed to the constructor.
        /// </summary>
        public string TemplateId
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_TEMPLATEID))
                    return "";

                return keyValueBucket[FIELD_TEMPLATEID];
            }
            set { keyValueBucket[FIELD_TEMPLATEID] = value ?? ""; }
        }

        public string Event
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_EVENT))
                    return "";

                return keyValueBucket[FIELD_EVENT];
            }
            set { keyValueBucket[FIELD_EVENT] = value ?? ""; }
        }


        public string Template
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_TEMPLATE))
                    return "";

                return keyValueBucket[FIELD_TEMPLATE];
            }
            set { keyValueBucket[FIELD_TEMPLATE] = value ?? ""; }
        }

        public string Copies
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_COPIES))
                    return "";

                return keyValueBucket[FIELD_COPIES];
            }
            set { keyValueBucket[FIELD_COPIES] = value ?? ""; }
        }

        /// <summary>
        /// The order is the order number relative to the event that has been
        /// sent from the controller.
        /// </summary>
        public string Order
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_ORDER))
                    return "";

                return keyValueBucket[FIELD_ORDER];
            }
            set { keyValueBucket[FIELD_ORDER] = value ?? ""; }
        }

        /// <summary>
        /// The extra is created based on the event that has been thrown
        /// from the controller.
        /// For example if the event is the Purchase Order then the Extra
        /// is the item code.
        /// </summary>
        public string Extra
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_EXTRA))
                    return "";

                return keyValueBucket[FIELD_EXTRA];
            }
            set { keyValueBucket[FIELD_EXTRA] = value ?? ""; }
        }

        /// <summary>
        /// Indicate the user logon that is active with the controller.
        /// </summary>
        public string User
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_USER))
                    return "";

                return keyValueBucket[FIELD_USER];
            }
            set { keyValueBucket[FIELD_USER] = value ?? ""; }
        }

        public string Group
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_GROUP))
                    return "";

                return keyValueBucket[FIELD_GROUP];
            }
            set { keyValueBucket[FIELD_GROUP] = value ?? ""; }
        }

        public string Device
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_DEVICE))
                    return "";

                return keyValueBucket[FIELD_DEVICE];
            }
            set { keyValueBucket[FIELD_DEVICE] = value ?? ""; }
        }

        public string JobID
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_PRINTJOBID))
                    return "";

                return keyValueBucket[FIELD_PRINTJOBID];
            }
            set { keyValueBucket[FIELD_PRINTJOBID] = value ?? ""; }
        }

        public string CartonId
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_CARTON))
                    return "";

                return keyValueBucket[FIELD_CARTON];
            }
            set { keyValueBucket[FIELD_CARTON] = value ?? ""; }
        }

        public string UniqueLabelId
        {
            get
            {
                if (!keyValueBucket.ContainsKey(FIELD_UNIQUELABELID))
                    return "";

                return keyValueBucket[FIELD_UNIQUELABELID];
            }
            set { keyValueBucket[FIELD_UNIQUELABELID] = value ?? ""; }
        }

        /// <summary>
        /// To specify the number of copies that needs to be printed.
        /// </summary>
        /// <returns></returns>
        public int GetCopies()
        {
            // No more than 100 copies allowed.
            // The count is clamped to 1..100, so "250" gives 100 and "0" or "-3" gives 1.
            return Math.Min(Math.Max(Copies.ParseNumber(1), 1), 100);
        }

        /// <summary>
        /// This encodes the whole dictionary, including keys that have no property here.
        /// </summary>
        public string Encode()
        {
            return keyValueBucket.DictionaryToString();
        }

        /// <summary>
        /// This property exposes the whole dictionary so that any 
        /// expansion to the dictionary can also be used.
        /// </summary>
        public Dictionary<string, string> KeyValues => keyValueBucket;

        /// <summary>
        /// The copy always uses the case-insensitive dictionary. Source keys that differ only by
        /// case merge into one entry, and the last one enumerated wins. Later changes to either
        /// instance do not affect the other.
        /// </summary>
        public PrintLabelParameters Copy()
        {
            var copy = new PrintLabelParameters();
            foreach (var key in this.KeyValues.Keys)
            {
                copy.KeyValues[key] = this.KeyValues[key];
            }
            return copy;
        }
    }
}
