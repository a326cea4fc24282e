// Disable warnings about XML comments
#pragma warning disable 1591

namespace LibTessDotNet
{
	public struct ContourVertex
	{
		public Vec3 Position;
		public object Data;
	}
	/// <summary>
	/// Builds Data for vertices created where edges cross; weights pair with data by index.
	/// </summary>
	public delegate object CombineCallback(Vec3 position, object[] data, float[] weights);
}
