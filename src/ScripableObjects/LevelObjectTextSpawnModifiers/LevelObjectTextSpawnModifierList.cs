/*
 * The modifiers parsed from one level object text: the flat list their indices point into, and
 * the root modifier whose Invoke spawns the whole text.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers
{
	[Serializable]
	public class LevelObjectTextSpawnModifierList
	{
		public LevelObjectTextSpawnModifier Root;

		public List<LevelObjectTextSpawnModifier> Modifiers;
	}
}
