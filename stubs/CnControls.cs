// Stand-in for the joystick asset's on-screen stick, which can't be had here: the stick's position
// is kept, and the component is switched off and on.
using UnityEngine;

namespace CnControls
{
	public class SimpleJoystick : MonoBehaviour
	{
		public Vector2 stick;

		// Back to the centre, and off.
		public void ResetJoystick ()
		{
			stick = new Vector2(0, 0);
			enabled = false;
		}

		public void ActivateJoystick ()
		{
			enabled = true;
		}
	}
}
