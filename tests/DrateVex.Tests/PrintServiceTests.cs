/*
 * End-to-end tests of PrintService. Before each test, three templates are saved to
 * ProgramSettings: one item label and two sales-order templates in different groups, one of them
 * pointing at a file that does not exist. Each test then sends a request and checks the answer
 * prefix (SUCCESS, SELECT_TEMPLATE or ERROR) and whether a spool file holding the request's order
 * appeared. The last test starts PrintingService through its protected OnStart and calls Print2
 * over HTTP.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using System.Text;
using DrateVex.Interface.LabelPrinting;
using DrateVex.LPS;
using DrateVex.LPS.Common;
using DrateVex.LPS.Common.Config;
using FastReport;
using RenveTo;
using Xunit;

namespace DrateVex.Tests
{
    public class PrintServiceTests : TestFolder
    {
        /// <summary>
        /// The code ABC-1 is what the tests search for in spool output to prove the data was
        /// printed.
        /// </summary>
        private static readonly byte[] Data = Encoding.UTF8.GetBytes("<Data><Item><Code>ABC-1</Code></Item></Data>");
        private readonly PrintTemplate item, order1, order2;

        /// <summary>
        /// xUnit builds a new instance for each test, so these templates are written and saved
        /// before every test.
        /// </summary>
        public PrintServiceTests()
        {
            File.WriteAllText(Folder + "label.frx", "<Report/>");
            item = new PrintTemplate { Name = "OnPrintItemLabel", Description = "Item", FileName = Folder + "label.frx" };
            order1 = new PrintTemplate { Name = "OnPrintSalesOrder", Description = "Order 1", Grouping = "G1", FileName = Folder + "label.frx" };
            // order2 points at missing.frx, so printing with it must fail.
            // NoCandidateOrAFailedPrintAnswersError relies on this.
            order2 = new PrintTemplate { Name = "OnPrintSalesOrder", Description = "Order 2", Grouping = "G2", FileName = Folder + "missing.frx" };
            var s = new ProgramSettings();
            s.PrintTemplates.AddRange(new[] { item, order1, order2 });
            s.Save();
        }

        private static Dictionary<string, string> Request(string template, string group = "", string templateId = "")
        {
            // A fresh GUID order lets SpoolFileOf pick this request's output out of spool files
            // left by earlier tests.
            return new PrintLabelParameters { Template = template, Group = group, TemplateId = templateId, Order = Guid.NewGuid().ToString("N") }.KeyValues;
        }

        private static string SpoolFileOf(string order)
        {
            // Reads every spool file and returns the text of the first one that contains the
            // order. It returns null when none does.
            return Directory.GetFiles(Report.SpoolFolder).Select(File.ReadAllText).FirstOrDefault(t => t.Contains(order));
        }

        [Fact]
        public void TheOneCandidatePrintsTheDataAndKeepsItAsSample()
        {
            var order = Guid.NewGuid().ToString("N");
            var result = new PrintService().Print("OnPrintItemLabel", order, "", "user", Data);
            Assert.StartsWith(PrintLabelResult.SUCCESS, result);
            Assert.Contains("ABC-1", SpoolFileOf(order));
            // Printing is expected to also keep the data as a sample named after the template Id
            // in the test folder.
            Assert.True(File.Exists(Folder + item.Id + ".xml"));
        }

        [Fact]
        public void SeveralCandidatesAreNamedUntilOneIsChosen()
        {
            // Two templates share OnPrintSalesOrder and no group or Id narrows them. The answer
            // must list both Ids, and a second call that names order1.Id must print.
            var result = new PrintService().Print2(Request("OnPrintSalesOrder"), Data);
            Assert.StartsWith(PrintLabelResult.SELECT_TEMPLATE, result);
            Assert.Contains(order1.Id, result);
            Assert.Contains(order2.Id, result);
            Assert.StartsWith(PrintLabelResult.SUCCESS, new PrintService().Print2(Request("OnPrintSalesOrder", "", order1.Id), Data));
        }

        [Fact]
        public void NoCandidateOrAFailedPrintAnswersError()
        {
            Assert.StartsWith(PrintLabelResult.ERROR, new PrintService().Print2(Request("OnPrintLocationLabel"), Data));
            var request = Request("OnPrintSalesOrder", "G2");
            // Group G2 leaves only order2, whose file is missing. The answer must be ERROR and no
            // spool file may carry the order.
            Assert.StartsWith(PrintLabelResult.ERROR, new PrintService().Print2(request, Data));
            Assert.Null(SpoolFileOf(request["ORDER"]));
        }

        [Fact]
        public void GetTemplatesNarrowsByGroup()
        {
            var found = Assert.Single(new PrintService().GetTemplates(Request("OnPrintSalesOrder", "G1")));
            Assert.Equal(order1.Id, found.Id);
        }

        [Fact]
        public void TheStartedServiceAnswersPrint2OnItsEndpoint()
        {
            var service = new PrintingService();
            // OnStart and OnStop are protected, so reflection calls them. The finally block stops
            // the service even when an assertion fails, so the endpoint does not stay open for
            // later tests.
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, new object[] { new string[0] });
            try
            {
                var factory = new ChannelFactory<IPrint>(new BasicHttpBinding(), "http://localhost:8733/DrateVex/Print");
                var request = Request("OnPrintItemLabel");
                Assert.StartsWith(PrintLabelResult.SUCCESS, factory.CreateChannel().Print2(request, Data));
                Assert.Contains("ABC-1", SpoolFileOf(request["ORDER"]));
                factory.Close();
            }
            finally
            {
                typeof(ServiceBase).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
            }
        }
    }
}
