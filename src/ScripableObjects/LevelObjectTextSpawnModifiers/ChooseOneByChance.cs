/*
 * Modifier that picks one of several sub-modifiers by weighted chance each time it runs, then
 * continues the chain. Init reads content strings as chance and modifier pairs, appends each
 * parsed sub-modifier to the shared modifiers list and records its index. Invoke draws
 * Random.value and walks the cumulative chances to find the bracket that holds it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Managers;

namespace Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers
{
	public class ChooseOneByChance : LevelObjectTextSpawnModifier
	{
		public int RandomLength;
		public List<float> Chances;
		public List<int> RandomChooseModifiersIndices;

		public override void Init(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 StringReader reader,
			 ref int currentIndex,
			 bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap)
		{
			RandomChooseModifiersIndices = new List<int>();

			var contents = ParseMultipleContentSymbol(reader);

			// The chained next modifier is handled before the choices are parsed.
			var nextModifier = ParseNextModifierSymbol(modifiers, reader, ref currentIndex, ignoreSpawnSpace, prefabMap);
			ProcessParsedNextModifier(modifiers, nextModifier, ref currentIndex);

			RandomChooseModifiersIndices = new List<int>();
			ProcessChanceContents(modifiers, contents, ref currentIndex, ignoreSpawnSpace, prefabMap);
		}

		public override IEnumerator Invoke(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 GameplayLevelManager.LevelObjectSpawningThread.TextSpawnMetaInfo metaInfo,
			 bool dontSpawnPrefab,
			 List<Action<GameObject>> onSpawnedActions)
		{
			var choosenIndex = 0;
			var chancebaseLine = 0.0f;

			var randomValue = UnityEngine.Random.value;
			// Example: with chances 0.3 and 0.7 and a drawn value of 0.5, the bracket 0 to 0.3
			// misses and 0.3 to 1.0 holds it, so index 1 is chosen. A value on a boundary goes to
			// the earlier bracket. If the chances sum to less than the value, no bracket matches
			// and index 0 is used.
			for (int i = 0; i < Chances.Count; ++i)
			{
				if (chancebaseLine <= randomValue && chancebaseLine + Chances[i] >= randomValue)
				{
					choosenIndex = i;
					break;
				}
				chancebaseLine += Chances[i];
			}

			// Chances[i] lines up with RandomChooseModifiersIndices[i] only while every pair's
			// modifier parsed as non-null, because a null one adds a chance but no index.
			yield return GameplayLevelManager.Instance.StartCoroutine(
					modifiers[RandomChooseModifiersIndices[choosenIndex]].Invoke(
						modifiers,
						metaInfo,
						dontSpawnPrefab,
						onSpawnedActions));

			yield return GameplayLevelManager.Instance.StartCoroutine(
					InvokeNextModifier(
							 modifiers,
							 metaInfo,
							 dontSpawnPrefab,
							 onSpawnedActions));
		}

		/// <summary>
		/// Contents are consumed two at a time: even entries are chances and odd entries are
		/// modifier text. With an odd count, the last chance has no partner, and contents[i] throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		protected void ProcessChanceContents(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 List<string> contents,
			 ref int currentIndex,
			 bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap)
		{
			Chances = new List<float>();
			RandomChooseModifiersIndices = new List<int>();
			for (int i = 0; i < contents.Count; ++i)
			{
				var chanceReader = new StringReader(contents[i]);
				Chances.Add(ParseNextFloat(chanceReader));

				// Moves to the modifier half of the pair; the loop's ++i then steps to the next
				// chance.
				i++;

				var nextModifierReader = new StringReader(contents[i]);
				var nextModifier = ParseNextModifierSymbol(modifiers, nextModifierReader, ref currentIndex, ignoreSpawnSpace, prefabMap);

				if (nextModifier != null)
				{
					// Records the current index as the slot the modifier is added at, then
					// advances it.
					RandomChooseModifiersIndices.Add(currentIndex);

					modifiers.Add(nextModifier);
					currentIndex++;
				}
			}
		}
	}
}
