namespace Zalvovex.BrickControl.ViewModel
{
    /// <summary>
    /// Error de validación de una propiedad del ViewModel (INotifyDataErrorInfo).
    /// </summary>
    public class ValidationErrorInfo
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public override string ToString()
        {
            return ErrorMessage;
        }
    }
}
