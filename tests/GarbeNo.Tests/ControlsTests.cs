using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GarbeNo.Stamp.Controls;
using GarbeNo.Stamp.Core;
using Xunit;

namespace GarbeNo.Tests
{
    /// <summary>The designer's controls, built and driven under Mono (Xvfb) on real core objects.</summary>
    public class ControlsTests
    {
        [Fact]
        public void EveryControlAndDialogConstructs()
        {
            int count = 0;
            foreach (Type type in typeof(PageViewer).Assembly.GetTypes())
            {
                if (typeof(Control).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    using (Control control = (Control)Activator.CreateInstance(type)) count++;
                }
            }
            Assert.True(count > 40, "controls constructed: " + count);
        }
    }
}
