/*
 * Reads, writes and deletes browser cookies through the document.cookie string of the hosting HTML
 * page.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TransitionEffects;

namespace Zalvovex.BrickControl.Presentation.Util {
    public static class CookiesHelper {

        public const string ACCESS_DATA_COOKIE = "evledor-access";

        /// <summary>
        /// Tests the raw cookie string for the key text without parsing cookie names.
        /// </summary>
        public static bool Exists(string key) {
            return HtmlPage.Document.Cookies.Contains(key);
        }

        public static string Read(string key) {
            string[] arrCookies = HtmlPage.Document.Cookies.Split(';');
            foreach (string cookie in arrCookies) {
                // Each pair splits at its first '=', so values that contain '=' stay whole.
                // Entries with no '=' are skipped, and null is returned when no name matches.
                int iPos = cookie.IndexOf('=');
                if (iPos < 0) continue;
                string[] arr = new string[2] { cookie.Substring(0, iPos), cookie.Substring(iPos + 1) };
                if (key == arr[0].Trim() && arr.Length == 2) {
                    return arr[1].Trim();
                }
            }
            return null;
        }

        public static void Write(string key, string value, int expireDays) {
            string strExpiresDate = "";
            // An expireDays of 0 adds no expires attribute, which gives a session cookie. A
            // negative value uses DateTime.MaxValue, and a positive one adds that many days to
            // now, formatted with the RFC 1123 pattern "R".
            if (expireDays != 0)
            {
                DateTime dtExpiresDate = expireDays > 0 ? DateTime.Now + TimeSpan.FromDays(expireDays) : DateTime.MaxValue;
                strExpiresDate = ";expires=" + dtExpiresDate.ToString("R");
            }
            
            string strCookie = key + "=" + value + strExpiresDate;
            (HtmlPage.Document as ScriptObject).SetProperty("cookie", strCookie);
        }

        public static void Delete(string key) {
            // An expiry one day in the past makes the browser discard the cookie, and the value is
            // left empty.
            DateTime dtExpiresDate = DateTime.Now - TimeSpan.FromDays(1);
            string strExpiresDate = ";expires=" + dtExpiresDate.ToString("R");
            string strCookie = key + "=" + strExpiresDate;

            (HtmlPage.Document as ScriptObject).SetProperty("cookie", strCookie);
        }

    }
}
