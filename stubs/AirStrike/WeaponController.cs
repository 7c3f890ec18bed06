// Stand-in for the weapon kit's WeaponController (with the project's additions): fires the plane's launchers.
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    // 0: gun (LaunchWeapon), 1: missile (LaunchWeapon2, GetCurrentPaoNum, PaoCoolingRate),
    // 2: torpedo (LaunchWeapon3). A missing or empty slot does nothing.
    public WeaponLauncher[] WeaponLists = new WeaponLauncher[0];

    public void LaunchWeapon() { Launch(0); }

    public void LaunchWeapon2() { Launch(1); }

    public void LaunchWeapon3() { Launch(2); }

    // Missiles ready to fire.
    public int GetCurrentPaoNum()
    {
        WeaponLauncher w = Get(1);
        return w != null ? w.Ammo : 0;
    }

    // 1 while a missile is loaded, else the share of the reload time passed.
    public float PaoCoolingRate()
    {
        WeaponLauncher w = Get(1);
        return w != null ? w.ReloadRate() : 1f;
    }

    void Launch(int index)
    {
        WeaponLauncher w = Get(index);
        if (w != null) w.Shoot();
    }

    WeaponLauncher Get(int index)
    {
        if (WeaponLists == null || index >= WeaponLists.Length) return null;
        WeaponLauncher w = WeaponLists[index];
        return w != null ? w : null;
    }
}
