// Stand-in for InputKit's InputKit.Scripts.Random (library not available here; src names it only in a using alias, calls nothing on it).
namespace InputKit.Scripts
{
    public static class Random
    {
    }
}
