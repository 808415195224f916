using UnityEngine;

/// <summary>
/// A star that counts toward a mode 1 goal when it falls into the collector.
/// </summary>
public class Star : MonoBehaviour
{
}
