// Disable warnings about XML comments
#pragma warning disable 1591

namespace LibTessDotNet
{
	/// <summary>
    /// Refer to libtess documentation for details.
    /// </summary>
	public enum ContourOrientation
	{
        /// <summary>
        /// Original keeps each contour's winding as given; the others force a direction.
        /// </summary>
        Original,
        Clockwise,
        CounterClockwise
	}
	/// <summary>
    /// Refer to libtess documentation for details.
    /// </summary>
	public enum ElementType
	{
		Polygons,
		ConnectedPolygons,
		BoundaryContours
	}
	/// <summary>
    /// Refer to libtess documentation for details.
    /// </summary>
	public enum WindingRule
	{
		/// <summary>
		/// The winding rule decides which regions count as inside where contours overlap.
		/// </summary>
		EvenOdd,
		NonZero,
		Positive,
		Negative,
		AbsGeqTwo
	}
}
