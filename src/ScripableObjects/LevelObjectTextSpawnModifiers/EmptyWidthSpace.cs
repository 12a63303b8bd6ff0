/*
 * Modifier that leaves a horizontal gap. Init reads one float from its content block, and Invoke
 * moves the spawn cursor right by that fraction of the standard screen width unit, converted to
 * current units, before continuing the chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers
{
	public class EmptyWidthSpace : LevelObjectTextSpawnModifier
	{
		public float AmountPercentage;

		public override void Init(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 StringReader reader,
			 ref int currentIndex,
			 bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap)
		{
			var containedReader = new StringReader(ParseSingleContentSymbol(reader));

			AmountPercentage = ParseNextFloat(containedReader);

			var nextModifier = ParseNextModifierSymbol(modifiers, reader, ref currentIndex, ignoreSpawnSpace, prefabMap);
			ProcessParsedNextModifier(modifiers, nextModifier, ref currentIndex);
		}

		public override IEnumerator Invoke(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 GameplayLevelManager.LevelObjectSpawningThread.TextSpawnMetaInfo metaInfo,
			 bool dontSpawnPrefab,
			 List<Action<GameObject>> onSpawnedActions)
		{
			// The shift applies even when dontSpawnPrefab is true, and no IgnoreSpawnSpace flag is
			// checked. For example, 0.1 always shifts by a tenth of the standard width unit, and a
			// negative value moves the cursor back.
			metaInfo.NextSpawnPosX += ScaleConstant.StandardUnitToCurrentUnit(AmountPercentage * ScaleConstant.StandardScreenWidthUnit);

			yield return GameplayLevelManager.Instance.StartCoroutine(
						InvokeNextModifier(
								 modifiers,
								 metaInfo,
								 dontSpawnPrefab,
								 onSpawnedActions));
		}
	}
}
