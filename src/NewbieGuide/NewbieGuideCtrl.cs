/*
 * Drives the newbie guide as a static state machine around one component instance. Awake sets the
 * state to Init and asks the server for guide progress. Each reply reaches OnUpdateGuide through
 * UpdateGuide, which either marks the guide finished and rebuilds the main scene, or enters Run
 * and sends an OnStartStep_ message for the next step number. FinishStep reports completion back
 * to the server, and the OnCmd methods are targets that SendCommand invokes by name. Static fields
 * share the step, the state and a detached main city object across all these calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace NewbieGuide
{
    public class NewbieGuideCtrl : MonoBehaviour
    {
        /// <summary>
        /// None means not initialized or cleared, Init is waiting for the first server reply, Run
        /// means a step is active, and Finished means the guide is done.
        /// </summary>
        private enum GuideState
        {
            None,
            Init,
            Run,
            Finished
        }

        private static NewbieGuideCtrl mInstance;
        /// <summary>
        /// A value of -1 means no step has started; Clear resets the step to this value.
        /// </summary>
        private static int guideStep = -1;

        private static GuideState guideState;

        /// <summary>
        /// Holds the main city object that OnCmdKeepBase detaches, until OnEndNewbieFight destroys
        /// it.
        /// </summary>
        private static GameObject mainCityBase;

        void Awake()
        {
            mInstance = this;
            guideState = GuideState.Init;
            NewbieGuideRpc.RefreshNewbieGuide();
        }

        /// <summary>
        /// Invokes OnStartStep_N on this GameObject's components; for example, step 1 calls
        /// OnStartStep_1.
        /// </summary>
        void StartStep(int step)
        {
            UtilLog.LogNormal("start newbie guide step:" + step);
            guideStep = step;
            string func = "OnStartStep_" + step;
            this.SendMessage(func);
        }

        void StopStep(int step)
        {
            UtilLog.LogNormal("stop newbie guide step:" + step);
            // Steps 1 and up report completion to the server; lower steps instead receive an
            // OnStopStep_N message.
            if (step >= 1)
            {
                NewbieGuideRpc.SendFinish(step);
            }
            else
            {
                string func = "OnStopStep_" + step;
                this.SendMessage(func);                    
            }
        }

        void OnUpdateGuide(int step, Dictionary<string, System.Object> dataMap)
        {
            // A step below the current one is a stale reply and is ignored; while guideStep is -1,
            // every reply passes.
            if (step < guideStep)
            {
                return;
            }
            int finishTime = 0;
            if (dataMap.ContainsKey("finishTime"))
            {
                // Server numbers arrive boxed as long, so they are unboxed to long before being
                // narrowed to int.
                finishTime = (int)(long)dataMap["finishTime"];
            }
            // The guide counts as done when finishTime is positive or the step is 1 or more. For
            // example, step 0 with no finishTime starts step 1, while a reply for step 1 finishes
            // the guide.
            if (finishTime > 0 || step >= 1)
            {
                // Repeated finish replies do nothing once the state is Finished.
                if (guideState != GuideState.Finished)
                {
                    // Finishing during a run also shows the mission guide frame and adds the
                    // seven-days module if it is missing; finishing straight from Init only
                    // rebuilds the scene.
                    if (guideState == GuideState.Run)
                    {
                        NewbieGuideCtrl.Clear();
                        // Set after Clear, which itself sets None, so Finished is the state that
                        // remains.
                        guideState = GuideState.Finished;
                        Main.ClearUserData();
                        Main.InitSceneMain();
                        BaseMissionGuide.ShowNewbieGuideFrame();
                        if (!SevenDaysEvent.Instance)
                        {
                            Sword.ModuleManager.AddModule(typeof(SevenDaysEvent), "Seven Days Event");
                        }
                    }
                    else
                    {
                        NewbieGuideCtrl.Clear();
                        guideState = GuideState.Finished;
                        Main.ClearUserData();
                        Main.InitSceneMain();
                    }
                }
                return;
            }
            guideState = GuideState.Run;
            StartStep(step + 1);
        }

        public static void UpdateGuide(int step, Dictionary<string, System.Object> dataMap)
        {
            // Replies that arrive while no instance exists, before Awake or after Clear has
            // destroyed it, are logged and dropped.
            if (mInstance == null)
            {
                UtilLog.LogNormal("no instance when update newbie guide");
                return;
            }
            mInstance.OnUpdateGuide(step, dataMap);
        }

        /// <summary>
        /// Creates or reuses the guide panel and adds the controller and step components; adding
        /// the controller runs its Awake, which requests guide data.
        /// </summary>
        public static void Init()
        {
            var tr = UIManager.GetOrCreateUI("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel", "NewbieGuide", "UI/Panels/NewbieGuide/NewbieGuidePanel");
            tr.gameObject.AddComponent<NewbieGuideCtrl>();
            tr.gameObject.AddComponent<NewbieGuideStep>();
        }

        /// <summary>
        /// OnUpdateGuide calls this and then sets Finished, which overrides the None set here; the
        /// 900 key matches the one guide gesture handlers register with.
        /// </summary>
        public static void Clear()
        {
            guideStep = -1;
            FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 900);
            FingerManager.UnregisterEvent(FingerManager.GestureType.DragBegin, 900);
            FingerManager.UnregisterEvent(FingerManager.GestureType.DragMove, 900);
            FingerManager.UnregisterEvent(FingerManager.GestureType.DragEnd, 900);
            NewbieFight.ClearScene();
            if (mInstance != null)
            {
                Destroy(mInstance.gameObject);
            }
            guideState = GuideState.None;
            Transform tr = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn7");
            if (tr != null)
            {
                Transform guide = tr.Find("NewbieGuideFrame");
                if (guide != null)
                {
                    Destroy(guide.gameObject);
                }
            }
        }

        public static bool HaveInitedNewbieGuide()
        {
            // Both None and Init return false; Init is logged as an exception because the server
            // reply has not arrived yet.
            if (guideState == GuideState.None)
            {
                return false;
            }
            if (guideState == GuideState.Init)
            {
                UtilLog.LogException("HaveInitedNewbieGuide exception");
                return false;
            }
            return true;
        }

        public static bool IsRunningGuide()
        {
            return guideState == GuideState.Run;
        }

        public static NewbieGuideCtrl Instance
        {
            get
            {
                return mInstance;
            }
        }

        /// <summary>
        /// Stops the current step and then reports it: steps 1 and up send finish data with a
        /// server timestamp, and lower steps send the step with empty data.
        /// </summary>
        public static void FinishStep(System.Object args)
        {
            if (mInstance == null)
            {
                return;
            }
            mInstance.StopStep(guideStep);
            if (guideStep >= 1)
            {
                NewbieGuideRpc.SendFinish(guideStep);
            }
            else
            {
                NewbieGuideRpc.SetNewbieGuideInfo(guideStep, null);
            }
        }

        /// <summary>
        /// Invokes a method by name on the controller, such as the OnCmd methods below, and is
        /// ignored when no instance exists.
        /// </summary>
        public static void SendCommand(string funcName)
        {
            if (mInstance == null)
            {
                return;
            }
            mInstance.SendMessage(funcName);
        }

        public static int GetCurGuideStep()
        {
            return guideStep;
        }

        /// <summary>
        /// Does nothing when no fight or fight logic exists, so pause commands outside a battle
        /// have no effect.
        /// </summary>
        private void SetFightPause(bool pause)
        {
            if (FightCtrl.instance == null)
            {
                return;
            }
            if (FightCtrl.instance.fightLogic == null)
            {
                return;
            }
            FightCtrl.instance.fightLogic.SetPause(pause);
        }

        public void OnCmdPauseFight()
        {
            SetFightPause(true);
        }

        public void OnCmdResumeFight()
        {
            NewbieFight.Instance.ClearAttDieTable();//清楚攻击方死亡的部队
        
            SetFightPause(false);
        }

        public void OnCmdStopRandomMove()
        {
            // Each wandering component is removed and its soldier's movement stopped, so no later
            // stop can schedule another random move.
            NGRandomMove[] luckys = (NGRandomMove[])FindObjectsOfType(typeof(NGRandomMove));
            foreach (NGRandomMove lucky in luckys)
            {
                Soldier soldier = lucky.gameObject.GetComponent<Soldier>();
                if(soldier != null)
                {
                    soldier.moveHandler.Stop();
                }
                
                Destroy(lucky);
            }
        }

        public void OnCmdStartFight()
        {
            FightCtrl.StartNewbieFight(NewbieFight.attackSoldierTable, "newbie_fight");
        }

        public void OnCmdDelPlane()
        {
            var subs = SoldierUtil.GetSoldiersByType("s018");
            foreach (var sub in subs)
            {
                SoldierUtil.DestroySoldier(sub);
            }
        }

        public void OnCmdFinishFight()
        {
            NewbieFight.ForceEndFight(null);
        }

        public void OnCmdSelectAllSoldiers()
        {
            SelectArmy.SelectAllAttackSoldier();
        }

        public void OnCmdMoveAllAttSoldiers()
        {
            var soldiers = SoldierUtil.GetSoldiersBySide(Side.defenseSide);
            // One random defender becomes the chase target for every attack soldier.
            var des = UtilCollections.RandomChoice(soldiers);
            var attSoldiers = SoldierUtil.GetSoldiersBySide(Side.attackSide);
            foreach (var soldier in attSoldiers)
            {
                if (soldier == null)
                {
                    continue;
                }
                soldier.GiveChaseAttackSoldierOrder(des);
            }
            // The camera then eases to a fixed position over 2 seconds.
            MainCamera.Instance.StartEaseOutMove(new Vector3(-14, 61, -16), 2, 0);
        }

        public void OnCmdAutoFight()
        {
            // The cast yields null when the fight logic is not a NewbieFight, and the command is
            // then skipped.
            var fight = FightCtrl.instance.fightLogic as NewbieFight;
            if (fight == null)
            {
                return;
            }
            fight.CanAutoFight = true;
            var attSoldiers = SoldierUtil.GetSoldiersBySide(Side.attackSide);
            foreach (var soldier in attSoldiers)
            {
                if (soldier == null)
                {
                    continue;
                }
                // Clearing each order drops earlier chase orders, such as those given by
                // OnCmdMoveAllAttSoldiers.
                soldier.order = null;
            }
        }

        public void OnCmdKeepBase()
        {
            // The path must exist under the controller. Setting the parent to null keeps the city
            // alive when the guide panel is destroyed, and removing the Animation stops it from
            // playing.
            var mainCity = mInstance.transform.Find("Step_1/s6_MoveBase/NewbieMainCity");
            mainCityBase = mainCity.gameObject;
            Destroy(mainCityBase.GetComponent<Animation>());
            mainCity.parent = null;
        }

        /// <summary>
        /// Finishes the current step and destroys the main city object kept by OnCmdKeepBase; it
        /// does nothing without a controller.
        /// </summary>
        public static void OnEndNewbieFight()
        {
            if (mInstance == null)
            {
                return;
            }
            FinishStep(null);
            if (mainCityBase != null)
            {
                Destroy(mainCityBase);
                mainCityBase = null;
            }
        }

        /// <summary>
        /// Removes the guide frame from the clicked button and, during a run, reports the current
        /// step as finished.
        /// </summary>
        public static void OnRenwuBtnClicked(UIEventSender evt)
        {
            Transform tr = evt.transform.Find("NewbieGuideFrame");
            if (tr != null)
            {
                Destroy(tr.gameObject);
            }
            if(IsRunningGuide())
            {
                NewbieGuideRpc.SendFinish(guideStep);
            }
        }

        /// <summary>
        /// Forwards a soldier's stop to its NGRandomMove, if it has one, to schedule the next
        /// wander.
        /// </summary>
        public static void OnSoldierStop(Soldier soldier)
        {
            NGRandomMove rnm = soldier.gameObject.GetComponent<NGRandomMove>();
            if (rnm != null)
            {
                rnm.OnStopMove(soldier);
            }
        }

        public static void OnSelectSoldier()
        {

        }

        /// <summary>
        /// While the guide runs, every UI event is blocked except the Btn7 button and anything
        /// inside the alert dialog; outside a run, nothing is blocked.
        /// </summary>
        public static bool HaveShieldedUIEvent(UIEventSender evtSender)
        {
            if (!IsRunningGuide())
            {
                return false;
            }
            // Btn7 must match the full path exactly, while the alert dialog matches any path that
            // contains its prefix, so its child buttons pass too.
            if (evtSender.GetEventFullName().Equals("/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/Btn7"))
            {
                return false;
            }
            if (evtSender.GetEventFullName().Contains("/ALL_UI/TopUIRoot/Camera/Stretch/StretchPanel/AlertDialog"))
            {
                return false;
            }
            return true;
        }
    }
}
