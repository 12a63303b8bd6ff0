/*
 * Leaf modifier in a text-defined spawn chain. It reads an object type character and a size from
 * its single content block, and at run time it spawns the matching prefab and advances the
 * horizontal spawn cursor. The prefab factory is looked up in GameplayLevelManager's
 * LevelObjectTextInfoMap by type and by the size's string form, so that key must match the map's
 * keys exactly. After a spawn it runs the onSpawned actions, counts down the coin counter for
 * coin-spawnable platforms, and then hands control to the next modifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.GameScripts.GameLogic.Utility;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers
{
	/// <summary>
	/// A container for prefab that cannot be modified further.
	/// </summary>
	public class BaseFactory : LevelObjectTextSpawnModifier
	{
		public bool IgnoreSpawnSpace = false;

		public char ObjectType;
		public string ObjectSizeKey;

		public float ObjectSize;

		public PrefabFactory PrefabFactory
		{
			get { return GameplayLevelManager.Instance.LevelObjectTextInfoMap[ObjectType][ObjectSizeKey].PrefabFactory; }
		}

		public override void Init(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 StringReader reader,
			 ref int currentIndex,
			  bool ignoreSpawnSpace,
			 Dictionary<char, Dictionary<string, LevelObjectTextInfo>> prefabMap)
		{
			// The content block is read from the reader before the next-modifier symbol, so both
			// come from the same reader in that order.
			var containedReader = new StringReader(ParseSingleContentSymbol(reader));

			ObjectType = ParseNextObjectType(containedReader);
			ObjectSize = ParseNextFloat(containedReader);
			// The key is the float's culture-dependent ToString, so 0.5 gives "0.5" and 1.0 gives
			// "1".
			ObjectSizeKey = ObjectSize.ToString();

			IgnoreSpawnSpace = ignoreSpawnSpace;
			var nextModifier = ParseNextModifierSymbol(modifiers, reader, ref currentIndex, ignoreSpawnSpace, prefabMap);
			ProcessParsedNextModifier(modifiers, nextModifier, ref currentIndex);
		}

		public override IEnumerator Invoke(
			 List<LevelObjectTextSpawnModifier> modifiers,
			 GameplayLevelManager.LevelObjectSpawningThread.TextSpawnMetaInfo metaInfo,
			 bool dontSpawnPrefab,
			 List<Action<GameObject>> onSpawnedActions)
		{
			// ObjectSize is a fraction of the standard screen width unit; for example, 0.25 gives
			// a quarter of it before conversion to current units.
			var spawnPosX = ScaleConstant.StandardUnitToCurrentUnit(ObjectSize * ScaleConstant.StandardScreenWidthUnit);
			// Keeps the tallest object seen, and the height uses the current screen height unit
			// with no conversion.
			metaInfo.TotalHeight = Mathf.Max(metaInfo.TotalHeight, ObjectSize * ScaleConstant.CurrentScreenHeightUnit);

			if (!dontSpawnPrefab)
			{
				// Paces spawns with a 0.2 second delay, but only while a level is in progress.
				if (GameplayLevelManager.Instance.LevelInProcess)
				{
					yield return new WaitForSeconds(0.2f);
				}

				// X is the cursor plus half the width, so an object of width w spans from the
				// cursor to cursor + w.
				var go = PrefabFactory.SpawnPrefab(
						 new Vector3(
							  metaInfo.NextSpawnPosX + spawnPosX / 2,
							  metaInfo.NextSpawnPosY,
							  metaInfo.NextSpawnPosZ));

				//Avoiding z - fighting.
				var platform = go.GetComponent<Platform>();
				// Z decreases by 0.1 for each spawned object, whether or not it has a Platform.
				metaInfo.NextSpawnPosZ -= 0.1f;

				// Coin counting happens only when an action list is passed, so calls without
				// actions never consume the coin counter.
				if (onSpawnedActions != null)
				{
					onSpawnedActions.ForEach(a => a(go));

					if (platform != null && platform.CoinSpawnable)
					{
						GameplayLevelManager.Instance.NextCoinSpawnCount--;
						// The coin spawns only on the decrement that reaches exactly zero, and the
						// counter is not reset here.
						if (GameplayLevelManager.Instance.NextCoinSpawnCount == 0)
						{
							// X is random within a quarter of the platform's rendered width on
							// either side of its position; for example, a width of 4 gives x ± 1.
							// Y is one rendered height above the platform's position.
							GameplayLevelManager.Instance.CoinFactory.SpawnPrefab(
									 //Random x constrain keeps coin from getting too close to work with multitouch.
										  new Vector3(
												UnityEngine.Random.Range(go.transform.position.x - platform.GetComponent<Renderer>().bounds.size.x * 0.25f, go.transform.position.x + platform.GetComponent<Renderer>().bounds.size.x * 0.25f),
												go.transform.position.y + platform.GetComponent<Renderer>().bounds.size.y));
						}
					}
				}
			}

			// A suppressed spawn still advances the cursor, leaving an empty gap of the object's
			// width. When the width is ignored, the object is placed but the cursor stays put, so
			// the next object starts at the same x.
			if (!IgnoreSpawnSpace)
			{
				metaInfo.NextSpawnPosX += spawnPosX;
			}

			// The chained modifier runs only after this one finishes, as a coroutine on
			// GameplayLevelManager.
			yield return GameplayLevelManager.Instance.StartCoroutine(InvokeNextModifier(modifiers, metaInfo, dontSpawnPrefab, onSpawnedActions));
		}
	}
}
