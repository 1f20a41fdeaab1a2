// Stand-in for the A* Pathfinding Project's DynamicGridObstacle: a plain marker component.
using UnityEngine;

public class DynamicGridObstacle : MonoBehaviour
{
}
