/*
 * Finds a route through waypoints between this object and the player. Start records the positions
 * of the objects tagged WayPoint. Each Update first spreads outward from this object and stores,
 * for each waypoint it can reach, the shortest whole-metre distance, moving only along clear lines
 * of sight. It then builds a chain backward from the player through waypoints that are ever closer
 * to this object, until a point can see this object directly. The chain is reversed and the
 * distance table is reset for the next frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class testpath : MonoBehaviour
{
    private Transform target;
    private Transform myTransform;

    private Vector3[] wayPoints;
    /// <summary>
    /// Best reach distance from this object to each waypoint; 0 means not reached.
    /// </summary>
    private int[] distances;

    void Start()
    {
        myTransform = transform;

        GameObject[] waypointsGO = GameObject.FindGameObjectsWithTag("WayPoint");
        wayPoints = new Vector3[waypointsGO.Length];
        distances = new int[waypointsGO.Length];

        for (short i = 0; i < waypointsGO.Length; i++)
        {
            wayPoints[i] = waypointsGO[i].transform.position;
        }
    }

    void Update()
    {
        // The frame is skipped until an object tagged Player exists.
        if (!target)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player)
                target = player.transform;
            return;
        }

        // Layers 8, 9 and 11 do not block line of sight.
        int layerMask = ~(1 << 11 | 1 << 9 | 1 << 8);
        //For first pass
        List<PathNode> difference = new List<PathNode>();
        List<PathNode> addList = new List<PathNode>();
        difference.Add(new PathNode(myTransform.position, 0));

        // Each round expands only the nodes that improved in the last round, and the loop ends
        // when a round improves nothing.
        do
        {
            addList.Clear();
            for (int i = 0; i < difference.Count; i++)
            {
                for (int j = 0; j < wayPoints.Length; j++)
                {
                    RaycastHit hit;
                    if (!Physics.Linecast(difference[i].WayPoint, wayPoints[j], out hit, layerMask))
                    {
                        // Each leg is truncated to whole metres: a node at 7 with a waypoint 3.6 m
                        // away gives 7 + 3 = 10.
                        int newDist = difference[i].Distance + (int)Vector3.Distance(difference[i].WayPoint, wayPoints[j]);
                        // That distance is stored if the waypoint is unreached or was above 10.
                        if (distances[j] == 0 || distances[j] > newDist)
                        {
                            addList.Add(new PathNode(wayPoints[j], newDist));
                            distances[j] = newDist;
                        }
                    }
                }
            }
            difference.Clear();
            difference.AddRange(addList);
        }
        while (difference.Count > 0);


        //Find shortest path
        bool hasPath = false;
        bool exitFlag = false;
        int shortestPath = int.MaxValue;
        bool calculatedFirstPath = true;

        List<Vector3> path = new List<Vector3>();
        // The chain is built backward, starting at the player.
        path.Add(target.position);

        do
        {
            bool hasPoint = false;
            for (int j = 0; j < wayPoints.Length; j++)
            {
                // The search ends as soon as the last point (in the first pass, the player) has a
                // clear line to this object.
                if (!Physics.Linecast(path[calculatedFirstPath ? 0 : path.Count - 1], myTransform.position, layerMask))
                {
                    hasPath = true;
                    break;
                }
                else
                {
                    if (calculatedFirstPath)
                    {
                        // The first point is the reached waypoint visible from the player with the
                        // lowest reach distance plus straight leg.
                        int newDist = distances[j] + (int)Vector3.Distance(path[0], wayPoints[j]);
                        if (!Physics.Linecast(path[0], wayPoints[j], layerMask) && distances[j] > 0 && newDist < shortestPath)
                        {
                            // In the first pass only one point is kept, and any better candidate
                            // overwrites it.
                            if (hasPoint)
                            {
                                path[1] = wayPoints[j];
                            }
                            else
                            {
                                path.Add(wayPoints[j]);
                            }
                            shortestPath = newDist;
                            hasPoint = true;
                        }
                        // The first pass ends after one full scan of the waypoints.
                        if (j == wayPoints.Length - 1)
                        {
                            calculatedFirstPath = false;
                        }
                    }
                    else
                    {
                        // Later points must be visible from the chain's end and have a smaller
                        // reach distance than the current best, so each added point is closer to
                        // this object.
                        if (!Physics.Linecast(path[path.Count - 1], wayPoints[j], layerMask) && shortestPath > distances[j] && distances[j] > 0)
                        {
                            // If the point before the last can also see the new waypoint, the last
                            // point is dropped as a shortcut.
                            if (path.Count >= 2 && !Physics.Linecast(path[path.Count - 2], wayPoints[j], layerMask))
                            {
                                path.RemoveAt(path.Count - 1);
                            }

                            path.Add(wayPoints[j]);
                            hasPoint = true;
                            // From here on shortestPath holds the plain reach distance and no
                            // longer includes the first leg.
                            shortestPath = distances[j];
                        }
                    }
                }
            }


            // A full scan that adds nothing means the chain cannot get closer, so the search
            // stops.
            if (!hasPoint)
            {
                exitFlag = true;
            }
        }
        while (!exitFlag && !hasPath);

        // After reversing, the chain starts next to this object and ends at the player.
        path.Reverse();

        // Fresh zeros mark every waypoint as unreached for the next frame's search.
        distances = new int[wayPoints.Length];
    }
}
