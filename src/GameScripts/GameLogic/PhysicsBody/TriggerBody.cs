/*
 * Adds nothing to PhysicsBody2D and serves as the base type for trigger bodies.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Constants.LayerConstants;
using UnityEngine;
using Assets.Scripts.Attributes;

namespace Assets.Scripts.GameScripts.GameLogic.PhysicsBody
{
    public class TriggerBody : PhysicsBody2D
    {
    }
}
