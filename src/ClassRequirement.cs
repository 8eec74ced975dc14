/*
 * Pairs an item class type with a level, holding data only.
 */
using UnityEngine;
using InControl;

public class ClassRequirement {
	public ItemClassType classType;
	public int level;
}
