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
            WebBPoints source = (WebBPoints)objBO;
            Codigo = source.Codigo;
            Descripcion = source.Descripcion;
            Puntos = source.Puntos;
            WebBPointsPrecios = source.WebBPointsPrecios;
        }
    }
    // (its prices, WebBPointsPrecios, are a class in 007)
}
