using Xunit;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;

namespace BrickControl.Tests.Core
{
    public class ValidationTests
    {
        [Fact]
        public void EmptyRequiredCodeAndTooLongCodeAreReportedAndValidObjectPasses()
        {
            UnidadDeMedida vacia = new UnidadDeMedida(string.Empty, "Metro");
            Assert.False(vacia.IsValid());
            Assert.True(vacia.IsInvalid);
            Assert.Contains("Campo obligatorio.", vacia.GetListBrokenRules("Codigo"));
            Assert.Contains("El Código no puede quedar en blanco.", vacia.GetListBrokenRules("Codigo"));

            UnidadDeMedida larga = new UnidadDeMedida("METR", "Metro");
            Assert.False(larga.IsValid());
            Assert.Equal("El largo no puede superar 3 caracteres.", larga.GetError("Codigo"));
            Assert.Equal(larga.GetError("Codigo"), larga["Codigo"]);

            larga.Codigo = "m";
            Assert.True(larga.IsValid());
            Assert.False(larga.IsInvalid);
            Assert.Equal(string.Empty, larga.Error);

            // a file counts by its bytes (ArchivoTrabajador.Archivo, at most 4000)
            ArchivoTrabajador archivo = new ArchivoTrabajador { Archivo = new byte[4001] };
            Assert.False(archivo.IsValid("Archivo"));
        }

        [Fact]
        public void NumericRulesCheckRangeSignAndLength()
        {
            TipoIva iva = new TipoIva("01", "General", 21m, 5.2m, 0m, "N", 0m);
            Assert.True(iva.IsValid());

            iva.Porcentaje = 150m;
            iva.Recargo = -1m;
            iva.IGIC = 12345.67m;
            Assert.False(iva.IsValid());
            Assert.Equal("El porcentaje asignado está fuera del rango permitido", iva.GetError("Porcentaje"));
            Assert.Equal("El recargo no puede ser negativo", iva.GetError("Recargo"));
            Assert.Contains("El IGIC asignado está fuera del rango permitido", iva.GetListBrokenRules("IGIC"));
            Assert.Contains("El largo no puede superar 5 dígitos.", iva.GetListBrokenRules("IGIC"));
        }

        [Fact]
        public void RequiredIfEqualsAppliesOnlyWhenTheOtherPropertyMatches()
        {
            FacturaDeCompraLinea linea = new FacturaDeCompraLinea();
            linea.TipoFactura = "GE";
            linea.IsValid("IdArticulo");
            Assert.Equal(string.Empty, linea.GetError("IdArticulo"));

            linea.TipoFactura = "AO";
            Assert.False(linea.IsValid("IdArticulo"));
            Assert.Equal("Código de artículo es vacío", linea.GetError("IdArticulo"));

            linea.IdArticulo = 7;
            Assert.True(linea.IsValid("IdArticulo"));
        }

        [Fact]
        public void ExternalErrorsStayUntilCleanedAndServerErrorsComeBack()
        {
            UnidadDeMedida unidad = new UnidadDeMedida("m", "Metro");
            unidad.AddExternalError("Codigo", "La unidad ya existe");
            Assert.False(unidad.IsValid());
            Assert.Equal("La unidad ya existe", unidad.GetError("Codigo"));

            UnidadDeMedida copia = new UnidadDeMedida("m", "Metro");
            copia.CloneErrors(new Zalvovex.Renrerix.Core.BusinessObjError { HashCode = unidad.GetHashCode(), ExternalErrors = unidad.ExternalErrors, InternalErrors = unidad.InternalErrors });
            Assert.True(copia.IsInvalid);
            Assert.Contains("La unidad ya existe", copia.GetListAllBrokenRules());

            unidad.CleanExternalErrors();
            Assert.True(unidad.IsValid());
        }
    }
}
