// Stand-in for More Effective Coroutines (MEC), a store asset that can't be had here: a working
// runner of IEnumerator<float> coroutines, which the engine stand-in steps once a frame.
using System.Collections.Generic;
using System.Linq;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal int id;
    }

    public static class Timing
    {
        /// <summary>
        /// Yielded to wait one frame.
        /// </summary>
        public const float WaitForOneFrame = float.NegativeInfinity;

        private static readonly List<(int id, IEnumerator<float> body)> running = new List<(int, IEnumerator<float>)>();
        private static int lastId;

        /// <summary>
        /// Runs the coroutine to its first yield now, then one step a frame until it ends or is killed.
        /// </summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            (int, IEnumerator<float>) routine = (++lastId, coroutine);
            running.Add(routine);
            Advance(routine);
            return new CoroutineHandle { id = lastId };
        }

        /// <summary>
        /// Stops the coroutine; one that kills itself goes on to its next yield or its end.
        /// </summary>
        public static void KillCoroutines(CoroutineHandle handle)
        {
            running.RemoveAll(routine => routine.id == handle.id);
        }

        internal static void Step()
        {
            foreach ((int, IEnumerator<float>) routine in running.ToList())
            {
                if (running.Contains(routine))
                {
                    Advance(routine);
                }
            }
        }

        internal static void Reset()
        {
            running.Clear();
        }

        private static void Advance((int id, IEnumerator<float> body) routine)
        {
            if (!routine.body.MoveNext())
            {
                running.Remove(routine);
            }
        }
    }
}
