// Stand-in for Fluent.Ribbon's RibbonControlSize: the size a ribbon control is drawn at (stored only).
namespace Fluent
{
    public enum RibbonControlSize
    {
        Large,
        Middle,
        Small
    }
}
