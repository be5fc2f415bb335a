using System.Runtime.Serialization;

namespace ABM_RTP_Common.Service
{
    /// <summary>
    /// A print template as IPrint.GetTemplates hands it to callers.
    /// </summary>
    [DataContract]
    public class PrintLabelTemplate
    {
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// The template's type: a PrintLabelTypes member name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Grouping { get; set; }
    }
}
