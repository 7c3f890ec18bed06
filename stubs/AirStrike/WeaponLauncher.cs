// Stand-in for the weapon kit's WeaponLauncher: a muzzle that spawns a projectile prefab along its forward direction.
using UnityEngine;

public class WeaponLauncher : MonoBehaviour
{
    // Projectile prefab (carries MoverBullet or MoverMissile, Damage and a trigger collider).
    public GameObject Missile;
    // Name given to each projectile, which the targets check (e.g. "Playermuzzle"); empty keeps the copy's name.
    public string ProjectileName = "";
    // Least time between two shots, seconds.
    public float FireRate = 0.1f;
    // Shots before a reload; 0 means no magazine (never reloads).
    public int AmmoMax = 0;
    // Seconds to refill an empty magazine.
    public float ReloadTime = 3f;
    // Message sent up the launcher's parents after each shot (e.g. "AddBullet", the owner's gun
    // heat); empty sends none.
    public string ShotMessage = "";

    int mAmmo = -1;
    float mNextFire;
    float mEmptySince;

    // Shots left (AmmoMax when there is no magazine).
    public int Ammo
    {
        get
        {
            CheckReload();
            return mAmmo;
        }
    }

    // 1 while loaded, else the share of the reload time passed (0..1).
    public float ReloadRate()
    {
        CheckReload();
        if (AmmoMax <= 0 || mAmmo > 0) return 1f;
        return ReloadTime > 0f ? Mathf.Clamp((Time.time - mEmptySince) / ReloadTime, 0f, 1f) : 1f;
    }

    // Fires one projectile if the launcher is ready; returns it, or null.
    public GameObject Shoot()
    {
        CheckReload();
        if (Missile == null || Time.time < mNextFire) return null;
        if (AmmoMax > 0 && mAmmo <= 0) return null;

        GameObject shot = (GameObject)Instantiate(Missile, transform.position, transform.rotation);
        if (!string.IsNullOrEmpty(ProjectileName)) shot.name = ProjectileName;
        shot.SetActive(true);
        mNextFire = Time.time + FireRate;
        if (AmmoMax > 0)
        {
            mAmmo--;
            if (mAmmo == 0) mEmptySince = Time.time;
        }
        if (!string.IsNullOrEmpty(ShotMessage))
            for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(ShotMessage);
        return shot;
    }

    void CheckReload()
    {
        if (mAmmo < 0) mAmmo = AmmoMax;
        if (AmmoMax > 0 && mAmmo <= 0 && Time.time - mEmptySince >= ReloadTime) mAmmo = AmmoMax;
    }
}
