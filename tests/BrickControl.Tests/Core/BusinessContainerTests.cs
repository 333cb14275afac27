using System;
using Xunit;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;

namespace BrickControl.Tests.Core
{
    public class BusinessContainerTests
    {
        [Fact]
        public void RepeatedKeyIsFlaggedAndFollowsKeyChanges()
        {
            BusinessContainer<UnidadDeMedida> unidades = new BusinessContainer<UnidadDeMedida>();
            unidades.CheckDuplicatedKeys = true;
            UnidadDeMedida metro = new UnidadDeMedida("m", "Metro");
            UnidadDeMedida repetida = new UnidadDeMedida("m", "Metro lineal");

            unidades.Add(metro);
            unidades.Add(repetida);

            Assert.False(metro.IsLocalDuplicated);
            Assert.True(repetida.IsLocalDuplicated);
            Assert.True(unidades.HasLocalDuplicateds);

            metro.Codigo = "kg";   // the registered one takes a new key: the other "m" takes its place

            Assert.False(repetida.IsLocalDuplicated);
            Assert.False(unidades.HasLocalDuplicateds);

            repetida.Codigo = "kg";
            Assert.True(repetida.IsDuplicated);
            Assert.True(unidades.HasDuplicateds);
        }

        [Fact]
        public void CommitRemovesOnlyRowsMarkedForDeletionOrDeleted()
        {
            BusinessContainer<UnidadDeMedida> unidades = new BusinessContainer<UnidadDeMedida>();
            UnidadDeMedida queda = new UnidadDeMedida("m", "Metro");
            UnidadDeMedida marcada = new UnidadDeMedida("kg", "Kilo");
            UnidadDeMedida borrada = new UnidadDeMedida("l", "Litro");
            UnidadDeMedida editada = new UnidadDeMedida("h", "Hora");
            unidades.Add(queda);
            unidades.Add(marcada);
            unidades.Add(borrada);
            unidades.Add(editada);
            queda.setUnchanged();
            marcada.setMarkedForDeletion();
            borrada.setDeleted();
            editada.setUnchanged();
            editada.Descripcion = "Horas";

            unidades.CommitRemoveMarkedForDeletion();

            Assert.Equal(new[] { queda, editada }, unidades);
            Assert.Equal(PersistenceStateEnum.Modified, editada.PersistenceState);
        }

        // The grid's add-new row is added only once its new object has been edited (IsNewEdited); the object stays
        // New, and one marked for deletion stays marked, whatever is edited next.
        [Fact]
        public void EditedNewObjectStaysNewAndIsMarkedEdited()
        {
            UnidadDeMedida nueva = new UnidadDeMedida();
            Assert.False(nueva.IsNewEdited);

            nueva.Codigo = "m";
            Assert.True(nueva.IsNewEdited);
            Assert.Equal(PersistenceStateEnum.New, nueva.PersistenceState);

            nueva.setMarkedForDeletion();
            nueva.Descripcion = "Metro";
            Assert.Equal(PersistenceStateEnum.MarkedForDeletion, nueva.PersistenceState);
        }

        // A calendar's exceptions are keyed by calendar and date: two dates are two rows, one date twice is repeated.
        [Fact]
        public void CalendarExceptionsOfOneCalendarOnTwoDatesAreNotRepeated()
        {
            BusinessContainer<PlanningCalendariosExcepciones> excepciones = new BusinessContainer<PlanningCalendariosExcepciones>();
            excepciones.CheckDuplicatedKeys = true;
            PlanningCalendariosExcepciones navidad = new PlanningCalendariosExcepciones(1, new DateTime(2026, 12, 25), "Navidad");
            PlanningCalendariosExcepciones anoNuevo = new PlanningCalendariosExcepciones(1, new DateTime(2027, 1, 1), "Año nuevo");
            excepciones.Add(navidad);
            excepciones.Add(anoNuevo);

            Assert.NotEqual(navidad, anoNuevo);
            Assert.False(anoNuevo.IsLocalDuplicated);

            anoNuevo.FechaExcepcion = new DateTime(2026, 12, 25);
            Assert.Equal(navidad, anoNuevo);
            Assert.True(anoNuevo.IsDuplicated);
        }

        [Fact]
        public void CloneIsACopyOfTheObjectsOwnType()
        {
            InventarioArticuloAjuste ajuste = new InventarioArticuloAjuste { IdAjuste = 3 };
            ObraTipoSub subtipo = new ObraTipoSub { IdTipo = 1, IdTipoSub = 2, Nombre = "Vivienda" };

            Assert.Equal(3, Assert.IsType<InventarioArticuloAjuste>(ajuste.Clone()).IdAjuste);
            Assert.Equal("Vivienda", Assert.IsType<ObraTipoSub>(subtipo.Clone()).Nombre);
        }
    }
}
