/*
 * Declares three small enums for feed type, UV mapping mode and rotation axis.
 */
namespace LetterboxCamera
{
    public enum Feed
    {
        Meat,
        Fruit
    }

    public enum UVMappingMode
    {
        STRETCH_MATCH,
        TILING
    }

    public enum rotAxis
    {
        xAxis,
        yAxis,
        zAxis
    }
}
