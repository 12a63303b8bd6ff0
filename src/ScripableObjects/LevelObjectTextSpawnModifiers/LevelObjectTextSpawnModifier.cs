/*
 * Base of the modifiers a level object text is parsed into. All modifiers of one text sit in one
 * flat list and refer to each other by index: Init parses a modifier and its contents from the
 * text, records the modifier that follows it and adds what it parsed to the list; Invoke spawns or
 * changes level objects and then invokes the modifier that follows.
 * A text is one row of level objects laid out from the screen's left edge, written as modifiers one
 * after another, each a symbol and its bracketed contents (blanks between them are free):
 *   B(T S)          BaseFactory: the object of type T and size S (fraction of the screen's width)
 *   E(S)            EmptyWidthSpace: S of the screen's width left empty
 *   I(mods)         IgnoreSpawnSpace: mods take no width
 *   C(c)(mods)...   ChooseOneByChance: one of the mods, each after its chance c (0 to 1)
 *   F(mods)(mods).. Flippable: the mods in order or reversed
 *   +(mods)(mods).. EnableOne: one of the mods spawns; -(mods)(mods).. DisableOne: all but one do
 * A row is as tall as its tallest object's cell, which takes its size S of the screen's height,
 * e.g. "B(P 0.25) E(0.5) B(P 0.25)" is 2.5 tall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers
{
	public abstract class LevelObjectTextSpawnModifier : ScriptableObject
	{
		/// <summary>
		/// Index in the modifier list of the modifier that follows this one, or -1 for none.
		/// </summary>
		public int NextModifierIndex = -1;

		public abstract void Init(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 StringReader reader,
			 ref int currentIndex,
			 bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap);

		public abstract IEnumerator Invoke(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 GameplayLevelManager.LevelObjectSpawningThread.TextSpawnMetaInfo metaInfo,
			 bool dontSpawnPrefab,
			 List<Action<GameObject>> onSpawnedActions);

		protected string ParseSingleContentSymbol(StringReader reader)
		{
			SkipBlanks(reader);
			reader.Read();
			var content = new StringBuilder();
			for (var depth = 1; ; )
			{
				var next = reader.Read();
				depth += next == '(' ? 1 : next == ')' ? -1 : 0;
				if (depth == 0 || next == -1)
				{
					return content.ToString();
				}
				content.Append((char)next);
			}
		}

		protected List<string> ParseMultipleContentSymbol(StringReader reader)
		{
			var contents = new List<string>();
			while (SkipBlanks(reader) == '(')
			{
				contents.Add(ParseSingleContentSymbol(reader));
			}
			return contents;
		}

		protected char ParseNextObjectType(StringReader reader)
		{
			SkipBlanks(reader);
			return (char)reader.Read();
		}

		protected float ParseNextFloat(StringReader reader)
		{
			SkipBlanks(reader);
			var number = new StringBuilder();
			while (reader.Peek() != -1 && !char.IsWhiteSpace((char)reader.Peek()))
			{
				number.Append((char)reader.Read());
			}
			return float.Parse(number.ToString(), CultureInfo.InvariantCulture);
		}

		private static int SkipBlanks(StringReader reader)
		{
			while (reader.Peek() != -1 && char.IsWhiteSpace((char)reader.Peek()))
			{
				reader.Read();
			}
			return reader.Peek();
		}

		/// <summary>
		/// Reads the next modifier symbol, creates that modifier and runs its Init; null when the
		/// text is exhausted.
		/// </summary>
		protected internal static LevelObjectTextSpawnModifier ParseNextModifierSymbol(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 StringReader reader,
			 ref int currentIndex,
			 bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap)
		{
			if (SkipBlanks(reader) == -1)
			{
				return null;
			}
			var symbol = (char)reader.Read();
			LevelObjectTextSpawnModifier modifier;
			switch (symbol)
			{
				case 'B':
					modifier = CreateInstance<BaseFactory>();
					break;
				case 'E':
					modifier = CreateInstance<EmptyWidthSpace>();
					break;
				case 'I':
					modifier = CreateInstance<IgnoreSpawnSpace>();
					break;
				case 'C':
					modifier = CreateInstance<ChooseOneByChance>();
					break;
				case 'F':
					modifier = CreateInstance<Flippable>();
					break;
				case '+':
					modifier = CreateInstance<EnableOne>();
					break;
				case '-':
					modifier = CreateInstance<DisableOne>();
					break;
				default:
					throw new FormatException("Unknown level object text symbol " + symbol);
			}
			modifier.Init(modifiers, reader, ref currentIndex, ignoreSpawnSpace, prefabMap);
			return modifier;
		}

		protected void ProcessParsedNextModifier(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 LevelObjectTextSpawnModifier nextModifier,
			 ref int currentIndex)
		{
			if (nextModifier != null)
			{
				NextModifierIndex = currentIndex;
				modifiers.Add(nextModifier);
				currentIndex++;
			}
		}

		protected void ProcessContents(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 List<string> contents,
			 List<int> contentIndices,
			 ref int currentIndex,
			 bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap)
		{
			foreach (var content in contents)
			{
				var modifier = ParseNextModifierSymbol(modifiers, new StringReader(content), ref currentIndex, ignoreSpawnSpace, prefabMap);

				if (modifier != null)
				{
					contentIndices.Add(currentIndex);
					modifiers.Add(modifier);
					currentIndex++;
				}
			}
		}

		protected IEnumerator InvokeNextModifier(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 GameplayLevelManager.LevelObjectSpawningThread.TextSpawnMetaInfo metaInfo,
			 bool dontSpawnPrefab,
			 List<Action<GameObject>> onSpawnedActions)
		{
			if (NextModifierIndex != -1)
			{
				yield return GameplayLevelManager.Instance.StartCoroutine(
						modifiers[NextModifierIndex].Invoke(
								 modifiers,
								 metaInfo,
								 dontSpawnPrefab,
								 onSpawnedActions));
			}
		}
	}
}
