using UnityEngine;

/// <summary>
/// Marks the object that holds the level's reward rules; LevelCompletion looks it up.
/// </summary>
public class RewardCriteria : MonoBehaviour
{
}
