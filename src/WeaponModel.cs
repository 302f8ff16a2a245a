/*
 * Applies armed-weapon buffs to a value: every armed weapon in every UseType tab whose targets
 * include type and whose FuncType matches adjusts the running value.
 */
using System;
using System.Collections.Generic;

using WeaponDataStructure;

public class WeaponModel : Sword.Singleton<WeaponModel>
{
    public float AddWeaponBuffValue(string type, FuncType funcType, float sourceValue)
    {
        float finalValue = sourceValue;

        WeaponUserData weaponUserData = WeaponSystem.GetWeaponUserData();
        foreach (UseType useType in Enum.GetValues(typeof(UseType)))
        {
            Dictionary<string, Weapon> weapons = weaponUserData.GetArmedWeapons(useType);
            
            foreach(KeyValuePair<string, Weapon> pair in weapons)
            {
                Weapon weapon = pair.Value;
                List<string> targets = WeaponConfig.GetWeaponFuncTargets(weapon.id);
                FuncType funcTypeValue = WeaponConfig.GetWeaponFuncType(weapon.id);

                if (targets.Contains(type) && funcTypeValue == funcType)
                {
                    int formula = WeaponConfig.GetWeaponBuffFormula(weapon.id);
                    // Formula 1 adds a percentage of the running value, so percentages compound:
                    // two 10% weapons turn 100 into 110, then 121. Formula 2 adds a fixed amount;
                    // other formulas change nothing. Mixed buffs depend on order: from 100, +10
                    // then 10% gives 121, the reverse gives 120.
                    if (formula == 1)
                    {
                        finalValue += finalValue * WeaponConfig.GetWeaponPercentValue(weapon.id) * 0.01f;
                    }
                    if (formula == 2)
                    {
                        finalValue += WeaponConfig.GetWeaponFixedValue(weapon.id);
                    }
                }
            }
        }
        return finalValue;
    }
}
