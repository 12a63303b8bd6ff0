/*
 * Two method attributes, each storing one event value (a GameEvent or a GameScriptEvent) set once
 * in the constructor. AllowMultiple lets one method carry several tags of either kind.
 */
using System;
using Assets.Scripts.Constants;

namespace Assets.Scripts.Attributes
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class GameEventAttribute : Attribute
    {
        public GameEventAttribute(GameEvent gameEvent)
        {
            Event = gameEvent;
        }

        public GameEvent Event { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class GameScriptEventAttribute : Attribute
    {
        public GameScriptEventAttribute(GameScriptEvent gameScriptEvent)
        {
            Event = gameScriptEvent;
        }

        public GameScriptEvent Event { get; private set; }
    }
}
