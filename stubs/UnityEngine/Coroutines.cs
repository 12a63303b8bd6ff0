/* Stand-in for UnityEngine's coroutines and yield instructions (WaitForSeconds on scaled time, WaitForEndOfFrame,
   WaitForFixedUpdate, AsyncOperation, ResourceRequest, Coroutine, nested IEnumerator) and WWW (a real HTTP GET). */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal StandIn.Wait wait;
        internal long mark;
        internal double until;
        internal object on;
        internal List<Coroutine> waiters;

        internal Coroutine()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int doneFrame = int.MaxValue;

        public bool isDone => Time.frameCount >= doneFrame;

        /// <summary>
        /// Progress here is only 0 or 1. Unity's AsyncOperation can also report values in between
        /// while it loads.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset => loaded;
    }

    public class WWW
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly Task<HttpResponseMessage> _request;
        private string _text;
        private string _error;

        public WWW(string url)
        {
            _request = Client.GetAsync(url);
        }

        public bool isDone => _request.IsCompleted;

        public string text
        {
            get
            {
                Finish();
                return _text;
            }
        }

        public string error
        {
            get
            {
                Finish();
                return _error;
            }
        }

        internal void Finish()
        {
            if (_text != null || _error != null)
            {
                return;
            }
            try
            {
                HttpResponseMessage response = _request.GetAwaiter().GetResult();
                _text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                _error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                _text = "";
                _error = e.GetBaseException().Message;
            }
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }
}

namespace UnityEngine.StandIn
{
    internal enum Wait
    {
        Frame,
        Seconds,
        EndOfFrame,
        Fixed,
        Async,
        Web,
        Routine
    }

    /* Runs coroutines: the first step at once, later steps in the frame phase their yield asks for. */
    internal static class Scheduler
    {
        private static List<Coroutine> _active = new List<Coroutine>();
        internal static long endMark;
        internal static long fixedMark;

        internal static void Reset()
        {
            _active = new List<Coroutine>();
            endMark = fixedMark = 0;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                EngineLoop.Print("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            _active.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null)
            {
                co.done = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in _active)
            {
                if (co.owner == (object)owner)
                {
                    co.done = true;
                }
            }
        }

        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                EngineLoop.Print("Exception in coroutine of " + co.owner.GetType().Name + ": " + e);
                more = false;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                co.done = true;
                if (co.waiters != null)
                {
                    foreach (Coroutine waiter in co.waiters)
                    {
                        if (!waiter.done)
                        {
                            Step(waiter);
                        }
                    }
                }
                return;
            }
            object yielded = co.routine.Current;
            co.on = yielded;
            co.mark = Time.frameCount;
            switch (yielded)
            {
                case WaitForSeconds w:
                    co.wait = Wait.Seconds;
                    co.until = Time.now + w.seconds - 1e-5;
                    break;
                case WaitForEndOfFrame _:
                    co.wait = Wait.EndOfFrame;
                    co.mark = endMark;
                    break;
                case WaitForFixedUpdate _:
                    co.wait = Wait.Fixed;
                    co.mark = fixedMark;
                    break;
                case AsyncOperation _:
                    co.wait = Wait.Async;
                    break;
                case WWW _:
                    co.wait = Wait.Web;
                    break;
                case IEnumerator nested:
                    WaitFor(co, Start(co.owner, nested));
                    break;
                case Coroutine other:
                    WaitFor(co, other);
                    break;
                default:
                    co.wait = Wait.Frame;
                    break;
            }
        }

        private static void WaitFor(Coroutine co, Coroutine other)
        {
            if (other == null || other.done)
            {
                co.wait = Wait.Frame;
                return;
            }
            co.wait = Wait.Routine;
            if (other.waiters == null)
            {
                other.waiters = new List<Coroutine>();
            }
            other.waiters.Add(co);
        }

        /* Resumes the routines whose wait is over in this phase; each routine at most once per phase. */
        internal static void Resume(Wait phase)
        {
            if (phase == Wait.EndOfFrame)
            {
                endMark++;
            }
            else if (phase == Wait.Fixed)
            {
                fixedMark++;
            }
            int count = _active.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = _active[i];
                if (!co.done && Ready(co, phase))
                {
                    Step(co);
                }
            }
        }

        private static bool Ready(Coroutine co, Wait phase)
        {
            switch (co.wait)
            {
                case Wait.EndOfFrame:
                    return phase == Wait.EndOfFrame && co.mark < endMark;
                case Wait.Fixed:
                    return phase == Wait.Fixed && co.mark < fixedMark;
                case Wait.Routine:
                    return false;
            }
            if (phase != Wait.Frame || co.mark >= Time.frameCount)
            {
                return false;
            }
            switch (co.wait)
            {
                case Wait.Seconds:
                    return Time.now >= co.until;
                case Wait.Async:
                    return ((AsyncOperation)co.on).isDone;
                case Wait.Web:
                    ((WWW)co.on).Finish();
                    return true;
            }
            return true;
        }

        internal static void Sweep() => _active.RemoveAll(co => co.done);
    }
}
