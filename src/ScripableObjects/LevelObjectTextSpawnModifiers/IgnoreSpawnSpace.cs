/*
 * Modifier that wraps one inner modifier parsed with ignoreSpawnSpace forced to true, then
 * continues the chain. Init handles the chained next modifier from the outer reader before it
 * parses the content. It stores the content's index in the shared list, or -1 when parsing yields
 * nothing.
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
	public class IgnoreSpawnSpace : LevelObjectTextSpawnModifier
	{
		public int ContentIndex;

		public override void Init(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 StringReader reader,
			 ref int currentIndex,
			 bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap)
		{
			var containedReader = new StringReader(ParseSingleContentSymbol(reader));

			var nextModifier = ParseNextModifierSymbol(modifiers, reader, ref currentIndex, ignoreSpawnSpace, prefabMap);
			ProcessParsedNextModifier(modifiers, nextModifier, ref currentIndex);

			// Passing true here, instead of the inherited flag, gives a BaseFactory parsed at this
			// point IgnoreSpawnSpace, so it places its object without advancing NextSpawnPosX.
			var modifier = ParseNextModifierSymbol(modifiers, containedReader, ref currentIndex, true, prefabMap);

			if (modifier != null)
			{
				ContentIndex = currentIndex;
				modifiers.Add(modifier);
				currentIndex++;
			}
			else
			{
				ContentIndex = -1;
			}
		}

		public override IEnumerator Invoke(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 GameplayLevelManager.LevelObjectSpawningThread.TextSpawnMetaInfo metaInfo,
			 bool dontSpawnPrefab,
			 List<Action<GameObject>> onSpawnedActions)
		{
			// A value of -1 marks an empty content; the inner call is skipped, but the chain still
			// continues.
			if (ContentIndex != -1 && modifiers[ContentIndex] != null)
			{
				yield return GameplayLevelManager.Instance.StartCoroutine(
							modifiers[ContentIndex].Invoke(
								  modifiers,
								  metaInfo,
								  dontSpawnPrefab,
								  onSpawnedActions));
			}

			yield return GameplayLevelManager.Instance.StartCoroutine(
					  InvokeNextModifier(
								modifiers,
								metaInfo,
								dontSpawnPrefab,
								onSpawnedActions)
					  );
		}
	}
}
