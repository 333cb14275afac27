using Xunit;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;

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

        [Fact]
        public void NewObjectStaysNewWhileEditedAndPresentationNamesAreTheSameStates()
        {
            UnidadDeMedida nueva = new UnidadDeMedida();
            nueva.Codigo = "m";
            Assert.Equal(PersistenceStateEnum.New, nueva.PersistenceState);

            nueva.setMarkedForDeletion();
            nueva.Descripcion = "Metro";
            Assert.Equal(PersistenceStateEnum.MarkedForDeletion, nueva.PersistenceState);

            Assert.Equal(PersistenceStateEnum.New, PersistenceStateEnum.Added);
            Assert.Equal(PersistenceStateEnum.Modified, PersistenceStateEnum.Updated);
            Assert.Equal(PersistenceStateEnum.Deleted, PersistenceStateEnum.Removed);
            Assert.Equal(PersistenceStateEnum.MarkedForDeletion, PersistenceStateEnum.Discarded);
        }
    }
}
