/*
 * Wraps an ITest as a Windows Forms menu item labelled with its name, running the test on click.
 */
namespace BraviVia.PMC.Tools.SchedulerManager
{
    using System;
    using System.Windows.Forms;

    public class TestMenuItem : MenuItem
    {
        ITest _test;

        public TestMenuItem(ITest test)
        {
            _test = test;
            // Label is copied once at construction.
            Text = test.Name;
            Click += new EventHandler(TestMenuItem_Click);
        }

        void TestMenuItem_Click(object sender, EventArgs e)
        {
            _test.Execute();
        }
    }
}
