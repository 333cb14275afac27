/*
 * Reports client exceptions to the service, with text that gathers the user name, the exception
 * message and stack trace, and those of one level of inner exception. The report goes out as an
 * asynchronous service call. When its callback gets an exception back, the detail text is posted
 * again as JSON to a REST endpoint. Errors raised while reporting are swallowed, so callers such
 * as catch blocks get nothing thrown back.
 */
using System;
using System.Text;
using static Zalvovex.EvleDor.WCFClient.ServiceAccess;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zalvovex.WCFClientCommons;
using WCFEvleDorServices;

namespace Zalvovex.BrickControl.Presentation.Util {
    /// <summary>
    /// Clase que contiene un método que envía una excepción al servicio a través de WCF
    /// </summary>
    public static class NotifyErrorsHelper {
        /// <summary>
        /// Notifica un error interno de la aplicacion enviando al servicio toda la informacion de la misma.
        /// </summary>
        /// <param name="exception">La excepcion a notificar.</param>
        public static void NotifyException(Exception exception, bool displayError) {
            try {
                // displayError only adds a marker to the summary line and doesn't show anything
                // itself.
                string message = "Excepción en cliente EvleDor" + (displayError ? " [Despliega Mensaje de Error]" : string.Empty);
                string detalle = "Excepción que ocurre por un error en la interfaz o que se recibe por una invocación al servicio.\n\n" + "Usuario: " + UserData.UserName + "\n\n" +
                    "MENSAJE DE LA EXCEPCIÓN:\n----------------------------------------------\n" + exception.Message + "\n\n" +
                    "STACK TRACE\n----------------------\n" + exception.StackTrace + "\n\n";
                // Only the first inner exception is included; deeper ones are not walked.
                if (exception.InnerException != null) {
                    detalle += "INNER EXCEPTION:\n----------------------------------------------\n" + exception.InnerException.Message + "\n\n" +
                    "STACK TRACE\n-----------------------------\n" + exception.InnerException.StackTrace;
                }
                // The message and detail array also travels as user state, so the callback can
                // reuse the detail text if this call fails.
                EvleDorService.Begin("NotificarErroresInternos", notificarErroresInternosCallback, new[] { message, detalle }, message, detalle);
            }
            catch {}
        }

        /// <summary>
        /// Shortcut that reports without the display marker.
        /// </summary>
        public static void NotifyException(Exception exception) {
            NotifyException(exception, false);
        }

        private static void notificarErroresInternosCallback(object sender, ServiceClient<IEvleDorServices>.ClientEventArgs clientEventArgs) {
            // A return value that is an Exception means the service call failed, and only then is
            // the fallback sent.
            if (clientEventArgs.ReturnValue is Exception) {
                try {
                    string[] args = clientEventArgs.UserState as string[];
                    var client = new WebClient() {
                        Headers = { ["Content-type"] = "application/json" },
                        Encoding = System.Text.Encoding.UTF8
                    };

                    // args[1] is the detail text, and serializing a string yields it as a quoted,
                    // escaped JSON string body.
                    var error = JsonConvert.SerializeObject(args[1], Formatting.Indented, new Newtonsoft.Json.Converters.StringEnumConverter() { AllowIntegerValues = false, CamelCaseText = false });
                    // The upload is started without a completion handler, so its result is not
                    // checked.
                    client.UploadStringAsync(new Uri("https://service.example/api/v3/ServiceRest.svc/Internal/NotifyInternalError"), "POST", error);
                }
                catch {}
            }
        }
    }
}
