using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HRT2.Tests
{
    public class HostTests
    {
        [Fact]
        public void TheWindowShowsTheLayerAndTheSevenCommands()
        {
            string fixes = Host.Fixes(Host.Folder(), "fixes", new[] { 0.0, 0, 0 }, new[] { 10.0, 0, 60 });
            using (var window = Host.Open(fixes))
            {
                Assert.Equal(new[] { "fixes" }, Host.Field<ListBox>(window, "layerList").Items.Cast<string>());
                Assert.Equal(new[] { "About HRT", "Kernel Density Estimation", "MCP Analysis", "Calculate Travel Times and Distances",
                    "Remove Duplicate Coordinates", "Remove Duplicate Time2", "Display Travel" },
                    Host.Field<ToolStrip>(window, "toolbar").Items.Cast<ToolStripItem>().Select(item => item.Text));
                Assert.Same(Host.Map.Layers[0], Host.Document.SelectedLayer);
                Assert.Equal(2, Host.Map.SelectionCount);
            }
        }

        [Fact]
        public void AboutOpensOneWindowWithItsText()
        {
            using (var window = Host.Open())
            {
                Host.Press(window, "About HRT");
                Host.Press(window, "About HRT");
                AboutHRT2 about = Host.OpenForms<AboutHRT2>().Single();
                Assert.Equal("About Home Range Tools 2.0", about.Text);
                Assert.StartsWith("HRT: Home Range Tools for ArcGIS", Host.Field<TextBox>(about, "aboutInfo").Text);
                about.Close();
            }
        }

        [Fact]
        public void ClosingAsksAbortClosingYesKeepsTheWindowNoClosesIt()
        {
            var window = Host.Open();
            Assert.Equal(new[] { "Abort closing?" }, Host.Messages(window.Close, DialogResult.Yes));
            Assert.True(window.Visible);
            Assert.Equal(new[] { "Abort closing?" }, Host.Messages(window.Close, DialogResult.No));
            Assert.True(window.IsDisposed);
        }
    }
}
