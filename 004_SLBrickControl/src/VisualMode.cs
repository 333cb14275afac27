/// <summary>
/// Display layouts offered by the report viewer; init lists all eight.
/// </summary>
public enum VisualMode
{
    FixedDocumentViewerStyle,
    HStackPanelStyle,
    RadialPanelStyle,
    RadialPanelRotatedStyle,
    RandomPanelStyle,
    WrapPanelStyle,
    WrapPanel3DStyle,
    Book
}
