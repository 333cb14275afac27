using Zalvovex.BrickControl.Presentation.GridManager;

namespace Zalvovex.BrickControl.Common
{
    /// <summary>
    /// Constantes de las líneas de los pedidos de compra: foco de la columna de asignación e imágenes del estado de
    /// entrega y de la asignación de cada línea.
    /// </summary>
    public static class Constants
    {
        public const string FOCUS_BUTTON = ColumnDefinition.FOCUS_BUTTON;

        public const string PEDIDO_COMPRA_COMPLETEDORDER_IMG = "/SolnoRen;component/Imagenes/Almacenes/CompletedOrder.png";
        public const string PEDIDO_COMPRA_PARCIALORDER_IMG = "/SolnoRen;component/Imagenes/Almacenes/ParcialOrder.png";
        public const string PEDIDO_COMPRA_EXCEEDEDORDER_IMG = "/SolnoRen;component/Imagenes/Almacenes/ExceededOrder.png";
        public const string PEDIDO_COMPRA_MANUALCANCELORDER_IMG = "/SolnoRen;component/Imagenes/Almacenes/ManualCancelOrder.png";

        public const string PEDIDO_COMPRA_WAREHOUSEALLOCATION_IMG = "/SolnoRen;component/Imagenes/Almacenes/WarehouseAllocation.png";
        public const string PEDIDO_COMPRA_PROJECTALLOCATION_IMG = "/SolnoRen;component/Imagenes/Almacenes/ProjectAllocation.png";
        public const string PEDIDO_COMPRA_EMPLOYEEALLOCATION_IMG = "/SolnoRen;component/Imagenes/Almacenes/EmployeeAsignment.png";
    }
}
