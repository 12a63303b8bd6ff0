/*
 * The modifiers parsed from one level object text: the flat list their indices point into, and
 * the root modifier whose Invoke spawns the whole text. Parse builds both from the text, as the
 * level editor would have.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers
{
	[Serializable]
	public class LevelObjectTextSpawnModifierList
	{
		public LevelObjectTextSpawnModifier Root;

		public List<LevelObjectTextSpawnModifier> Modifiers;

		public static LevelObjectTextSpawnModifierList Parse(string text)
		{
			var list = new LevelObjectTextSpawnModifierList { Modifiers = new List<LevelObjectTextSpawnModifier>() };
			var index = 0;
			list.Root = LevelObjectTextSpawnModifier.ParseNextModifierSymbol(list.Modifiers, new StringReader(text), ref index, false, null);
			return list;
		}
	}
}
