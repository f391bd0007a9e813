using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a tip on the loading screen.
/// </summary>
public class TipsManager : MonoBehaviour
{
	public Text tipText;
	public List<string> tips;

	public void ShowTip ()
	{
		tipText.text = tips[Random.Range(0, tips.Count)];
	}
}
