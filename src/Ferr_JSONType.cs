/** @file Ferr_JSONType.cs
 *  @brief Enum for denoting a Ferr_JSONData object's type
 */
using UnityEngine;
using System;

/** @brief Distinguishes the type held in a Ferr_JSONData object. */
public enum Ferr_JSONType
{
	/** This is a string that does not get parsed.*/
	String,
	/** Will always be a double (in the parsed string). */
	Number,
	/** An object comprised of key-value pairs. */
	Object,
	/** An array of Ferr_JSONData objects. */
	Array,
	/** Either true or false. */
	Bool
}
