/*
 * Tests for the label-printing library. PrintLabelParameters must keep its values through Encode
 * and back, look keys up without regard to case, clamp the copy count and copy into a separate
 * object. Enum and template names must show their descriptions. ProgramSettings must keep its
 * template list across a save and a fresh load. The assembly attribute stops tests from running in
 * parallel, because test classes in this assembly share files on disk such as the saved settings,
 * the spool folder and the services table.
 */
using System.Collections.Generic;
using ABM_RTP_Common.Common.Extension;
using DrateVex.Interface.LabelPrinting;
using DrateVex.LPS.Common;
using DrateVex.LPS.Common.Config;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrateVex.Tests
{
    public class PrintLabelParametersTests
    {
        [Fact]
        public void EncodedTextIsReadBackWholeWithCaseInsensitiveKeys()
        {
            // Order holds '=', ';' and '\', and Extra is empty. The round trip must keep these
            // characters and the empty value, or the dictionary comparison fails.
            var p = new PrintLabelParameters { Order = @"A=1;B\2", Extra = "" };
            p.KeyValues["Custom"] = "x;y";
            var back = new PrintLabelParameters(p.Encode());
            Assert.Equal(p.KeyValues, back.KeyValues);
            Assert.Equal(@"A=1;B\2", back.Order);
            // "CUSTOM" finds the value stored under "Custom", so the decoded KeyValues must
            // compare keys without regard to case.
            Assert.Equal("x;y", back.KeyValues["CUSTOM"]);
        }

        /// <summary>
        /// The cases are 250, which clamps down to 100, and -3, which clamps up to 1. An empty
        /// string or a non-number falls back to 1.
        /// </summary>
        [Theory]
        [InlineData("250", 100)]
        [InlineData("-3", 1)]
        [InlineData("7", 7)]
        [InlineData("", 1)]
        [InlineData("seven", 1)]
        public void GetCopiesIsClampedAndDefaultsToOne(string copies, int expected)
        {
            Assert.Equal(expected, new PrintLabelParameters { Copies = copies }.GetCopies());
        }

        [Fact]
        public void CopyMergesKeysThatDifferByCaseAndStaysApart()
        {
            // A plain Dictionary is case-sensitive, so the source holds both "order" and "ORDER".
            // The copy must fold them into one key, and setting Order on the copy must leave the
            // source's "order" at "1".
            var source = new PrintLabelParameters(new Dictionary<string, string> { { "order", "1" }, { "ORDER", "2" } });
            var copy = source.Copy();
            Assert.Single(copy.KeyValues);
            copy.Order = "3";
            Assert.Equal("1", source.KeyValues["order"]);
        }

        [Fact]
        public void TypeNamesAreShownByTheirDescription()
        {
            Assert.Equal("Invoked from the location screen", PrintLabelTypes.OnPrintLocationLabel.GetDescription());
            // GetName returns the description for a known name and, as the next line shows, the
            // unchanged input for an unknown one.
            Assert.Equal("Invoked from the dispatch screen", LabelTemplateTypes.GetName("OnPrintSalesOrder"));
            Assert.Equal("NoSuchType", LabelTemplateTypes.GetName("NoSuchType"));
        }
    }

    public class ProgramSettingsTests : TestFolder
    {
        [Fact]
        public void TemplatesComeBackAfterAddReplaceAndRemove()
        {
            // The list starts empty. It is saved with two templates, reloaded, edited by Id (one
            // replaced, one removed), saved again and loaded once more.
            var s = new ProgramSettings();
            Assert.Empty(s.PrintTemplates);
            var a = new PrintTemplate { Name = "OnPrintItemLabel", Description = "Item", Grouping = "G1", DataQueryTag = "q=1", FileName = Folder + "a.frx" };
            var b = new PrintTemplate { Name = "OnPrintSalesOrder", Description = "Order" };
            s.PrintTemplates.Add(a);
            s.PrintTemplates.Add(b);
            s.Save();

            s = new ProgramSettings();
            // The replacement keeps a.Id, so the final check can find it by Id while every other
            // field changes.
            s.PrintTemplates[s.PrintTemplates.FindIndex(t => t.Id == a.Id)] = new PrintTemplate { Id = a.Id, Name = a.Name, Description = "Item 2", Grouping = "G2", DataQueryTag = "q=2", FileName = a.FileName };
            s.PrintTemplates.Remove(s.PrintTemplates.Find(t => t.Id == b.Id));
            s.Save();

            var only = Assert.Single(new ProgramSettings().PrintTemplates);
            Assert.Equal(new[] { a.Id, "OnPrintItemLabel", "Item 2", "G2", "q=2", a.FileName },
                new[] { only.Id, only.Name, only.Description, only.Grouping, only.DataQueryTag, only.FileName });
        }
    }
}
