/*
 * Spawns outer-city soldiers and keeps them in two static tables: soldierTable, keyed by server
 * unique id, and _dicType2Soldiers, keyed by soldier type. A soldier enters the type table only
 * when it is spawned with isCheckMaxCount. While the controller is enabled, InvokeSoldierMove runs
 * every 5 seconds and sends each idle soldier in the type table to a random point around a rally
 * building of its type. ClearAllSoldiers destroys every soldier in soldierTable and nulls the type
 * table, which SpawnSoldier creates again on its next call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 部隊生成コントロール
/// 従って移動（NavManager与えられたランダムで目的地に行く）
/// </summary>
namespace Sword
{
    public class ProduceSoldierCtrl : SingletonMonoBehaviour<ProduceSoldierCtrl>
    {
        public static Dictionary<string, Soldier> soldierTable = new Dictionary<string, Soldier>(); //soldierUniqId = soldier
        //同じタイプの部隊を　タイプ = 部隊リストで持つ
        public static Dictionary<string, List<Soldier>> _dicType2Soldiers = new Dictionary<string, List<Soldier>>();
        /// <summary>
        /// Upper limit on soldiers per type, applied only when SpawnSoldier is called with
        /// isCheckMaxCount.
        /// </summary>
        private const int MAX_DISPLAY_COUT = 6;
        private const int RANGE = 6;    //同タイプの部隊が起こした流れを修正するための設定

        private void OnEnable()
        {
            this.CancelInvoke();
            this.InvokeRepeating( "InvokeSoldierMove", 0f, 5f );
        }

        private void OnDisable()
        {
            this.CancelInvoke();
        }

        private static int updateCount = 0;

        public static bool IsInitSoldiers()
        {
            // True while updateCount is 0 or 1; Clear sets it back to 0.
            return updateCount <= 1;
        }

        /// <summary>
        /// シーン移動・終了する前に部隊達をすべて削除
        /// </summary>
        public static void Clear()
        {
            ClearAllSoldiers();
            updateCount = 0;
        }

        /// <summary>
        /// 指定したタイプの建物をランダムでゲット
        /// </summary>
        /// <param name="soldierType"></param>
        /// <returns></returns>
        public static BuildingBase GetRandomSpawnBuilding( string soldierType )
        {
            string buildType = SoldierBuildInfo.GetBuildType( soldierType );
            List<BuildingBase> buildings = CityBuildingCtrl.GetBuildingsByType( buildType );

            BuildingBase building = UtilCollections.RandomChoice( buildings );

            return building;
        }

        /// <summary>
        /// 部隊タイプに対応する最大レベルの部隊のidを返却
        /// </summary>
        /// <param name="soldierType"></param>
        /// <returns></returns>
        private static string GetSoldierIdByType( string soldierType )
        {
            int maxLevelOfType = Singleton<UserData>.Instance.GetSoldierLevel( soldierType );

            // A level of zero or below becomes 1, so a type the player has never upgraded still
            // maps to a level-1 id.
            if( maxLevelOfType <= 0 )//最大レベルが0なら1に置き換える
                maxLevelOfType = 1;

            string id = UtilString.GetIdFromTypeLevel( soldierType, maxLevelOfType );
            return id;
        }

        /// <summary>
        /// 指定IDの部隊を生成 , isCheckMaxCount = true 生成上限数チェックするかどうか(max:6)
        /// </summary>
        /// <param name="soldierUniqId"></param>
        /// <param name="soldierType"></param>
        public static Soldier SpawnSoldier( string soldierUniqId, string soldierType, Vector3 pos, int level, bool isCheckMaxCount = false )
        {
            // ClearAllSoldiers leaves this table null, so it is recreated here before use.
            _dicType2Soldiers = _dicType2Soldiers == null ? new Dictionary<string, List<Soldier>>() : _dicType2Soldiers;

            List<Soldier> existSoldiers = null;
            if( isCheckMaxCount )
            {
                if( !_dicType2Soldiers.TryGetValue( soldierType, out existSoldiers ) )
                {
                    existSoldiers = new List<Soldier>();
                    _dicType2Soldiers[soldierType] = existSoldiers;
                }
                // With the cap reached, nothing is created and null is returned; callers must
                // handle null.
                if( existSoldiers.Count >= ProduceSoldierCtrl.MAX_DISPLAY_COUT )
                {
                    return null;
                }
            }

            // Places every soldier at the same height GetPosition gives outer-city buildings.
            pos.y = 0.2f;

            string soldierId = string.Empty;

            // Level 0 means the player's highest level for the type; any other level builds the id
            // directly.
            if( level == 0 )
            {
                soldierId = GetSoldierIdByType( soldierType );
            }
            else
            {
                soldierId = UtilString.GetIdFromTypeLevel( soldierType, level );
            }

            Soldier soldier = SoldierUtil.NewSoldier( soldierId, pos, false, SceneType.Fight );
            Int2 coor = Map.Pos2ScaledInt2( pos );
            soldier.ScaledPos = coor;
            soldier.ServerId = soldierUniqId;
            soldier.ActiveAttackRangeSensor( false );
            // A spawn with an existing unique id replaces that entry in the table.
            soldierTable[soldierUniqId] = soldier;

            if( FightCtrl.IsExitingFight ) //戦う中の部隊　すぐでは表示しないように設定　戦闘終わった時に表示する
            {
                soldier.gameObject.SetActive( false );
            }

            // Only capped spawns join the type list, so only they take part in the periodic rally
            // moves.
            if( isCheckMaxCount )
            {
                existSoldiers.Add( soldier );
            }

            return soldier;
        }

        /// <summary>
        /// 部隊を移動させる
        /// </summary>
        /// <param name="soldier">移動させたい部隊</param>
        /// <param name="pos">目的地</param>
        public static void MoveSoldier( Soldier soldier, Vector3 pos )
        {
            if( soldier == null || soldier.ScaledPos == null ) return;

            Int2 coor = Map.Pos2ScaledInt2( pos );
            // No order is issued while the target falls in the cell the soldier already occupies,
            // which avoids reissuing the same move.
            if( soldier.ScaledPos.Equals( coor ) ) return;

            soldier.GiveMoveOrder( new Vector2( pos.x,pos.z ), false );
            soldier.ScaledPos = coor;
        }

        /// <summary>
        /// 指定タイプの兵士が一定時間ごとに移動する
        /// </summary>
        private void InvokeSoldierMove()
        {
            if( _dicType2Soldiers == null )
                return;

            #region Soldier Move
            MoveStatus status;

            foreach( KeyValuePair<string, List<Soldier>> pair in _dicType2Soldiers )
            {
                string type = pair.Key;
                string buildingType = SoldierBuildInfo.GetBuildType( type );

                // The soldier type is mapped to its build type and then to its rally type.
                // GetOneBuilding picks one building of that type at random, and types without one
                // are skipped.
                OuterBuilding building = OuterCityCtrl.Instance.GetOneBuilding( CityBuildingCtrl.GetRallyType( buildingType ) );
                if( building == null )
                    continue;

                foreach( Soldier soldier in pair.Value )
                {
                    status = soldier.GetComponent<NavMoveHandler>().moveStatus;
                    if( status == MoveStatus.ARRIVED || status == MoveStatus.STOPPED )
                    {
                        // Soldiers that are still walking are left alone. The integer Random.Range
                        // excludes its upper bound, so each offset is between -6 and 5 cells.
                        Vector3 pos = building.transform.position + new Vector3( UnityEngine.Random.Range( -RANGE, RANGE ), 0, UnityEngine.Random.Range( -RANGE, RANGE ) );
                        ProduceSoldierCtrl.MoveSoldier( soldier, pos );
                    }
                }

            }
            #endregion
        }

        /// <summary>
        /// ゲーム終了時に、外観の部隊を削除する
        /// </summary>
        public static void ClearAllSoldiers()
        {
            foreach( Soldier soldier in soldierTable.Values )
            {
                SoldierUtil.DestroySoldier( soldier );
            }
            soldierTable.Clear();
            // Set to null rather than cleared; SpawnSoldier and InvokeSoldierMove both check for
            // null.
            _dicType2Soldiers = null;
        }
    }
}
