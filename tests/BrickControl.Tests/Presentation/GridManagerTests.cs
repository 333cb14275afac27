using System;
using System.Linq;
using System.ServiceModel;
using BrickControlServer;
using Xunit;
using Zalvovex.ClientAccess.ServiceContracts;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Utils.WCF;

namespace BrickControl.Tests.Presentation
{
    public class GridManagerTests
    {
        // GridManager.Confirm gives each modified row's object CurrentHashCode = GetHashCode() and sends them to
        // ConfirmConcreteData; on a fault, confirmConcreteDataCallback finds each row's errors under that hash code and
        // puts them back on the row's object with CloneErrors. (GridManager itself needs a XamGrid, which can't load
        // here, so its confirm steps are taken as it takes them, on its own channel to the server.)
        [Fact]
        public void ConfirmFault_NamesEachInvalidRowByTheHashCodeTheGridManagerGaveIt()
        {
            TrabajadorBCtl valid = new TrabajadorBCtl { Orden = 1, Nombre = "Encofrador Ana" };
            TrabajadorBCtl invalid = new TrabajadorBCtl { Orden = 123456, Nombre = "Orden de más de cinco cifras" };
            BusinessContainer<BusinessObject> modified = new BusinessContainer<BusinessObject>();
            foreach (BusinessObject bo in new BusinessObject[] { valid, invalid })
            {
                bo.CleanExternalErrors();
                bo.CleanInternalError();
                bo.CleanBrokenrules();
                bo.CurrentHashCode = bo.GetHashCode();
                modified.Add(bo);
            }

            IGenericService channel = (IGenericService)new Server().CreateChannel(typeof(IGenericService), "http://localhost/BrickControl/GenericService.svc");
            IAsyncResult call = channel.BeginConfirmConcreteData("TrabajadorBCtl", modified, null, null);
            FaultException<InvalidBusinessObjectFault> fault = Assert.Throws<FaultException<InvalidBusinessObjectFault>>(() => channel.EndConfirmConcreteData(call));

            Assert.Equal(new[] { invalid.CurrentHashCode }, fault.Detail.BusinessObjErrors.Keys.ToArray());

            invalid.CloneErrors(fault.Detail.BusinessObjErrors[invalid.CurrentHashCode]);
            Assert.True(invalid.IsInvalid);
            Assert.NotEmpty(invalid.GetListBrokenRules("Orden"));
        }
    }
}
