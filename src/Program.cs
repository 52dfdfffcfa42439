/*
 * Opens the form for the record given as "-id <id>", together with its export flag, or else for a
 * new record seeded from any other arguments.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace 药品资质备案信息采集
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "-id")
                Application.Run(new DrugFiling(args[1], null, Global.HasExport(args[1])));
            else
                Application.Run(new DrugFiling("", args.Length > 0 ? new ArrayList(args) : null, false));
        }
    }
}
