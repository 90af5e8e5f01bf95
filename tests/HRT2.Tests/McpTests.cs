/*
 * Runs MCP Analysis from the main window. Five fixes whose hull is the 100 by 100 square, leaving
 * (50, 50) inside, must report an area of 10000 and write it to fixes_MCP. A second layer whose
 * projection file names another zone is refused with one message, and no shapefile is written.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace HRT2.Tests
{
    public class McpTests
    {
        [Fact]
        public void McpWritesTheConvexPolygonOfTheSelectedFixes()
        {
            string fixes = Host.Fixes(Host.Folder(), "fixes",
                new[] { 0.0, 0, 1 }, new[] { 100.0, 0, 2 }, new[] { 50.0, 50, 3 }, new[] { 100.0, 100, 4 }, new[] { 0.0, 100, 5 });
            using (var window = Host.Open(fixes))
            {
                string message = Host.Messages(() => Host.Press(window, "MCP Analysis")).Single();
                Assert.Contains("Area: 10000", message);
            }
            var mcp = Host.Read(Path.Combine(Path.GetDirectoryName(fixes), "fixes_MCP.shp")).Single();
            Assert.Equal(10000, mcp.Geometry.Area, 6);
        }

        [Fact]
        public void McpRefusesALayerInAnotherProjection()
        {
            string folder = Host.Folder();
            string first = Host.Fixes(folder, "first", new[] { 0.0, 0, 1 }, new[] { 100.0, 0, 2 }, new[] { 0.0, 100, 3 });
            string other = Host.Fixes(folder, "other", new[] { 0.0, 0, 1 }, new[] { 100.0, 0, 2 }, new[] { 0.0, 100, 3 });
            // Only the projection file is rewritten, so the two layers differ in projection alone.
            File.WriteAllText(Path.ChangeExtension(other, ".prj"), Host.Utm.Replace("NAD_1983_UTM_Zone_12N", "NAD_1983_UTM_Zone_13N"));
            using (var window = Host.Open(first, other))
            {
                // The second layer, the one with the changed projection, is selected before MCP
                // Analysis is pressed.
                Host.Field<System.Windows.Forms.ListBox>(window, "layerList").SelectedIndex = 1;
                Assert.Equal(new[] { "Point Layer and Map Layer must have the same projection" }, Host.Messages(() => Host.Press(window, "MCP Analysis")));
            }
            Assert.False(File.Exists(Path.Combine(folder, "other_MCP.shp")));
        }
    }
}
