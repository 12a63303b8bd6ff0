/*
 * Marks a serialized field the inspector shows but does not let a designer edit.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
