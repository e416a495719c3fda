// Stand-in for UnityEngine's navigation types: an agent walks straight toward its destination at its speed on the frame loop.
namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
        public Vector3[] corners = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;
        public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, height = 2f;
        public int avoidancePriority = 50, walkableMask = -1;

        public Vector3 destination { get { return hasPath ? target : transform.position; } set { SetDestination(value); } }
        public bool SetDestination(Vector3 target) { this.target = target; hasPath = true; return true; }
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public void Stop() { hasPath = false; }
        public void Move(Vector3 offset) { transform.position += offset; }
        /// <summary>
        /// This always gives a straight two-corner path and true, unlike Unity, which plans the
        /// path over the NavMesh and can fail.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        void Update()
        {
            if (!hasPath) return;
            Vector3 to = target - transform.position;
            if (to.magnitude <= stoppingDistance) return;
            if (new Vector3(to.x, 0, to.z) != Vector3.zero) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public float height = 2f, radius = 0.5f;
    }
}
