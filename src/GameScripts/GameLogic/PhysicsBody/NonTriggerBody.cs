/*
 * Adds nothing to PhysicsBody2D and only gives non-trigger bodies their own base type.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Constants.LayerConstants;
using Assets.Scripts.Utility;
using UnityEngine;
using Assets.Scripts.Attributes;

namespace Assets.Scripts.GameScripts.GameLogic.PhysicsBody
{
    public class NonTriggerBody : PhysicsBody2D
    {
    }
}
