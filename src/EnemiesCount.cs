using UnityEngine;

/// <summary>
/// How many enemies are left in the level.
/// </summary>
public class EnemiesCount : MonoBehaviour
{
	public static int currentEnemiesCount;

	void Start ()
	{
		currentEnemiesCount = GameObject.FindGameObjectsWithTag("Enemy").Length;
	}
}
