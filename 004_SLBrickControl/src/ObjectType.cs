/// <summary>
/// Distinguishes a style object from a template object.
/// </summary>
internal enum ObjectType
{
    Style,
    Template
}
