/*
 * Object pool for one prefab. PreLoadPool fills the list with inactive copies. SpawnPrefab reuses
 * the last pooled copy, or instantiates a new one when the list is empty. DespawnPrefab,
 * optionally after a pause-aware delay, deactivates the object and returns it to the list, or
 * destroys it when the list is already over PoolAmount. Every copy is passed to CachePrefabFactory
 * with this factory, and destroyed ones to UncacheGameObject.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Managers;
using Assets.Scripts.Utility;

namespace Assets.Scripts.GameScripts.GameLogic.Utility
{
	[System.Serializable]
	public class PrefabFactory : GameLogic
	{
		/// <summary>
		/// Passed to Resources.Load by ReloadPrefab, so it is a path under a Resources folder
		/// without the file extension.
		/// </summary>
		[HideInInspector]
		public string PrefabLoadPath;                                   // for serialization in inspector

		public GameObject PrefabGameObject;
		public List<GameObject> PrefabPool;
		public int PoolAmount = 1;
        
		public bool HasObjectFromPoolToSpawn
		{
			get	{ return PrefabPool.Count > 0; }
		}

		// ------------ Base Method Region ------------

		protected override void Initialize()
		{
			if (PrefabPool == null)
			{
				PrefabPool = new List<GameObject>();
			}
		}

		public void PreLoadPool()
		{
			// Starts a fresh list and adds PoolAmount inactive copies.
			PrefabPool = new List<GameObject>();

			for (int i = 0; i < PoolAmount; i++)
			{
				var prefab = Instantiate(PrefabGameObject);
				prefab.SetActive(false);
				prefab.CachePrefabFactory(this);
				PrefabPool.Add(prefab);
			}
		}
		protected override void Deinitialize()
		{
		}

		public GameObject ReloadPrefab()
		{
			// Becomes null if nothing is found at the path or the asset is not a GameObject.
			PrefabGameObject = Resources.Load(PrefabLoadPath) as GameObject;
			return PrefabGameObject;
		}

		public GameObject SpawnPrefab(System.Action<GameObject> onPrefabSpawned = null)
		{
			return SpawnPrefabHelper(Vector3.zero, onPrefabSpawned);
		}

		public GameObject SpawnPrefab(Vector3 position, System.Action<GameObject> onPrefabSpawned = null)
		{
			return SpawnPrefabHelper(position, onPrefabSpawned);
		}

		private GameObject SpawnPrefabHelper(Vector3 position, System.Action<GameObject> onPrefabSpawned = null)
		{
			if (PrefabGameObject == null)
			{
				// With no prefab set, callers get null and the callback is not run.
				return null;
			}

			GameObject prefab;

			if (PrefabPool.Count > 0)
			{
				// Takes from the end so removal does not shift the list. Reused objects keep their
				// previous rotation, unlike new ones.
				prefab = PrefabPool.LastOrDefault();
				PrefabPool.RemoveAt(PrefabPool.Count - 1);
				prefab.transform.position = position;
				prefab.SetActive(true);
			}
			else
			{
				prefab = Instantiate(PrefabGameObject, position, Quaternion.identity);
				prefab.CachePrefabFactory(this);
			}

			onPrefabSpawned?.Invoke(prefab);
			return prefab;
		}

		public void DespawnPrefab(GameObject prefab, float delay = 0)
		{
			if (delay > 0)
			{
				StartCoroutine(DespawnPrefabDelayed(prefab, delay));
			}
			else
			{
				DespawnPrefabHelper(prefab);
			}
		}

		private IEnumerator DespawnPrefabDelayed(GameObject prefab, float delayTime)
		{
			float timer = 0f;
			// The timer advances only while the game is not paused. A 2-second delay with 1 second
			// of pause takes about 3 seconds.
			while (timer < delayTime)
			{
				yield return new WaitForSeconds(Time.deltaTime);

				if (!GameManager.GameIsPaused)
				{
					timer += Time.deltaTime;
				}
            }

			DespawnPrefabHelper(prefab);
		}

		private void DespawnPrefabHelper(GameObject prefab)
		{
			// With PoolAmount 1, the first two returns are pooled and the third is destroyed, so
			// the list holds at most PoolAmount + 1 objects.
			if (PrefabPool.Count > PoolAmount)
			{
				prefab.UncacheGameObject();

				Destroy(prefab);
			}
			else
			{
				prefab.SetActive(false);
				PrefabPool.Add(prefab);
			}

		}
	}
}
