using System.Linq;
using Xunit;
using Zalvovex.Renrerix.Core.CRM;

namespace BrickControl.Tests.CrmInformes
{
    // Rules of the contact that the contact screen's tabs rest on.
    public class CrmContactoRulesTests
    {
        // Notes tab (CRMContactosNotasViewModel.SetValoresPorDefecto): a new note is numbered after the highest one.
        [Fact]
        public void NewNoteIsNumberedAfterTheHighestNote()
        {
            CrmContacto contacto = new CrmContacto { Codigo = 7 };
            contacto.Notas.Add(new CrmContactosNotas { IdContacto = 7, IdNota = 3 });
            contacto.Notas.Add(new CrmContactosNotas { IdContacto = 7, IdNota = 1 });

            Assert.Equal(4, contacto.getNextIdNota());

            // a contact whose only note is 1
            CrmContacto unaNota = new CrmContacto { Codigo = 8 };
            unaNota.Notas.Add(new CrmContactosNotas { IdContacto = 8, IdNota = 1 });
            Assert.Equal(2, unaNota.getNextIdNota());
        }

        // General data (UcCRMContactosDatosGenerales, choosing the account): the account chosen becomes the only principal one.
        [Fact]
        public void ChoosingAPrincipalAccountClearsThePreviousOne()
        {
            CrmContacto contacto = new CrmContacto { Codigo = 7 };
            contacto.Cuentas.Add(new CrmCuentasContactos { IdContacto = 7, IdCuenta = 1, PrincipalCuenta = true });
            contacto.Cuentas.Add(new CrmCuentasContactos { IdContacto = 7, IdCuenta = 2 });

            contacto.resetPrincipal();
            contacto.Cuentas.Single(c => c.IdCuenta == 2).PrincipalCuenta = true;

            Assert.Equal(new long[] { 2 }, contacto.Cuentas.Where(c => c.PrincipalCuenta).Select(c => c.IdCuenta));
        }
    }
}
