/*
 * Static holder for session-wide values: the user's name, grid paging preferences, login and
 * client details, and loaded style dictionaries. These values are shared by every caller in the
 * process and hold their defaults until assigned.
 */
using System;
using System.Collections.Generic;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Presentation.Util
{
    public static class UserData
    {
        #region UI Data Info
        public static String UserName { get; set; }
        public static Int32 RegistrosGrid { get; set; }
        public static Boolean AutoLoadGrid { get; set; }
        #endregion


        #region OnStart 
        public static String LastLoginType { get; set; }
        public static String ExternalUserId { get; set; }
        public static String clientIPAddress { get; set; }

        public static String clientVersion { get; set; }

        public static string empresaSuscripta { get; set; }

        /// <summary>
        /// The getter always returns the same fixed string, and the setter discards anything
        /// assigned.
        /// </summary>
        public static string versionXAP { get { return "vXAP.26.103"; } set { ; } }

        public static List<RecursoBCtl> DiccionariosEstilos { get; set; }
        #endregion
    }
}
