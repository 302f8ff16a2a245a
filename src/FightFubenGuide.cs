/*
 * Guides the player from the main scene into a fight stage by highlighting, in order, the fight
 * button, a category button, the start button and the stage entry. Init always begins at
 * MainScene, and each valid click on the highlighted control increments the step and calls
 * Execute. Once the last step's click pushes the step past StartFuben, Execute calls Finish.
 */
using UnityEngine;

public class FightFubenGuide : BaseMissionGuide
{
    #region step define
    private byte step;
    //引导步骤
    private enum Step : byte
    {
        Invalid,
        MainScene,
        FightCategory,
        StartFight,
        StartFuben
    }
    #endregion

    /// <summary>
    /// Stage id read from the challenge-task table for daily missions and from the mission table
    /// otherwise.
    /// </summary>
    private int fubenId = 0;
    public FightFubenGuide( string missionId, BaseMissionGuide parent, bool isDaily, int step )
        : base( missionId, parent, isDaily, step )
    {}

    protected override void Init()
    {
        base.Init();
        this.fubenId = ( IsDaily ) ? ChallengeTaskInfo.GetFubenId( this.MissionId ) : MissionInfo.GetFubenId( this.MissionId );
        // Unlike the start step passed to the constructor, this always restarts the walk at
        // MainScene.
        this.step = (byte)Step.MainScene;
        Execute();
    }

    #region override
    public override void Execute()
    {
        switch ( (Step)step )
        {
            case Step.MainScene:
                ExecMainScene();
            break;
            case Step.FightCategory:
                ExecFightCategory();
                break;
            case Step.StartFight:
                ExecStartFight();
                break;
            case Step.StartFuben:
                ExecStartFuben();
                break;
            default:
                // Reached for Invalid or once the StartFuben click moves past the last step.
                Finish();
                break;
        }
    }

    public override void OnUiButtonClicked( Transform transform )
    {
        if ( false == IsUiClickValid( transform ) )
        {
            return;
        }
        else
        {
            // Enum order is the click order, so reordering Step changes the walk.
            ++step;
            Execute();
        }
    }
    #endregion

    #region step executer
    private void ExecMainScene()
    {
        string path = @"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/FightBtn";
        FindWaitingTransformToBeClicked( path );
    }

    private void ExecFightCategory()
    {
        FindWaitingTransformToBeClicked( @"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoosePanel/main/right/FBBtn2" );
    }

    private void ExecStartFight()
    {
        FindWaitingTransformToBeClicked( @"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/FightChoosePanel/main/right/startBtn" );
    }

    private void ExecStartFuben()
    {
        FindWaitingTransformToBeClicked( @"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/JuQingFuBenChoosePanel2/main/attach" );
    }
    #endregion

    #region private method
    private void FindWaitingTransformToBeClicked( object param )
    {
        WaitingTransformToBeClicked = null;
        string path = param.ToString();
        WaitingTransformToBeClicked = UIManager.GetUITransformForAnyRoot( path );
        // Missing or destroyed transform: a forced guide retries every 10 frames until it appears,
        // while any other guide stops at once.
        if ( false == WaitingTransformToBeClicked )
        {
            if ( IsForceGuide() )
            {
                TimeManager.RunAfterFrame( 10, FindWaitingTransformToBeClicked, param );
            }
            else
            {
                Stop();
            }
        }
        else
        {
            GuideUtil.PutGuideOnUi( WaitingTransformToBeClicked );
        }
    }
    #endregion
}
