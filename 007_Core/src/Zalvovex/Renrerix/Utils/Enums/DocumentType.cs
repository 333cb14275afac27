namespace Zalvovex.Renrerix.Utils.Enums
{
    /// <summary>
    /// Tipo de documento de una factura de compra: F (factura) u O (otro documento).
    /// </summary>
    public enum DocumentType
    {
        F,
        O
    }
}
