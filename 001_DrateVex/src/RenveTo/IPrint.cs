/*
 * Declares a WCF contract with two print calls, one taking fixed fields and one taking a key-value
 * dictionary, each with XML bytes, plus a template lookup.
 */
using System.Collections.Generic;
using System.ServiceModel;
using ABM_RTP_Common.Service;

namespace RenveTo
{
    [ServiceContract]
    public interface IPrint
    {
        [OperationContract]
        string Print(string templateName, string order, string extra, string user, byte[] xmlData);

        [OperationContract]
        string Print2(Dictionary<string,string> keyValues, byte[] xmlData);

        [OperationContract]
        List<PrintLabelTemplate> GetTemplates(Dictionary<string,string> fields);
    }
}
