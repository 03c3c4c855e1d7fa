// Stand-in for the Simple Waypoint System asset (SWS) and HOTween's PathType: a splineMove walks its PathManager's
// waypoints in straight lines at its speed, facing where it goes.
using UnityEngine;

namespace Holoville.HOTween
{
    public enum PathType { Curved }
}

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public enum OrientToPathType { to3D }

        public PathManager pathContainer;
        public Holoville.HOTween.PathType pathType;
        public OrientToPathType orientToPath;
        public bool onStart, moveToPath;
        public float speed = 5f;
        /// <summary>The last waypoint reached.</summary>
        public int currentPoint;
        int next = -1;

        void Start()
        {
            if (!onStart) return;
            // Without moveToPath it starts on waypoint 0 instead of walking there.
            if (!moveToPath) transform.position = pathContainer.waypoints[0].position;
            next = 0;
        }

        void Update()
        {
            if (next < 0) return;
            var target = pathContainer.waypoints[next].position;
            transform.LookAt(target);
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, target) > 0) return;
            currentPoint = next;
            next = next + 1 < pathContainer.waypoints.Length ? next + 1 : -1;
        }

        public void Stop() => next = -1;
    }
}
