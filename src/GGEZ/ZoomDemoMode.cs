/*
 * Names three zoom demo modes, with no other logic attached.
 */
namespace GGEZ
{
    public enum ZoomDemoMode
    {
        Bubbling,
        Shimmering,
        Marching
    }
}
