/** @file Ferr2DT_Enums.cs
 *  @brief Has all the different enums used with the 2DT classes/components.
 */
using UnityEngine;

/** @brief Specifies how a Ferr2DT_ProceduralPath should be filled */
public enum Ferr2DT_FillMode {
	/** Closes off the filler polygon.*/
	Closed,
	/** Forms a "skirt" off and below the path.*/
	Skirt,
	/** No filling done at all. Only the path's lines get rendered*/
	None,
	InvertedClosed,
	/** Renders only filled mesh from closed polygon, has no Path/lines*/
	FillOnlyClosed,
	/** Renders only the filled mesh of the skirt, has no Path/lines*/
	FillOnlySkirt
}

/** @brief Specifies a direction of the terrain */
public enum Ferr2DT_TerrainDirection
{
	/// <summary>
	/// The sides take implicit values 0 to 3 in declaration order, and Unity stores enums as those
	/// ints.
	/// </summary>
	Top,
	Left,
	Right,
	Bottom,
	/// <summary>
	/// None is pinned at 100, clear of any sides added later.
	/// </summary>
	None = 100
}
/** @interface Ferr2D_IPath
 *  @brief Allows a class to implement updating its path
 */
public interface Ferr2D_IPath {
	/** Tells the the path to re-create itself. */
	void RecreatePath();
}
