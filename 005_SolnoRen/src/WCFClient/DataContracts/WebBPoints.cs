using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebBrickPoints
{
    /// <summary>
    /// Tarjeta de BrickPoints que se vende en la web, con sus precios por moneda.
    /// </summary>
    [DataContract]
    public class WebBPoints : BusinessObject
    {
        public WebBPoints()
        {
            WebBPointsPrecios = new List<WebBPointsPrecios>();
        }

        [DataMember]
        public string Codigo { get; set; }

        [DataMember]
        public string Descripcion { get; set; }

        [DataMember]
        public int Puntos { get; set; }

        [DataMember]
        public List<WebBPointsPrecios> WebBPointsPrecios { get; set; }

        public override void Copy(BusinessObject objBO)
        {
            WebBPoints aux = (WebBPoints)objBO;
            Codigo = aux.Codigo;
            Descripcion = aux.Descripcion;
            Puntos = aux.Puntos;
            WebBPointsPrecios = aux.WebBPointsPrecios;
        }
    }
    // (its prices, WebBPointsPrecios, are the first commit's class in 007)
}
