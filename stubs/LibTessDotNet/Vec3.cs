// Stand-in for LibTessDotNet's Vec3, the only type of that library the game names (ContourVertex).
namespace LibTessDotNet
{
    public struct Vec3
    {
        public float X;
        public float Y;
        public float Z;
    }
}
