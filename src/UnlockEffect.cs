/*
 * Shows either a lock overlay or a one-time unlock effect for a module. On enable, it asks
 * OpenModuleConfig whether the module is open, and shows the lock if it is not. If the module is
 * open, it checks a per-user list of module names in LocalData, separated by colons. A module not
 * yet in that list is added, and its effect plays for 1.5 seconds, so each module's effect plays
 * once per user.
 */
using LitJson;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class UnlockEffect : MonoBehaviour
{
    public enum UnlockModule
    {
        None,
        VELDEBEXRoleEffectView,
        StoreMainView,
        BuildingMergeView,
        CookingView,
        RolesStoryView,
        BookView,
        mapView,
        MemoryLotteryView,
        MultyBossView,
        BoudoirView,
    }

    public GameObject lockObj;
    public GameObject effectObj;

    [Space]
    public UnlockModule moduleName;

    void OnEnable()
    {
        // None hides both objects and skips the open check and the stored list.
        if (moduleName == UnlockModule.None)
        {
            lockObj.SetActiveEx(false);
            effectObj.SetActiveEx(false);
            return;
        }

        if (OpenModuleConfig.CheckOpenState(moduleName.ToString()))
        {
            var str = LocalData.GetString(LocalDataType.ModuleUnlockEffect, PlayerModel.I.user_id, string.Empty);
            string[] userIds = str.Split(':');
            // Matches the exact enum name against each stored entry, so a stored
            // "BookView:mapView:" already counts BookView and mapView as shown.
            if (Array.Exists(userIds, ((s) => s == moduleName.ToString())))
            {
                lockObj.SetActiveEx(false);
                effectObj.SetActiveEx(false);
                return;
            }
            
            // The name is saved before the effect starts, so the effect counts as shown even if
            // the object is disabled during it.
            str += moduleName.ToString() + ":";
            LocalData.SetString(LocalDataType.ModuleUnlockEffect, PlayerModel.I.user_id, str);
            
            StartCoroutine(PlayEffect());
        }
        else
        {
            lockObj.SetActiveEx(true);
            effectObj.SetActiveEx(false);
        }
    }

    IEnumerator PlayEffect()
    {
        lockObj.SetActiveEx(false);
        effectObj.SetActiveEx(true);

        yield return new WaitForSeconds(1.5f);
        
        effectObj.SetActiveEx(false);
    }
}
