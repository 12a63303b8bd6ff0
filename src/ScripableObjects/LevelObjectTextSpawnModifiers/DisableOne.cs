/*
 * Modifier that runs all of its content modifiers in order but tells one randomly chosen content
 * not to spawn, then continues the chain. Init parses the contents through ProcessContents, which
 * records their positions in ContentIndices. The suppressed content still runs, so a factory among
 * the contents still moves the spawn cursor and spacing is kept.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Managers;
using System.Collections.Generic;
using System;
using System.IO;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;

namespace Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers
{
	public class DisableOne : LevelObjectTextSpawnModifier
	{
		public List<int> ContentIndices;

		public override void Init(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 StringReader reader,
			 ref int currentIndex,
			 bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap)
		{
			ContentIndices = new List<int>();

			var contents = ParseMultipleContentSymbol(reader);

			var nextModifier = ParseNextModifierSymbol(modifiers, reader, ref currentIndex, ignoreSpawnSpace, prefabMap);
			ProcessParsedNextModifier(modifiers, nextModifier, ref currentIndex);
			ProcessContents(modifiers, contents, ContentIndices, ref currentIndex, ignoreSpawnSpace, prefabMap);
		}

		public override IEnumerator Invoke(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 GameplayLevelManager.LevelObjectSpawningThread.TextSpawnMetaInfo metaInfo,
			 bool dontSpawnPrefab,
			  List<Action<GameObject>> onSpawnedActions)
		{
			// The int overload of Random.Range excludes the upper bound, so the pick is 0 to Count
			// - 1; with no contents, the loop does not run.
			var disableOneIndex = UnityEngine.Random.Range(0, ContentIndices.Count);

			// The contents get true or false regardless of this modifier's own dontSpawnPrefab, so
			// a suppressed DisableOne still spawns all but one of them.
			for (int i = 0; i < ContentIndices.Count; ++i)
			{
				if (i == disableOneIndex)
				{
					yield return GameplayLevelManager.Instance.StartCoroutine(
							modifiers[ContentIndices[i]].Invoke(
								modifiers,
								metaInfo,
								true,
								onSpawnedActions));
				}
				else
				{
					yield return GameplayLevelManager.Instance.StartCoroutine(
							modifiers[ContentIndices[i]].Invoke(
								modifiers,
								metaInfo,
								false,
								onSpawnedActions));
				}
			}

			// The caller's dontSpawnPrefab is forwarded only along the chain.
			yield return GameplayLevelManager.Instance.StartCoroutine(
					InvokeNextModifier(
							 modifiers,
							 metaInfo,
							 dontSpawnPrefab,
							 onSpawnedActions));
		}
	}
}
