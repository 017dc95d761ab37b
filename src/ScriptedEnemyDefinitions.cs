/*
 * Holds the enemy prefab list that scripted and test spawners index into.
 */
using UnityEngine;

public class ScriptedEnemyDefinitions : MonoBehaviour {

  public GameObject[] _enemies;
}
