/** @file Ferr2D_LoopMode.cs
 *  @brief Enum for how to handle wrapping points around.
 */
using UnityEngine;
using System;

/** @brief The way a value should be handled if it's beyond the limits of an array.
 */
public enum Ferr2D_LoopMode { 
	/** Stop at the end of the array */
	Stop,
	/** Loop back to start of array */
	Loop,
	/** Jumps to extreme opposite of the array */
	Next
}
