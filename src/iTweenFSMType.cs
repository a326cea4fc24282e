/** @file iTweenFSMType.cs
 *  @brief defines the enum for each fsm in our fsms.
 */
using UnityEngine;
using System;

/** @brief Enum to specify which fsm to send events to */
public enum iTweenFSMType
{
	/** None specifically specified */
	all,
	/** Both iTween Move scripts (move to / move from) */
	move,
	/** Both iTween rotation scripts (rotate to / rotate from) */
	rotate,
	/** Both iTween scale scripts (scale to / scale from) */
	scale,
	/** The shake script */
	shake,
	/// <summary>
	/// Members take implicit ints in order, so inserting one here shifts value and look.
	/// </summary>
	position,
	/** The value script */
	value,
	/** The look script */
	look
}
