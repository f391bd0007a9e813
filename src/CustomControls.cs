using UnityEngine;

/// <summary>
/// The player: alive or dead, health and arrows, and the animations and effects of a respawn or a
/// won level.
/// </summary>
public class CustomControls : MonoBehaviour
{
	public static bool isPlayerDead;
	public float maxHealth = 100;
	public float health = 100;
	public int arrows;
	public int rewardArrows;
	public GameObject respawnEffect;

	public void Respawn ()
	{
		health = maxHealth;
		isPlayerDead = false;
		transform.tag = "Player";
	}

	public void GrantArrows ()
	{
		arrows += rewardArrows;
	}

	public void Victory ()
	{
		GetComponent<Animator>().SetTrigger("Victory");
	}

	public void ApplyRoot ()
	{
		GetComponent<Animator>().applyRootMotion = true;
	}

	public void RespawnFX ()
	{
		respawnEffect.SetActive(true);
	}

	/// <summary>
	/// True while the player has not been hurt in this level.
	/// </summary>
	public bool PlayerHealthStatus ()
	{
		return health >= maxHealth;
	}
}
