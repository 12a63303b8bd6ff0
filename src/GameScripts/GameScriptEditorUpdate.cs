/*
 * An empty component marked to run in the editor outside play mode.
 */
using UnityEngine;

namespace Assets.Scripts.GameScripts 
{
    [ExecuteInEditMode]
    public sealed class GameScriptEditorUpdate : MonoBehaviour
    {

    }
}
