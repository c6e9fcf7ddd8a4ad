/*
 * Runs the MIMODemoProgram form on a single-threaded apartment thread until that form closes.
 */
using System;
using System.Windows.Forms;

namespace MIMOTestPlan
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MIMODemoProgram());
        }
    }
}
