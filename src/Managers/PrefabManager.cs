/*
 * Keeps a serialized list of prefab records on a ScriptableObject that is reached through a lazily
 * created static instance. Each record stores a name, flags, tree index fields and a Resources
 * load path, and loads its prefab by that path when asked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Managers
{
	[Serializable]
	[AddComponentMenu("Manager/PrefabManager")]
	/// <summary>
	/// A Scriptable object containing prefab object
	/// </summary>
	public class PrefabManager : ScriptableObject
	{
		[Serializable]
		public class PrefabMetaInfo
		{
			public bool IsPrefab = false;
			public string Name;
			
			public int ChildCount;
			public int IndexOfFirstChild;
			public int IndexOfNextSubling;
			public int IndexOfParent;

			public string PrefabLoadPath;

			/// <summary>
			/// Returns null when Resources.Load finds nothing at the path or the loaded asset is
			/// not a GameObject.
			/// </summary>
			public GameObject LoadPrefab()
			{
				return Resources.Load(PrefabLoadPath) as GameObject;
			}
		}

		public static PrefabManager _instance;

		public static PrefabManager Instance
		{
			get
			{
				// The instance is created in memory on first access, and every access, first or
				// not, calls UpdateManager, which here only logs a warning.
				if (_instance == null)
				{
					_instance = CreateInstance<PrefabManager>();
				}

				_instance.UpdateManager();
				return _instance;
			}
		}

		public void UpdateManager()
		{
			Debug.LogWarning("PrefabManager Update is only functional in Editor");
		}

		public List<PrefabMetaInfo> PrefabInfo;

		[SerializeField]
		[HideInInspector]
		private int _currentPrefabMetaInfoIndex;
	}
}
