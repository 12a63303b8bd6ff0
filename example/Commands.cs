/*
 * Reads the start's commands, one a line: frames, tap, touch, call, event, show, focus and quit.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace Example
{
    public class Commands
    {
        static readonly Assembly[] Assemblies = { typeof(GameManager).Assembly, typeof(Object).Assembly };

        /// <summary>Runs one command line; false after quit.</summary>
        public bool Run(string line)
        {
            // Splitting on null separators splits on any whitespace, and RemoveEmptyEntries drops
            // the gaps between repeated spaces. So "tap  10   20" gives three words, and a blank
            // or all-space line gives none.
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // A line with no words runs nothing but still returns true, so the reading loop keeps
            // going.
            if (words.Length == 0)
                return true;
            // Input errors are caught below and printed, so one bad line never ends the run. A
            // missing word surfaces as IndexOutOfRangeException (for example "tap 5" has no
            // words[2]), a bad number as FormatException or OverflowException, and an unknown enum
            // name as ArgumentException.
            try
            {
                switch (words[0])
                {
                    case "frames":
                        EngineLoop.Frames(int.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    // A tap is a press and a release at the same point with finger 0. Each Touch
                    // call runs one frame, so a tap spends two frames: Began, then Ended.
                    case "tap":
                        Touch(TouchPhase.Began, words[1], words[2], "0");
                        Touch(TouchPhase.Ended, words[1], words[2], "0");
                        break;
                    case "touch":
                        // The phase name is case-insensitive and the finger id is optional,
                        // defaulting to 0. For example, "touch moved 100 200 1" moves finger 1.
                        Touch(Parse<TouchPhase>(words[1]), words[2], words[3], words.Length > 4 ? words[4] : "0");
                        break;
                    case "call":
                        Call(words[1], words.Skip(2).ToArray());
                        break;
                    case "event":
                        RaiseEvent(Parse<GameEvent>(words[1]), words.Skip(2).Select(ParseLoose).ToArray());
                        break;
                    case "show":
                        Show(words[1]);
                        break;
                    case "focus":
                        // Only the exact word "on" gives focus; any other word, such as "off",
                        // takes it away.
                        EngineLoop.Focus(words[1] == "on");
                        break;
                    case "quit":
                        // This is the one path that returns false, which tells the caller to stop
                        // reading lines.
                        EngineLoop.Quit();
                        return false;
                    default:
                        EngineLoop.Print("Unknown command: " + words[0]);
                        break;
                }
            }
            catch (TargetInvocationException e)
            {
                // Code reached by reflection (call and event) throws wrapped in
                // TargetInvocationException. Printing InnerException shows the game's own
                // exception rather than the wrapper.
                EngineLoop.Print("Error in " + line + ": " + e.InnerException);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is OverflowException)
            {
                // The filter catches only input errors; any other exception type passes up to the
                // caller.
                EngineLoop.Print("Bad command: " + line + " (" + e.Message + ")");
            }
            return true;
        }

        static void Touch(TouchPhase phase, string x, string y, string id)
        {
            // Coordinates are parsed with the invariant culture, so "12.5" reads the same on any
            // system locale.
            EngineLoop.QueueTouch(new Touch
            {
                phase = phase,
                position = new Vector2(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture)),
                fingerId = int.Parse(id, CultureInfo.InvariantCulture)
            });
            // Each touch gets one frame of its own right after it is queued, so the two touches of
            // a tap are a frame apart.
            EngineLoop.Frames(1);
        }

        static void Call(string target, string[] args)
        {
            // The last dot splits the type from the method name. With no dot, Substring(0, -1)
            // throws ArgumentOutOfRangeException, an ArgumentException, so the line is reported as
            // a bad command.
            int dot = target.LastIndexOf('.');
            // Live prints its own message when no such component exists, so here the call just
            // returns.
            var component = Live(target.Substring(0, dot));
            if (component == null)
                return;
            string name = target.Substring(dot + 1);
            // The first public instance method with this name, inherited ones included, wins if
            // the argument count fits. The count must cover every required parameter and not
            // exceed all parameters. With one argument, M(int a, int b = 2) fits but M(int a, int
            // b) does not.
            var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == name && args.Length <= m.GetParameters().Length
                    && args.Length >= m.GetParameters().Count(p => !p.IsOptional));
            if (method == null)
            {
                EngineLoop.Print("No method " + target + " taking " + args.Length + " arguments");
                return;
            }
            var parameters = method.GetParameters();
            // Missing trailing arguments take the parameter's declared default. M(int a, int b =
            // 2) called with "5" is invoked with {5, 2}.
            var values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            var result = method.Invoke(component, values);
            if (method.ReturnType != typeof(void))
                EngineLoop.Print(target + " = " + Format(result));
        }

        static void RaiseEvent(GameEvent gameEvent, object[] args)
        {
            // The event is sent from the first GameScript found, whichever that is, so raising one
            // needs at least one live GameScript.
            var sender = Object.FindObjectsOfType<GameScript>().FirstOrDefault();
            if (sender == null)
            {
                EngineLoop.Print("No live GameScript to raise " + gameEvent);
                return;
            }
            // The arguments go over as a single object[], which is the second parameter of
            // TriggerGameEvent.
            typeof(GameScript).GetMethod("TriggerGameEvent", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(sender, new object[] { gameEvent, args });
        }

        static void Show(string typeName)
        {
            var component = Live(typeName);
            if (component == null)
                return;
            EngineLoop.Print(typeName + ".position = " + component.transform.position);
            foreach (var member in component.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                // Members declared in the engine assembly are skipped, unless the shown type is
                // itself an engine type and declares them. So "show Camera" lists Camera's own
                // members but not Component's, while a game script lists only its game-side
                // members.
                if (member.DeclaringType.Assembly == typeof(Object).Assembly && !(component.GetType().Assembly == typeof(Object).Assembly && member.DeclaringType == component.GetType()))
                    continue;
                object value;
                // Fields are always read. Properties are read only if they have a getter and no
                // index parameters, since an indexer needs arguments; methods and events are
                // skipped.
                if (member is FieldInfo field)
                    value = field.GetValue(component);
                else if (member is PropertyInfo property && property.CanRead && property.GetIndexParameters().Length == 0)
                    value = property.GetValue(component);
                else
                    continue;
                EngineLoop.Print(typeName + "." + member.Name + " = " + Format(value));
            }
        }

        static Component Live(string typeName)
        {
            // The name is matched without its namespace and must be a Component type. The game
            // assembly is searched before the engine's, and the first instance of the type or of a
            // subclass is returned.
            var type = Assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
            var component = type == null ? null : Object.FindObjectsOfType<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
            if (component == null)
                EngineLoop.Print("No live " + typeName);
            return component;
        }

        static object Convert(string text, Type type)
        {
            // Enum names are matched case-insensitively. Other types go through ChangeType with
            // the invariant culture, so "1.5" becomes a float.
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(bool))
                return bool.Parse(text);
            if (type == typeof(string))
                return text;
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>An event argument read by its look: a number, true/false, an enum member of the game's, else the text.</summary>
        static object ParseLoose(string text)
        {
            // The order decides the type: "3" is an int, "3.5" a float, "True" a bool. Next comes
            // a game enum member, then plain text.
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                return i;
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                return f;
            if (bool.TryParse(text, out bool b))
                return b;
            // This enum match is case-sensitive, unlike Parse. When several enums share a member
            // name, the first enum type in the assembly's type order wins.
            var enumType = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.IsEnum && Enum.GetNames(t).Contains(text));
            return enumType != null ? Enum.Parse(enumType, text) : text;
        }

        static T Parse<T>(string text) where T : struct
        {
            // Unknown names throw ArgumentException, which Run reports as a bad command.
            return (T)Enum.Parse(typeof(T), text, true);
        }

        static string Format(object value)
        {
            // A destroyed UnityEngine.Object equals null through its overloaded == even though the
            // reference is set. This check comes before the name branch so such an object prints
            // "null".
            if (value == null || (value is Object o && o == null))
                return "null";
            if (value is Object unityObject)
                return unityObject.name;
            // Collections are formatted recursively, so a list of 1 and 2 prints "[1, 2]". Strings
            // are excluded because they are also IEnumerable of chars.
            if (value is IEnumerable list && !(value is string))
                return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
