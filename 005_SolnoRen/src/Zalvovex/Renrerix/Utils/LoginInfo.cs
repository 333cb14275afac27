using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.Renrerix.Utils
{
    /// <summary>
    /// Respuesta del inicio de sesión: el resultado (o por qué no se entró) y, al entrar, los datos del usuario,
    /// su suscripción y su configuración.
    /// </summary>
    [DataContract(Namespace = "Core")]
    public class LoginInfo
    {
        public enum Result
        {
            Logged,
            Not_Found,
            Bad_Password,
            Inactive_User,
            Not_LicAssigned,
            Not_LicAssigned_Advise,
            Suscrption_NotExists,
            Suscrption_Canceled,
            Suscrption_Expired,
            Suscrption_NotPaid,
            Suscrption_NotPaid_Advise,
            Suscrption_NotPaid_Expired,
            Trial_Expired,
            PagoPuntualNoConfirmada,
            PagoPuntualNoConfirmada_Advise,
            PagoPuntual_Expired,
            UserExpired,
            UserExpiredWithinFreeTrialPeriod,
            UserFreeTrialFinished,
            UserFreeTrialFinishedWithoutData,
            Invalid_UserSuffix,
            ConnectUsrNotFound,
            SuscrError_VacGeneral,
            SuscrError_RegIdIncorrecto,
            SuscrError_SuscrActIncorrecto,
            SuscrError_WSuscrActIncorrecto,
            SuscrError_NoSuscrHistActual,
            SuscrError_SuscrHistActIncorrecto,
            NoLogin_Unknown,
            ExternalLogin_BadCode,
            LoginType_Incorrect
        }

        [DataMember] public Result LoginResult { get; set; }
        [DataMember] public UsuarioBCtl Usuario { get; set; }
        [DataMember] public string ExternalLoginMessage { get; set; }
        [DataMember] public string ExternalUserId { get; set; }
        [DataMember] public IDictionary<string, string> Translator { get; set; }
        [DataMember] public string RegIdEncrypted { get; set; }
        [DataMember] public IdiomaGen Idioma { get; set; }
        [DataMember] public string PaisUsuario { get; set; }
        [DataMember] public Dictionary<string, NodoInfoBCtl> Pantallas { get; set; }
        [DataMember] public string StringConexionEsquemaUsuario { get; set; }
        [DataMember] public long LicenciasContratadas { get; set; }
        [DataMember] public List<RecursoEstiloBCtl> Estilos { get; set; }
        [DataMember] public List<RecursoBCtl> Diccionarios { get; set; }
        [DataMember] public string AdminGoogleMail { get; set; }
        public string AdminGooglePass { get; set; }
        [DataMember] public string TipoSuscripcion { get; set; }
        [DataMember] public int DiasPrueba { get; set; }
        [DataMember] public DateTime SuscrFechaHasta { get; set; }
        [DataMember] public Dictionary<string, string> FuncionesVideos { get; set; }
        [DataMember] public bool SuscripcionMultipleEdicion { get; set; }
        [DataMember] public bool UsarFormularioSilverlightSuscripcionPayPal { get; set; }
        [DataMember] public string UrlFormularioSuscripcionExternoES { get; set; }
        [DataMember] public string UrlFormularioSuscripcionExternoEN { get; set; }
        [DataMember] public string UrlBrickControlApp { get; set; }
        [DataMember] public string ClientePropietarioBaseDeDatos { get; set; }
        [DataMember] public bool AprobacionPedidosCompraMedianteFirmas { get; set; }
        [DataMember] public int IntervaloVerifTicket { get; set; }
        [DataMember] public int IntervaloCierreSesion { get; set; }
    }
}
