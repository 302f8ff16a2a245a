/*
 * Walks the player through buying a building of the mission's type by highlighting UI controls one
 * at a time: the main-scene create button, the matching shop tab, the shop item, then the confirm
 * button. Each valid click on the highlighted control bumps the byte step, so the Step enum order
 * is the order of the walk, and Execute then dispatches the new step. After the confirm click it
 * highlights nothing and waits; the guide finishes only when a building of the mission's type is
 * reported as created. A control that can't be found is retried every 10 frames for a forced
 * guide, and otherwise stops the guide.
 */
using UnityEngine;

public class CreateBuildingGuide : BaseMissionGuide
{
    #region step define
    /// <summary>
    /// Holds a Step value as a byte so clicks can advance it with ++.
    /// </summary>
    private byte step;
    //引导步骤
    private enum Step : byte
    {
        /// <summary>
        /// Value 0; like any value past the last step, Execute turns it into Finish.
        /// </summary>
        Invalid,
        MainScene,
        ShopCategory,
        ShopItem,
        ConfirmPurchase,
        WaitForServerConfirm
    }
    #endregion

    /// <summary>
    /// Building type resolved from the mission in Init; used to pick the shop tab and item and to
    /// match created buildings.
    /// </summary>
    private string buildingType = string.Empty;
    public CreateBuildingGuide( string missionId, BaseMissionGuide parent, bool isDaily, int step )
        : base( missionId, parent, isDaily, step )
    { }

    protected override void Init()
    {
        base.Init();
        buildingType = MissionInfo.GetBuildingType( this.MissionId );
        // A start step of -1 means begin at MainScene; any other value is cast straight to a step,
        // so callers can resume mid-walk.
        this.step = ( this.StartStep == -1 ) ? (byte)Step.MainScene : (byte)this.StartStep;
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
            case Step.ShopCategory:
                ExecShopCategory();
                break;
            case Step.ShopItem:
                ExecShopItem();
                break;
            case Step.ConfirmPurchase:
                ExecConfirmPurchase();
                break;
            case Step.WaitForServerConfirm:
                WaitForServerConfirm();
                break;
            default:
                // Reached for Invalid or any step past WaitForServerConfirm.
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
            // Advances to the next Step in enum order; this relies on the click being on the
            // highlighted control, which IsUiClickValid checks.
            ++step;
            Execute();
        }
    }

    public override void OnNewBuildingCreated( string buildType )
    {
        // Buildings of any other type are ignored and the guide keeps waiting.
        if ( buildType == this.buildingType )
        {
            Finish();
        }
    }
    #endregion

    #region step executer
    private void ExecMainScene()
    {
        UtilLog.LogWarning( "ExecMainScene" );
        FindWaitingTransformToBeClicked( @"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/InfoPanel/CreateBtn" );
    }

    private void ExecShopCategory()
    {
        UtilLog.LogWarning( "ExecShopCategory" );
        int typeKey = BuildShopInfo.GetGoodTypeKey( BuildGoodInfo.GetBuildGoodId( buildingType ) );
        string path = string.Empty;
        // Good type keys 1, 2 and 3 select the resource, army and defence tabs.
        switch ( typeKey )
        {
            case 1:
                path = @"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingShopPanel/LeftPart/ResBtn";
                break;
            case 2:
                path = @"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingShopPanel/LeftPart/ArmyBtn";
                break;
            case 3:
                path = @"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingShopPanel/LeftPart/DefendBtn";
                break;
        }
        FindWaitingTransformToBeClicked( path );
    }

    private void ExecShopItem()
    {
        UtilLog.LogWarning( "ExecShopItem" );
        string goodId = BuildGoodInfo.GetBuildGoodId( this.buildingType );
        // The item lookup is delayed by 10 frames before its first try.
        TimeManager.RunAfterFrame( 10, FindWaitingShopItemToBeClicked, goodId );
    }

    private void ExecConfirmPurchase()
    {
        UtilLog.LogWarning( "ExecConfirmPurchase" );
        FindWaitingTransformToBeClicked( @"/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/BuildingHud/Create" );
    }

    private void WaitForServerConfirm()
    {
        UtilLog.LogWarning( "WaitForServerConfirm" );
        // Clearing the target means no further click is expected; OnNewBuildingCreated ends the
        // guide.
        WaitingTransformToBeClicked = null;
    }
    #endregion

    #region private method
    private void OnServerTimeout( object param )
    {
        // Stops the guide only while it is still waiting for the server at the last step.
        if ( (Step)step == Step.WaitForServerConfirm )
        {
            Stop();
        }
    }

    private void FindWaitingTransformToBeClicked( object param )
    {
        WaitingTransformToBeClicked = null;
        // The parameter is a UI path, not a good id.
        string goodId = param.ToString();
        WaitingTransformToBeClicked = UIManager.GetUITransformForAnyRoot( goodId );
        // Unity's object-to-bool test is false for null or destroyed transforms.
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
            // If the target is the shop tab already selected, no click is needed, so the step is
            // skipped straight to the next one.
            if ( WaitingTransformToBeClicked == BuildingShop.CurTabBtnTr )
            {
                ++step;
                Execute();
            }
            else
            {
                GuideUtil.PutGuideOnUi( WaitingTransformToBeClicked );
            }
        }
    }

    private void FindWaitingShopItemToBeClicked( object param )
    {
        WaitingTransformToBeClicked = null;
        string goodId = param.ToString();
        WaitingTransformToBeClicked = BuildingShop.GetItemTransformByGoodId(goodId);
        if ( false == WaitingTransformToBeClicked )
        {
            if ( IsForceGuide() )
            {
                TimeManager.RunAfterFrame( 10, FindWaitingShopItemToBeClicked, param );
            }
            else
            {
                Stop();
            }
        }
        else
        {
            GuideUtil.PutGuideOnUi( WaitingTransformToBeClicked );
            // Highlights the item and also centres it in the shop list so the highlight is
            // visible.
            BuildingShop.ShowItemCentered( goodId );
        }
    }
    #endregion
}
