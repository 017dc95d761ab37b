using UnityEngine;

/// <summary>
/// Scene marker that MinionSpawnCheckpointDisappearBehaviour walks to.
/// </summary>
public class Checkpoint : MonoBehaviour
{
}
