/*
 * Plays smoke at one of three landing points under this object, chosen by index. The third landing
 * also spawns a fixed group of donated soldiers at the origin and orders them all to move to (25,
 * 25). Index values other than 1 to 3 do nothing.
 */
using UnityEngine;
using System;

public class VanguardAnim : MonoBehaviour
{
    public void PlayLandingEffect(int index)
    {
        // One smoke prefab serves every landing, and each copy is destroyed after five seconds.
        const string path = "Effect/n004_stayingSmoke.prefab";

        switch (index)
        {
            // Indexes 1, 2 and 3 use the child transforms n004, n005 and n006.
            case 1:
                {
                    GameObject effect1 = (GameObject)AssetManager.GetAsset(path);
                    GameObject effect2 = AssetManager.Clone(effect1, transform.Find("n004").position, Quaternion.identity);
                    Destroy(effect2, 5f);
                    break;
                }
            case 2:
                {
                    GameObject effect1 = (GameObject)AssetManager.GetAsset(path);
                    GameObject effect2 = AssetManager.Clone(effect1, transform.Find("n005").position, Quaternion.identity);
                    Destroy(effect2, 5f);
                    break;
                }
            case 3:
                {
                    GameObject effect1 = (GameObject)AssetManager.GetAsset(path);
                    GameObject effect2 = AssetManager.Clone(effect1, transform.Find("n006").position, Quaternion.identity);
                    Destroy(effect2, 5f);
                    break;
                }
        }

        // Index 3 spawns 16 soldiers in total: 5 of s001 at level 3, 3 of s002 at level 2, 3 of
        // s003 at level 2, and 5 of s004 at level 2. Each gets the hp looked up for its type and
        // level.
        if (index == 3)
        {
            const int num = 5;
            string disId = UtilString.GetIdFromTypeLevel("s001", 3);
            int hp = ArmyNatureInfo.GetSoldierHp(disId);
            for (int i = 0; i < num; i++)
            {
                // The integer Random.Range excludes its upper bound, so names run from Dummy_0 to
                // Dummy_9999.
                Soldier soldier = SoldierUtil.NewDonateSoldier(string.Format("Dummy_{0}", UnityEngine.Random.Range(0, 10000)), "s001", 3, hp, new Vector2(0f, 0f), 0);
                soldier.GiveMoveOrder(new Vector2(25f, 25f), false);
            }

            // disId and hp are reused, reloaded for each soldier type and level before its loop.
            disId = UtilString.GetIdFromTypeLevel("s002", 2);
            hp = ArmyNatureInfo.GetSoldierHp(disId);
            for (int i = 0; i < num - 2; i++)
            {
                Soldier soldier = SoldierUtil.NewDonateSoldier(string.Format("Dummy_{0}", UnityEngine.Random.Range(0, 10000)), "s002", 2, hp, new Vector2(0f, 0f), 0);
                soldier.GiveMoveOrder(new Vector2(25f, 25f), false);
            }

            disId = UtilString.GetIdFromTypeLevel("s003", 2);
            hp = ArmyNatureInfo.GetSoldierHp(disId);
            for (int i = 0; i < num - 2; i++)
            {
                Soldier soldier = SoldierUtil.NewDonateSoldier(string.Format("Dummy_{0}", UnityEngine.Random.Range(0, 10000)), "s003", 2, hp, new Vector2(0f, 0f), 0);
                soldier.GiveMoveOrder(new Vector2(25f, 25f), false);
            }

            disId = UtilString.GetIdFromTypeLevel("s004", 2);
            hp = ArmyNatureInfo.GetSoldierHp(disId);
            for (int i = 0; i < num; i++)
            {
                Soldier soldier = SoldierUtil.NewDonateSoldier(string.Format("Dummy_{0}", UnityEngine.Random.Range(0, 10000)), "s004", 2, hp, new Vector2(0f, 0f), 0);
                soldier.GiveMoveOrder(new Vector2(25f, 25f), false);
            }
        }
    }
}
