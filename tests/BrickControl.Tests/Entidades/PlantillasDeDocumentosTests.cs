using System.Linq;
using Xunit;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Plantillas;

namespace BrickControl.Tests.Entidades
{
    // Plantillas de documentos (B040206): the template panel shows the Word bookmarks a template of each kind can use.
    public class PlantillasDeDocumentosTests
    {
        [Fact]
        public void EachTemplateKindListsItsBookmarks()
        {
            CamposPlantillasDeDocumentos campos = new CamposPlantillasDeDocumentos();

            var basica = campos.VerCamposDeLaPlantilla("POBasica").Select(m => m.Campo).ToList();
            var completa = campos.VerCamposDeLaPlantilla("POCompleta").Select(m => m.Campo).ToList();
            Assert.Contains("<<ChapterPercentage>>", basica);
            Assert.DoesNotContain("<<WorkUnitLongDescription>>", basica);
            Assert.Contains("<<WorkUnitLongDescription>>", completa);
            Assert.Superset(basica.ToHashSet(), completa.ToHashSet());

            // the subcontract order holds the purchase order's bookmarks and its own
            var pedido = campos.VerCamposDeLaPlantilla("PCompra").Count;
            Assert.True(campos.VerCamposDeLaPlantilla("PCompraControlSubcontrata").Count > pedido);
            Assert.Empty(campos.VerCamposDeLaPlantilla("Desconocida"));
        }
    }
}
