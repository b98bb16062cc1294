/*
 * Runs the program's Main through reflection against a chosen stored date under HKEY_CURRENT_USER,
 * then checks the text of the message box it shows. Store writes the date first. Start then runs a
 * timer whose tick reads the box's private text field, closes the box and throws to leave Main.
 * Dispose writes back the date read when the test object was built.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Laboratory_Management
{
    public class TrialTests : IDisposable
    {
        // Mono keeps HKEY_CURRENT_USER in the user's own files: each test puts back the date it found.
        readonly object foundDate = Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\PELTATIA", "Date", null);

        public void Dispose()
        {
            Store(foundDate);
        }

        static void Store(object date)
        {
            // Deleting the whole key first means a null date leaves no key, which Main treats as a
            // first start.
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\PELTATIA", false);
            if (date != null)
            {
                Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\PELTATIA", "Date", date);
            }
        }

        // Starts the program through Main and returns the text of the box it shows. Closing the box with
        // an exception stops the program before Environment.Exit can end the test run.
        static string Start(string storedDate)
        {
            Store(storedDate);
            string text = null;
            // A Forms timer ticks inside the message loop the box runs, so it fires while Main is
            // blocked on the box.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms)
                {
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                    // Invoke wraps this in TargetInvocationException, and the catch below accepts
                    // only that wrapper with this inner type.
                    throw new OperationCanceledException();
                }
            };
            timer.Start();
            try
            {
                Assembly.Load("Laboratory_Management").GetType("Laboratory_Management.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            catch (TargetInvocationException ex) when (ex.InnerException is OperationCanceledException)
            {
            }
            finally
            {
                timer.Stop();
            }
            return text;
        }

        [Fact]
        public void FirstStartBeginsTheTrial()
        {
            Assert.Contains("Days Remaining", Start(null));
            // A first start stores the date 30 days ahead as a long date string in the current
            // culture.
            Assert.Equal(DateTime.Now.AddDays(30).ToLongDateString(), Registry.CurrentUser.OpenSubKey("SOFTWARE\\PELTATIA").GetValue("Date"));
        }

        [Fact]
        public void PastDateEndsTheTrial()
        {
            Assert.Contains("Please Contact to Software Provider", Start(DateTime.Now.AddDays(-1).ToLongDateString()));
        }

        [Fact]
        public void DateTooFarAheadEndsTheTrial()
        {
            // A stored date 40 days ahead is further than the 30 days a first start grants, and it
            // also ends the trial.
            Assert.Contains("Trial period expired", Start(DateTime.Now.AddDays(40).ToLongDateString()));
        }
    }
}
