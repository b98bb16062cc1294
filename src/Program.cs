using System;
using Microsoft.Win32;

namespace Laboratory_Management
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            clsTrial trial = new clsTrial();

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\PELTATIA"))
            {
                // The first start: no date is stored yet, so the trial begins now.
                if (key == null)
                {
                    trial.SetNewDate();
                }
            }
            trial.Expired();
        }
    }
}
