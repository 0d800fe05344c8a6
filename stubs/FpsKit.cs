// Stand-in for the FPS kit's player classes (DamageManager, GunHanddle, Gun, GunMecanim, MouseLock):
// only the members that the scripts read and write. Nothing moves, shoots or takes damage.
using UnityEngine;

public class DamageManager : MonoBehaviour {
	public int hp = 100;
}

public class GunHanddle : MonoBehaviour {
	public Gun CurrentGun;
}

public class Gun : MonoBehaviour {
	public int Clip;
	public int ClipSize;
}

public class GunMecanim : Gun {

	public static GunMecanim instence;
	public bool Zooming;

	void Awake () {
		instence = this;
	}
}

public static class MouseLock {
	public static bool MouseLocked;
}
