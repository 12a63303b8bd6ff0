/*
 * String constants for prefab locations: the file extension, a path under Assets/Resources, and a
 * folder prefix ending in a slash.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace Assets.Scripts.Constants
{
    public class PrefabConstants : MonoBehaviour
    {
        public const string PrefabExtension = ".prefab";
        public const string StartingPrefabPath = "Assets/Resources/Prefabs";
        public const string StartingPrefabDirectoryName = "Prefabs/";
    }
}
