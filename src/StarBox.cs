using UnityEngine;

/// <summary>
/// A box that counts toward a mode 3 goal when it falls into the collector.
/// </summary>
public class StarBox : MonoBehaviour
{
}
