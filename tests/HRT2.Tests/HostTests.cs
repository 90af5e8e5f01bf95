/*
 * Drives the main window through Host: pressing About HRT twice must leave a single about form
 * with its title and text, and each close asks to abort, where Yes keeps the window and No
 * disposes it.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HRT2.Tests
{
    public class HostTests
    {
        [Fact]
        public void AboutOpensOneWindowWithItsText()
        {
            using (var window = Host.Open())
            {
                Host.Press(window, "About HRT");
                // The second press lets the Single below show that pressing again does not open
                // another about form.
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
            // Yes answers the abort question, so the close is cancelled and the window stays
            // visible.
            Assert.Equal(new[] { "Abort closing?" }, Host.Messages(window.Close, DialogResult.Yes));
            Assert.True(window.Visible);
            Assert.Equal(new[] { "Abort closing?" }, Host.Messages(window.Close, DialogResult.No));
            Assert.True(window.IsDisposed);
        }
    }
}
