using UnityEngine;

/// <summary>
/// An enemy's attack state and health bar, driven by its FieldOfView.
/// </summary>
public class EnemyController : MonoBehaviour
{
	public FieldOfView FOV_Component;
	public GameObject healthCanvas;
	[HideInInspector]public bool meleeAttackActivated;
	[HideInInspector]public bool islastPosActivated;
	public bool isAttacking;

	public void AlertEnemy ()
	{
		isAttacking = true;
		healthCanvas.SetActive(true);
	}

	public void DeActivateHealthCanvas ()
	{
		healthCanvas.SetActive(false);
	}

	public void stopPlayerControls ()
	{
		isAttacking = false;
	}
}
