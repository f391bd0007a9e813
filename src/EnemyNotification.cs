using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemies that this one alerts when it sees the player.
/// </summary>
public class EnemyNotification : MonoBehaviour
{
	public List<GameObject> enemyFriends;
}
