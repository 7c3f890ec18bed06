// Stand-in for the weapon kit's WeaponController (with the project's additions): fires the plane's launchers.
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    // 0: gun (LaunchWeapon), 1: missile (LaunchWeapon2, GetCurrentPaoNum, PaoCoolingRate),
    // 2: torpedo/bomb (LaunchWeapon3). A missing or empty slot does nothing.
    public WeaponLauncher[] WeaponLists = new WeaponLauncher[0];

    // Torpedo prefab (carries paodan): LaunchWeapon3 runs one on the surface instead of dropping
    // slot 2's bomb while the surface (tagged Scene) is within TorpedoHeight below slot 2.
    public GameObject Torpedo;
    public float TorpedoHeight = 60f;
    public int TorpedoDamage = 350;

    public void LaunchWeapon() { Launch(0); }

    public void LaunchWeapon2() { Launch(1); }

    public void LaunchWeapon3()
    {
        WeaponLauncher w = Get(2);
        RaycastHit hit;
        if (w == null || Torpedo == null || !Physics.Raycast(w.transform.position, Vector3.down, out hit, TorpedoHeight)
            || hit.collider.tag != "Scene")
        {
            Launch(2);
            return;
        }
        GameObject t = (GameObject)Instantiate(Torpedo, hit.point + Vector3.up, Quaternion.Euler(0, w.transform.eulerAngles.y, 0));
        t.name = "playerpaodan";
        paodan p = t.GetComponent<paodan>();
        p.SetTorpedo(true);
        p.SetDamge(TorpedoDamage);
        t.SetActive(true);
    }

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
