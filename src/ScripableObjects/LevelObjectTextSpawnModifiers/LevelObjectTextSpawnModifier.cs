/*
 * Base of the modifiers a level object text is parsed into. All modifiers of one text sit in one
 * flat list and refer to each other by index: Init parses a modifier and its contents from the
 * text, records the modifier that follows it and adds what it parsed to the list; Invoke spawns or
 * changes level objects and then invokes the modifier that follows. The symbol parsers come with
 * the text format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
			throw new NotImplementedException();
		}

		protected List<string> ParseMultipleContentSymbol(StringReader reader)
		{
			throw new NotImplementedException();
		}

		protected char ParseNextObjectType(StringReader reader)
		{
			throw new NotImplementedException();
		}

		protected float ParseNextFloat(StringReader reader)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Reads the next modifier symbol, creates that modifier and runs its Init; null when the
		/// text is exhausted.
		/// </summary>
		protected LevelObjectTextSpawnModifier ParseNextModifierSymbol(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 StringReader reader,
			 ref int currentIndex,
			 bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap)
		{
			throw new NotImplementedException();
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
