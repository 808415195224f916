using UnityEngine;

/// <summary>
/// A sliceable block; its mass is its Rigidbody2D's.
/// </summary>
public class Block : MonoBehaviour
{
    public BlockType type;
}
