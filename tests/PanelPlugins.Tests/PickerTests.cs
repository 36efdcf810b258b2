/*
 * Loads each Panel*.dll in out/Panels the way the panel picker does, and checks that four named
 * panels are offered. Each is recorded as ShortName=DisplayName, so a panel's name and its shown
 * title are checked together.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace PanelPlugins.Tests
{
    [Collection("env")]
    public class PickerTests
    {
        [Fact]
        public void ThePanelsFolderOffersEachPlugInPanel()
        {
            // the picker loads every Panel*.dll of the panels folder
            var found = new List<string>();
            foreach (string dll in Directory.GetFiles(Path.Combine(Env.Root, "out/Panels"), "Panel*.dll"))
            {
                var items = new List<Console.PanelItem>();
                Console.PanelSelect.LoadAssemblyPanels(dll, null, ref items);
                // Results from every assembly go into one list, so each panel may come from any of
                // them.
                found.AddRange(items.Select(i => i.ShortName + "=" + i.DisplayName));
            }
            Assert.Contains("AIVisionPanel=AI Vision", found);
            Assert.Contains("DataLogStatusPanel=Data Log Status", found);
            Assert.Contains("ModeControlPanel=Mode Control", found);
            Assert.Contains("TestMonitorForm=Test Monitor", found);
        }
    }
}
