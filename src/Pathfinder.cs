using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Finds waypoint paths by relaxing distances from the source, then walking back from the target.
/// Waypoints are read once in Start.
/// </summary>
public class Pathfinder : MonoBehaviour 
{
    private Vector3[] wayPoints;
    private Transform target;
    private Transform source;
    
    /// <summary>
    /// Per-waypoint best distance from the source. Zero means unreached, and the array is reset
    /// after every FindPath call.
    /// </summary>
    private int[] distances;
    
	void Start () 
    {
        GameObject[] tempTransforms = GameObject.FindGameObjectsWithTag("WayPoint");
        wayPoints = new Vector3[tempTransforms.Length];
        distances = new int[tempTransforms.Length];
            
        // A short index caps the waypoint count at 32767.
        for(short i = 0; i < tempTransforms.Length; i++)
        {
            wayPoints[i] = tempTransforms[i].transform.position;
        }                         
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	}
    
    public Vector3[] FindPath(Transform target, Transform source)
    {
        // Ignores layers 8 and 9 so units on those layers never block sight lines.
        int mask = ~((1 << 8) | (1 << 9));
        
        // layer 0 is visible for us + plant helpers
        // don't try to walk through them
        
        List<PathNode> first = new List<PathNode>();   // first - source
        List<PathNode> second = new List<PathNode>();   // second - target
        
        // The source starts at distance 0, though it is not itself a waypoint entry in distances.
        first.Add(new PathNode(source.position, 0));

        // find all possible waypoints in source-target direction
        do
        {
            // Each pass expands only the nodes improved in the previous pass. The loop ends when a
            // pass improves nothing.
            second.Clear();             // clear of temp list
            
            for (int i = 0; i < first.Count; i++)
            {
                // find all waypoint in source possible way
                for(int j = 0; j < wayPoints.Length; j++)
                {
                    // if way to waypoint is open
                    if(!Physics.Linecast(first[i].WayPoint, wayPoints[j], mask))
                    {
                        // find distance to waypoint
                        int tempDist = first[i].Distance + Mathf.CeilToInt(Vector3.Distance(first[i].WayPoint, wayPoints[j]));
                        
                        
                        // 0 - no way for this waypoint, add waypoint 
                        // if distance from source to waypoint is shorter
                        if (distances[j] == 0 || distances[j] > tempDist)
                        {
                            // Distances are rounded up to ints per hop. Hops of 2.1 and 3.2 sum to
                            // 7, not 5.3.
                            second.Add(new PathNode(wayPoints[j], tempDist));
                            distances[j] = tempDist;
                        }
                    }
                }
            }   // now we have some waypoint and can retrieve paths in this directions
                // or there is no more paths and we reach the end
            
            first.Clear();              
            // The next frontier holds only nodes that got shorter, so with finite waypoints the
            // loop terminates.
            first.AddRange(second);
            
        } while (first.Count > 0);  // if there less than 1 node, second is cleared
        
        // now we have 
        // 1st - all distances to waypoints from source            
        // 2nd - path entries which are contains distances and waypoints
        
        // start find path to target
        bool pathFinded = false;            // service bool for cycle
        bool cancelSearching = false;       // cancel searching, if path don't fond
        // In the first pass this is the best source-to-target total through one waypoint; later it
        // is the distance left to beat.
        int shortestPath = int.MaxValue;    // the distance of shortest path
        bool firstPass = true;              // first pass picks the waypoint with
                                            // the shortest total way through target
        List<Vector3> newPath = new List<Vector3>();
        
        // The path is built from the target backwards and reversed at the end.
        newPath.Add(target.position);
        
        // find backward path from target to source
        do
        {
            bool found = false;
            
            for (int i = 0; i < wayPoints.Length; i++)
            {
                // in case if target (after the first pass, the last point) is directly source-visible
                if(!Physics.Linecast(newPath[firstPass ? 0 : newPath.Count-1], source.position, mask))
                {
                    pathFinded = true;  // stop all searching - it's over
                    break;
                }
                    
                if(firstPass)
                {
                    // distance to source plus distance from target to waypoint
                    int tempShortestPath = distances[i] + (int)Vector3.Distance(newPath[0], wayPoints[i]);
                    
                    // waypoint is reached from source, visible from target and gives shorter way
                    if (!Physics.Linecast(newPath[0], wayPoints[i], mask) && distances[i] > 0 && tempShortestPath < shortestPath)
                    {
                        // found shortest path to target
                        if (found)
                            newPath[1] = wayPoints[i];
                        else
                        {
                            // or in case if current point is a first find in cycle
                            newPath.Add(wayPoints[i]);
                        }
                        
                        // The first pass keeps only the single best first hop, overwriting
                        // newPath[1] when a better one appears.
                        shortestPath = tempShortestPath;
                        found = true;
                    }
                    
                    // if path cycle ended
                    if(i == wayPoints.Length - 1)
                    {
                        // The pass ends on the last index whether or not anything was found. found
                        // still decides whether searching continues.
                        firstPass = false;      // stop and don't find new path
                        break;
                    }
                }
                
                else if (!Physics.Linecast(newPath[newPath.Count - 1], wayPoints[i], mask) && 
                         shortestPath > distances[i] && distances[i] > 0)
                {
                    // If the point before the last can also see the new waypoint, the last point
                    // is dropped to shortcut the path.
                    if (newPath.Count < 2)
                    {}
                    else if (!Physics.Linecast(newPath[newPath.Count - 2], 
                                                    wayPoints[i], 
                                                    mask))
                            newPath.RemoveAt(newPath.Count - 1);
                    newPath.Add(wayPoints[i]);
                    found = true;
                    // Each accepted waypoint must have a strictly smaller source distance, so the
                    // backward walk cannot loop.
                    shortestPath = distances[i];
                }
            }
            
            // No progress in a pass ends the search. A path is returned only if the source became
            // visible.
            if(!found)
                cancelSearching = true;
            
        } while (!cancelSearching);
        
        // Reversed so the array runs from near the source toward the target.
        newPath.Reverse();

        // reset distance array
        distances = new int[wayPoints.Length];
        
        if (pathFinded)
        {
            return newPath.ToArray();
        }
        
        // Null means no path was found; callers must handle it.
        return null;
    }
}

/// <summary>
/// A waypoint position with its accumulated integer distance from the source.
/// </summary>
public class PathNode
{       
    public Vector3 WayPoint;
    public int Distance;
    
    public PathNode()
    {
        WayPoint = Vector3.zero;
        Distance = 0;
    }
    
    public PathNode(Vector3 newPoint, int newDist)
    {
        WayPoint = newPoint;
        Distance = newDist;
    }
}
