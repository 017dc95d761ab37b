/*
 * Pairs an enemy prefab with its relative weight for random spawning.
 */
using UnityEngine;

[System.Serializable]
public class RandomSpawnerEntry
{
  public GameObject _enemy;
  public float _percentage;
}
