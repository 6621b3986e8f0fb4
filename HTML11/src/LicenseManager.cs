using System;
using System.Net;
using System.Windows;

namespace HTML11
{
    //
    // LicenseManager
    //
    // Registration: the product runs only with a licence key that the licence server accepts
    //
    public class LicenseManager
    {
        //
        // Ask the licence server about the key of an earlier registration, if any
        //
        public void CheckRegistration()
        {
            string key = Storage.LoadLicenseKey();
            registered = key != null && IsKeyValid(key);
        }

        //
        // Return the answer of the last check or registration
        //
        public bool IsRegistered()
        {
            return registered;
        }

        //
        // Return whether the product may run: only when registered
        //
        public bool CanRun()
        {
            return registered;
        }

        //
        // Register the key, or the one the user enters when it is null; it is stored only when the
        // licence server accepts it
        //
        public void StartRegistration(string key)
        {
            if (key == null)
            {
                key = Microsoft.VisualBasic.Interaction.InputBox("Enter your licence key:", "HTML 11 Registration").Trim();
            }
            if (key.Length == 0)
            {
                return;
            }
            if (IsKeyValid(key))
            {
                Storage.SaveLicenseKey(key);
                registered = true;
                MessageBox.Show("Thank you for registering HTML 11.", "HTML 11 Registration", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("The licence key was not accepted.", "HTML 11 Registration", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        //
        // Ask the licence server whether the key is valid
        //
        private static bool IsKeyValid(string key)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    return wc.UploadString(GetLicenseServer() + "validate", key).Trim() == "valid";
                }
            }
            catch (WebException)
            {
                // Refused, or no answer
                return false;
            }
        }

        //
        // Return the licence server's address: the setting HTML11_LICENSE_SERVER, by default on the product's site
        //
        private static string GetLicenseServer()
        {
            return Environment.GetEnvironmentVariable("HTML11_LICENSE_SERVER") ?? "https://product.example/html11/license/";
        }

        // Locals
        bool registered = false;
    }
}
