/*
 * Keeps a trial deadline in a per-user registry value and enforces it when checked. SetNewDate
 * writes today plus 30 days as a long date string through StoreDate, and Expired reads that string
 * back, parses it and counts the whole days left. Depending on that count, Expired either shows
 * the remaining days or shows a contact message and ends the process. Expired needs the value to
 * exist, so SetNewDate must have run first.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Win32;

namespace Laboratory_Management
{
    class clsTrial
    {
        DataTable dtable = new DataTable();
        SqlConnection con = null;
        SqlCommand cmd = null;
        DataTable dt = new DataTable();
        string temp = "";

        public void SetNewDate()
        {
            DateTime futureDate = DateTime.Now.AddDays(30);
            // The long date form drops the time of day, so the deadline parses back as midnight of
            // that date.
            temp = futureDate.ToLongDateString();
            StoreDate(temp);
        }
        public void Expired()
        {
            string FR = "";

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\PELTATIA"))
            {
                FR = (string)key.GetValue("Date");
            }
            DateTime getCurrentDate = DateTime.Parse(FR);
            // TimeSpan.Days truncates toward zero, so a deadline 9.5 days away gives 9, and one
            // 0.5 days past gives 0, which takes the last branch.
            int difference = (getCurrentDate - DateTime.Now).Days;

            if (difference > 30)
            {
                MessageBox.Show("Trial period expired" + "\n" + "Please Contact to Software Provider, For Purchage the Full License Version, Contact Us at: +91-5550100100/5550100101", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Environment.Exit(0);
            }
            else if (0 < difference && difference <= 30)
            {
                string Txt_status = string.Format("{0} Days Remaining to Expire your Trial Period", (getCurrentDate - DateTime.Now).Days);

                MessageBox.Show("Remaining Days" + "\n" + Txt_status, "", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            else if (difference <= 0)
            {
                MessageBox.Show("Please Contact to Software Provider" + "\n" + "For Purchage the Full License Version, Contact Us at: +91-5550100100/5550100101", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Environment.Exit(0);
            }

        }

        private void StoreDate(string value)
        {
            try
            {
                // CreateSubKey opens the subkey if it already exists, so each call overwrites any
                // earlier date.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\PELTATIA"))
                {
                    key.SetValue("Date", value, RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

    }
}
