/*
 * Extends Presupuesto with a bracketed display label and a Clone typed to this class, and
 * otherwise hands equality, hashing and copying to the base class. Because the base Equals accepts
 * any Presupuesto, an instance of this class and a plain Presupuesto with the same two keys
 * compare equal and hash alike.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
    [DataContractAttribute(Namespace = "Core", Name = "EstimateBCtl")]
    public class PresupuestoBCtl : Presupuesto
    {
        #region " CONSTRUCORES"
        public PresupuestoBCtl()
            : base()
        {
        }

        public PresupuestoBCtl(string obrCod, string tPreCod, int finNumL, string finIvaLit, decimal finIvaPor,
            int finIvaLin, decimal finIvaBI, decimal finIvaTot, bool obrTPreCer, bool obrTPreCos, bool tPreAISN,
            long obrPNumL, string tPreDes, int ObrCerDec, int ObrCosDec, int ObrCanDec, int ObrPCosDe, int ObrPVenDe, string finIvaCod, string ObrMonPC)
            : base(obrCod, tPreCod, finNumL, finIvaLit, finIvaPor, finIvaLin, finIvaBI, finIvaTot, obrTPreCer, obrTPreCos,
             tPreAISN, obrPNumL, tPreDes, ObrCerDec, ObrCosDec, ObrCanDec, ObrPCosDe, ObrPVenDe, finIvaCod, ObrMonPC)
        {
        
        }

        #endregion

        /// <summary>
        /// Description followed by the code in brackets, so "Obra norte" and "P01" give "Obra norte
        /// [P01]"; a null code simply leaves the brackets empty.
        /// </summary>
        public string DescCod { get { return TPreDes + " [" + TPreCod + "]"; } }

        #region "OVERRIDES"
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region " Métodos Publicos"
        public PresupuestoBCtl Clone()
        {
            // Relies on GetClone returning this derived type; otherwise the cast throws
            // InvalidCastException.
            return (PresupuestoBCtl)GetClone();
        }
        #endregion

        #region "METODOS OVERRIDE"

        public override void Copy(BusinessObject objBO)
        {
            base.Copy(objBO);
        }

        #endregion
    }
}
