using System.Linq;
using SolnoRen.CustomControls.Busquedas.Generica;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Xunit;
using InformMessageButton = Zalvovex.BrickControl.Util.Constantes.InformMessageButton;
using InformMessageType = Zalvovex.BrickControl.Util.Constantes.InformMessageType;

namespace BrickControl.Tests.Presentation
{
    public class MessageBoxAndSearchKindTests
    {
        [Fact]
        public void MessageBox_ShowsTheButtonsAndImageOfItsKind_UnderEveryNameTheScreensUse()
        {
            ZalvovexMessageBoxViewModel vm = new ZalvovexMessageBoxViewModel();
            // 004 writes YesNo / Pregunta for what the message box knows as Yes_No / Question
            vm.load("Atención", "¿Desea salir?", InformMessageType.Pregunta, InformMessageButton.YesNo, false);

            Assert.True(vm.IsBotonYesVisible);
            Assert.True(vm.IsBotonNoVisible);
            Assert.False(vm.IsBotonOkVisible);
            Assert.False(vm.IsBotonCancelVisible);
            Assert.EndsWith("question.png", vm.Imagen.OriginalString);
            Assert.True(vm.IsBotonOkEnabled);

            ZalvovexMessageBoxViewModel conCheck = new ZalvovexMessageBoxViewModel();
            conCheck.load("Atención", "Confirme", InformMessageType.ERROR, InformMessageButton.OKCancel, true);
            Assert.True(conCheck.IsBotonOkVisible);
            Assert.True(conCheck.IsBotonCancelVisible);
            Assert.EndsWith("error.png", conCheck.Imagen.OriginalString);
            // with the check box, OK waits until it is ticked
            Assert.False(conCheck.IsBotonOkEnabled);
            conCheck.IsChecked = true;
            Assert.True(conCheck.IsBotonOkEnabled);
        }

        [Fact]
        public void GenericSearch_EachKindHasItsColumns_AndAnUnknownKindNone()
        {
            var iva = GenericSearchTypes.getCodeDescriptionColumns(GenericSearchTypes.TIPO_IVA);
            Assert.Equal(new[] { "NombreCompuesto", "Porcentaje" }, iva.Select(c => c.pNombrePropiedadColumna));
            Assert.Equal(GenericSearchColumnConfiguration.TipoColumna.Decimal, iva[1].pTipoColumna);

            Assert.Equal(GenericSearchTypes.getCodeDescriptionColumns(GenericSearchTypes.TIPO_OBRA).Select(c => c.pNombrePropiedadColumna),
                         GenericSearchTypes.getCodeDescriptionColumns(GenericSearchTypes.TIPO_OBRA_ALL).Select(c => c.pNombrePropiedadColumna));
            Assert.Empty(GenericSearchTypes.getCodeDescriptionColumns("NoEsUnTipo"));
        }
    }
}
