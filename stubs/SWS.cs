// Stand-in for Simple Waypoint System (SWS), a store asset that can't be had here: splineMove moves
// its own transform along its waypoints at its speed, round and round.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Vector3[] waypoints;
        public float speed = 1;

        private int nextWaypoint;
        private bool moving;

        /// <summary>
        /// Starts again from the first waypoint.
        /// </summary>
        public void StartMove()
        {
            transform.position = waypoints[0];
            nextWaypoint = 1 % waypoints.Length;
            moving = true;
        }

        public void Pause()
        {
            moving = false;
        }

        public void Resume()
        {
            moving = true;
        }

        private void Update()
        {
            if (!moving)
            {
                return;
            }

            Vector3 toNext = waypoints[nextWaypoint] - transform.position;
            float step = speed * Time.deltaTime;
            if (toNext.magnitude <= step)
            {
                transform.position = waypoints[nextWaypoint];
                nextWaypoint = (nextWaypoint + 1) % waypoints.Length;
            }
            else
            {
                transform.position += toNext.normalized * step;
            }
        }
    }
}
