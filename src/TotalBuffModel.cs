/*
 * Works out the bonus that galaxy tech, weapons and VIP status add to a soldier's or building's
 * stats. Most methods return only the increase over sourceValue, not the final stat, so the caller
 * adds the result to the base value itself. GetUpResDown_Building is the exception and returns the
 * reduced cost. Each weapon bonus is the value returned by WeaponModel.AddWeaponBuffValue minus
 * sourceValue.
 */
using UnityEngine;
using Sword;

public class TotalBuffModel : Singleton<TotalBuffModel>
{

    public TotalBuffModel()
    {
    }

    public float GetAttackRange_Soldier(string type, int level, float sourceValue)
    {
        var finalValue = 0f;

        // If AddWeaponBuffValue turns a base range of 5 into 6, this returns 1.
        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.AttackRance, sourceValue) - sourceValue);

        return finalValue;
    }
    public float GetAttackSpeed_Soldier(string type, int level, float sourceValue)
    {
        var finalValue = 0f;
        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.AttackSpeed, sourceValue) - sourceValue);
        return finalValue;
    }


    public float GetAttack_Soldier(string type, int level, float sourceValue)
    {
        var id = UtilString.GetIdFromTypeLevel(type, level);
        var finalValue = 0f;

        // Adds a proportional galaxy bonus picked by the soldier's build type, then the weapon
        // increment. With sourceValue 100, a rate of 0.5 and a weapon result of 115, the bonus is
        // 50 + 15 = 65.
        finalValue = finalValue + (sourceValue * Singleton<GalaxyModel>.Instance.GetAttackRate(SoldierBuildInfo.GetBuildType(type)));
        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.Attack, sourceValue) - sourceValue);

        return finalValue;
    }

    public float GetDefend_Soldier(string type, int level, float sourceValue)
    {
        var finalValue = 0f;

        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.Defense, sourceValue) - sourceValue);

        return finalValue;
    }

    public float GetHp_Soldier(string type, int level, float sourceValue)
    {
        var id = UtilString.GetIdFromTypeLevel(type, level);
        var finalValue = 0f;
        // Follows the attack bonus, but uses the galaxy HP rate and the Life weapon bonus.
        finalValue = finalValue + (sourceValue * Singleton<GalaxyModel>.Instance.GetHpRate(SoldierBuildInfo.GetBuildType(type)));
        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.Life, sourceValue) - sourceValue);
        return finalValue;
    }

    public float GetMoveSpeed_Soldier(string type, int level, float sourceValue)
    {
        var finalValue = 0f;
        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.MoveSpeed, sourceValue) - sourceValue);
        return finalValue;
    }

    public float GetAOE_Soldier(string type, int level, float sourceValue)
    {
        var finalValue = 0f;
        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.AOEAttack, sourceValue) - sourceValue);
        return finalValue;
    }

    public float GetHp_Building(string type, int level, float sourceValue)
    {
        var finalValue = 0f;

        // Only these six building types receive the TowerHP bonus scaled by sourceValue. Every
        // type still gets the Life weapon increment.
        if (type == "b1009"
            || type == "b1016"
            || type == "b1017"
            || type == "b1018"
            || type == "b1019"
            || type == "b1021")
        {
            finalValue += Singleton<GalaxyModel>.Instance.TowerHP * sourceValue;
        }
        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.Life, sourceValue) - sourceValue);
        return finalValue;
    }

    /// <summary>
    /// This and the capacity and production-rate getters that follow return the galaxy value
    /// unchanged; type and level do not affect the result.
    /// </summary>
    public float GetMineralCapacity_Building(string type, int level)
    {
        var finalValue = 0f;
        finalValue += Singleton<GalaxyModel>.Instance.MineralExCapacity;
        return finalValue;
    }

    public float GetGasCapacity_Building(string type, int level)
    {
        var finalValue = 0f;
        finalValue += Singleton<GalaxyModel>.Instance.GasExCapacity;
        return finalValue;
    }

    public float GetDarkMatterCapacity_Building(string type, int level)
    {
        var finalValue = 0f;
        finalValue += Singleton<GalaxyModel>.Instance.DarkMatterExCapacity;
        return finalValue;
    }

    public float GetMineralProducityRate_Building(string type, int level)
    {
        var finalValue = 0f;
        finalValue += Singleton<GalaxyModel>.Instance.MineralRate;
        return finalValue;
    }

    public float GetGasProducityRate_Building(string type, int level)
    {
        var finalValue = 0f;
        finalValue += Singleton<GalaxyModel>.Instance.GasRate;
        return finalValue;
    }

    public float GetDarkMatterProducityRate_Building(string type, int level)
    {
        // Dark matter production has no bonus source here, so this is always 0.
        return 0;
    }

    public float GetAttackRange_Building(string type, int level, float sourceValue)
    {
        var finalValue = 0f;

        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.AttackRance, sourceValue) - sourceValue);
        return finalValue;
    }

    public float GetAttack_Building(string type, int level, float sourceValue)
    {
        //科技加成
        var finalValue = 0f;
        // Tower attack is a flat amount added regardless of sourceValue, unlike the proportional
        // HP bonus.
        finalValue += Singleton<GalaxyModel>.Instance.TowerAttck;

        finalValue = finalValue + (Singleton<WeaponModel>.Instance.AddWeaponBuffValue(type, WeaponDataStructure.FuncType.Attack, sourceValue) - sourceValue);
        return finalValue;
    }

    public float GetUpResDown_Building(int res, string type, int level)
    {
        // Scales the resource cost down by the BuildingUpResDown fraction and truncates. With a
        // fraction of 0.25, 1000 gives 750, and 999 gives 749 because 749.25 is cut toward zero.
        res = (int)(res * (1 - Singleton<GalaxyModel>.Instance.BuildingUpResDown));
        return res;
    }

    public float GetUpCD_Building(string type, int level)
    {
        var finalValue = 0f;
        // Returns the galaxy's BuildingUpCD amount as the bonus, whatever the type and level.
        finalValue += Singleton<GalaxyModel>.Instance.BuildingUpCD;
        return finalValue;
    }
    
    public float GetFinalFreeBuildMins_Building(string type, int level)
    {
        var finalValue = 0f;
        // Free-build minutes come from VipModel rather than GalaxyModel.
        finalValue += Singleton<VipModel>.Instance.FinalFreeBuildMins;
        return finalValue;
    }
}
